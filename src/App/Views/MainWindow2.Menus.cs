/*
 * Handles the main window's menu, side panel, list, scrolling and render-job events. Most menu and
 * panel handlers call SetMenuOpen(false), so IsMenuOpen stays in step with a menu the user has
 * just dismissed. The side panel is shown by making SidePanelHost and OverlayRectangle visible and
 * then passing a page index to ShowPage. Job actions take the job from the sender's Tag or from a
 * list's selection, query RenderingRepository, ask through MessageDialog and read its Confirmed
 * flag after Show returns, and set the static RefreshRequested flag when the server reports
 * success. Hover and pointer handlers only set fields; they display nothing themselves.
 */
using App.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using BrineNix.ToolBox.Model.Data;
using Newtonsoft.Json;

namespace App.Views
{
    public sealed partial class MainWindow2 : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Closes the menu, then opens a folder under the application's base directory in the
        /// shell. It picks the subfolder entry with the highest leading number, or the base folder
        /// itself when no entry qualifies. A missing or empty folder shows an information dialog
        /// instead. Any exception, from parsing a name or from Process.Start, goes to an error
        /// dialog and to the log.
        /// </summary>
        private void OpenOutputFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetMenuOpen(false);
                bool missing;
                int index;
                string entry;
                // BaseDirectory is joined to the decoded relative part by plain string
                // concatenation, not Path.Combine.
                string folder = AppDomain.CurrentDomain.BaseDirectory + StringDecoder.Decode(-2010391679);
                // The key is the entry name's leading number and the value is the entry's full
                // path. A second entry with the same number makes Add throw, and the catch block
                // turns that into an error dialog.
                Dictionary<int, string> versions = new Dictionary<int, string>();//创建dictionary对象
                missing = !Directory.Exists(folder);
                if (missing)
                {
                    MessageDialog.Show(MessageKind.Information, this.FindResource(StringDecoder.Decode(-2010391657)).ToString(), StringDecoder.Decode(-2010409853), null, null);
                }
                else
                {
                    // GetFileSystemEntries returns both files and directories, each as a full
                    // path, so both kinds are checked in the loop below.
                    string[] entries = Directory.GetFileSystemEntries(folder);
                    missing = entries.Count() == 0;
                    if (missing)
                    {
                        MessageDialog.Show(MessageKind.Information, this.FindResource(StringDecoder.Decode(-2010391657)).ToString(), StringDecoder.Decode(-2010409853), null, null);
                    }
                    else
                    {
                        index = 0;
                        while (index < entries.Length)
                        {
                            entry = entries[index];
                            // Entries whose path contains the decoded marker are skipped. Every
                            // other entry must yield a number, or int.Parse throws and the whole
                            // method ends in the catch block.
                            missing = !entry.Contains(StringDecoder.Decode(-2010391645));
                            if (missing)
                            {
                                // Takes the last backslash-separated segment, which is the entry's
                                // own name without its parent folders.
                                string fileName = entry.Split(new char[]
                                 {
                                     '\\',

                                 }).Last<string>();
                                // The piece that FirstItem takes from the name split on dots is
                                // the text handed to int.Parse below.
                                string version = StringHelper.FirstItem<string>(fileName.Split(new char[]
                                    {
                                   '.',

                                    }));


                                versions.Add(int.Parse(version), entry);
                            }

                            index++;
                        }

                        // Sorting by key in descending order puts the highest number first. For
                        // example, keys 3 and 12 choose the path stored under 12. When the
                        // dictionary is empty, FirstOrDefault returns a default pair whose Value
                        // is null, so ?? falls back to the base folder. The Replace call then
                        // rewrites one decoded substring in the chosen path.
                        string target = (versions.OrderByDescending(numbered => numbered.Key).FirstOrDefault().Value ?? folder).Replace(StringDecoder.Decode(-2010405920), StringDecoder.Decode(-2010408475));
                        Process.Start(target);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text goes to the user and the full exception goes to the log. The
                // method itself returns normally.
                MessageDialog.Show(MessageKind.Error, ex.Message, null, null, null);
                Logger.GetInstance().Log(ex);
            }
        }

        private void OpenToolOfRow(object sender, RoutedEventArgs e)
        {
            // the menu of a row of toolsListBox or RecommendedToolsList: the tool of that row (the menu's DataContext)
            BrineNix.ToolBox.Model.Entity.Tool tool = ((FrameworkElement)sender).DataContext as BrineNix.ToolBox.Model.Entity.Tool;
            // Builds the target by placing the tool's TID between two decoded fragments. The three
            // Open*Selected handlers below and OpenToolFromImageTag build their targets the same
            // way.
            this.NavigateTo(StringDecoder.Decode(-2010392841) + tool.TID + StringDecoder.Decode(-2010393697), true);
        }

        private void OpenSelectedDeveloperTool(object sender, RoutedEventArgs e)
        {
            // Uses the list's current SelectedItem, not the element that was clicked.
            BrineNix.ToolBox.Model.Entity.Tool tool = this.DeveloperToolsList.SelectedItem as BrineNix.ToolBox.Model.Entity.Tool;
            this.NavigateTo(StringDecoder.Decode(-2010392841) + tool.TID + StringDecoder.Decode(-2010393697), true);
        }

        private void OpenSelectedHistoryTool(object sender, RoutedEventArgs e)
        {
            BrineNix.ToolBox.Model.Entity.Tool tool = this.ToolHistoryList.SelectedItem as BrineNix.ToolBox.Model.Entity.Tool;
            this.NavigateTo(StringDecoder.Decode(-2010392841) + tool.TID + StringDecoder.Decode(-2010393697), true);
        }

        private void OpenSelectedKitTool(object sender, RoutedEventArgs e)
        {
            BrineNix.ToolBox.Model.Entity.Tool tool = this.KitToolsList.SelectedItem as BrineNix.ToolBox.Model.Entity.Tool;
            this.NavigateTo(StringDecoder.Decode(-2010392841) + tool.TID + StringDecoder.Decode(-2010393697), true);
        }

        /// <summary>
        /// This handler and the next two open a fixed decoded target each. They differ only in
        /// which string they pass.
        /// </summary>
        private void OpenFirstActionPage(object sender, RoutedEventArgs e)
        {
            object context = this.ActiveItem.DataContext;
            this.NavigateTo(StringDecoder.Decode(-2010391631), true);
        }

        private void OpenSecondActionPage(object sender, RoutedEventArgs e)
        {
            object context = this.ActiveItem.DataContext;
            this.NavigateTo(StringDecoder.Decode(-2010394303), true);
        }

        private void OpenThirdActionPage(object sender, RoutedEventArgs e)
        {
            object context = this.ActiveItem.DataContext;
            this.NavigateTo(StringDecoder.Decode(-2010394479), true);
        }

        /// <summary>
        /// Hides the side panel, the overlay rectangle and the mask, then flips both IsMenuOpen and
        /// the radio button's context menu to the opposite state. Last, it swaps a visible
        /// SettingsPanel for OverlayGrid.
        /// </summary>
        private void ToggleMenuFromRadio(object sender, RoutedEventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            this.SidePanelHost.Visibility = Visibility.Collapsed;
            this.OverlayRectangle.Visibility = Visibility.Collapsed;

            this.MaskGrid.Visibility = Visibility.Collapsed;
            // IsMenuOpen decides which way the toggle goes. A handler that closes the menu without
            // clearing this flag would make the next click close it again instead of opening it.
            bool isOpen = this.IsMenuOpen;
            if (isOpen)
            {
                this.SetMenuOpen(false);
                radio.ContextMenu.IsEnabled = false;
                radio.ContextMenu.Visibility = Visibility.Collapsed;
                // Placement is set before IsOpen changes, so the popup is positioned against this
                // radio button whenever it opens.
                radio.ContextMenu.PlacementTarget = radio;
                radio.ContextMenu.Placement = PlacementMode.Bottom;
                radio.ContextMenu.IsOpen = false;
            }
            else
            {
                this.SetMenuOpen(true);
                radio.ContextMenu.IsEnabled = true;
                radio.ContextMenu.Visibility = Visibility.Visible;
                radio.ContextMenu.PlacementTarget = radio;
                radio.ContextMenu.Placement = PlacementMode.Bottom;
                // With PlacementMode.Bottom, these offsets move the menu 35 units right and 54
                // units down from the radio button's lower-left corner.
                radio.ContextMenu.HorizontalOffset = 35.0;
                radio.ContextMenu.VerticalOffset = 54.0;
                radio.ContextMenu.IsOpen = true;
            }

            // This is the same swap that ExpandWindowOnClick makes in its first branch:
            // SettingsPanel is collapsed and OverlayGrid takes its place.
            isOpen = (this.SettingsPanel.Visibility == Visibility.Visible);
            if (isOpen)
            {
                this.OverlayGrid.Visibility = Visibility.Visible;
                this.SettingsPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forces the closed state no matter what IsMenuOpen was, so a press on the radio button
        /// can only dismiss its menu. The Top placement has no visible effect because the menu is
        /// being closed.
        /// </summary>
        private void HideRadioMenu(object sender, MouseButtonEventArgs e)
        {
            this.SetMenuOpen(false);
            RadioButton radio = sender as RadioButton;
            radio.ContextMenu.IsEnabled = false;
            radio.ContextMenu.Visibility = Visibility.Collapsed;
            radio.ContextMenu.PlacementTarget = radio;
            radio.ContextMenu.Placement = PlacementMode.Top;
            radio.ContextMenu.IsOpen = false;
            this.SidePanelHost.Visibility = Visibility.Collapsed;
            this.OverlayRectangle.Visibility = Visibility.Collapsed;


        }

        /// <summary>
        /// Every write to IsMenuOpen in this file goes through this method. The parameter is the
        /// new value of the flag.
        /// </summary>
        public void SetMenuOpen(bool busy)
        {
            this.IsMenuOpen = busy;
        }

        /// <summary>
        /// Clears only the flag. No ContextMenu property is changed here.
        /// </summary>
        private void CloseMenuOnClick(object sender, MouseButtonEventArgs e)
        {
            this.SetMenuOpen(false);
        }

        /// <summary>
        /// The four Show*Page handlers differ only in the index passed to ShowPage: 0, 4, 1 and 2
        /// in file order. Both elements are made visible first, so the host is on screen when the
        /// page is chosen.
        /// </summary>
        private void ShowOverviewPage(object sender, RoutedEventArgs e)
        {
            this.SidePanelHost.Visibility = Visibility.Visible;
            this.OverlayRectangle.Visibility = Visibility.Visible;
            this.SidePanelHost.ShowPage(0, this);
        }

        private void ShowSettingsPage(object sender, RoutedEventArgs e)
        {

           
            this.SidePanelHost.Visibility = Visibility.Visible;
            this.OverlayRectangle.Visibility = Visibility.Visible;
            this.SidePanelHost.ShowPage(4, this);
        }

        private void ShowDetailPage(object sender, RoutedEventArgs e)
        {
            this.SidePanelHost.Visibility = Visibility.Visible;
            this.OverlayRectangle.Visibility = Visibility.Visible;
            this.SidePanelHost.ShowPage(1, this);
        }

        private void ShowLogPage(object sender, RoutedEventArgs e)
        {
            this.SidePanelHost.Visibility = Visibility.Visible;
            this.OverlayRectangle.Visibility = Visibility.Visible;
            this.SidePanelHost.ShowPage(2, this);
        }

        /// <summary>
        /// Turns the item's text white and, when its Icon is a StackPanel, swaps the first child
        /// image to a variant by replacing one decoded fragment of its source with another. The
        /// swap is skipped when the source already contains the replacement, so repeated
        /// mouse-enter events do not stack replacements. Load errors are swallowed, so the old icon
        /// stays.
        /// </summary>
        private void HighlightMenuItemIcon(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            menuItem.Foreground = new SolidColorBrush(Colors.White);
            StackPanel iconPanel = (menuItem.Icon as StackPanel);
            bool found = iconPanel != null;
            if (found)
            {
                // The icon panel's first child must be the Image.
                Image icon = (iconPanel.Children[0] as Image);
                string source = icon.Source.ToString().Replace(StringDecoder.Decode(-2010392348), StringDecoder.Decode(-2010392343));
                try
                {
                    found = !icon.Source.ToString().Contains(StringDecoder.Decode(-2010392343));
                    if (found)
                    {
                        icon.Source = new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reverses HighlightMenuItemIcon: the text turns black, and the source is swapped back
        /// only when it contains the fragment the highlight inserted. Unlike the highlight handler,
        /// any load error here is rethrown from the event.
        /// </summary>
        private void ResetMenuItemIcon(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            menuItem.Foreground = new SolidColorBrush(Colors.Black);
            StackPanel iconPanel = (menuItem.Icon as StackPanel);
            bool found = iconPanel != null;
            if (found)
            {
                Image icon = (iconPanel.Children[0] as Image);
                string source = icon.Source.ToString().Replace(StringDecoder.Decode(-2010392343), StringDecoder.Decode(-2010392348));
                try
                {
                    found = icon.Source.ToString().Contains(StringDecoder.Decode(-2010392343));
                    if (found)
                    {
                        icon.Source = new BitmapImage(new Uri(source, UriKind.RelativeOrAbsolute));
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// This handler and HideSidePanel do the same thing: they clear the menu flag and ask
        /// SidePanelHost to close.
        /// </summary>
        private void ResetSidePanel(object sender, RoutedEventArgs e)
        {
            this.SetMenuOpen(false);
            this.SidePanelHost.ClosePanel();
        }

        private void HideSidePanel(object sender, RoutedEventArgs e)
        {
            this.SetMenuOpen(false);
            this.SidePanelHost.ClosePanel();
        }

        private void OpenFeedbackPage(object sender, MouseButtonEventArgs e)
        {
            this.NavigateTo(StringDecoder.Decode(-2010393693), true);
        }

        /// <summary>
        /// Keeps the sending TextBlock in TipLabel and pushes it below the developer tool list.
        /// With fewer than 5 items the top margin is fixed at 140. Otherwise it is 30 + 35 per
        /// item, so 5 items give 205 and 8 give 310. There is a jump from 140 to 205 between 4 and
        /// 5 items.
        /// </summary>
        private void AdjustTipMargin(object sender, RoutedEventArgs e)
        {
            this.TipLabel = (sender as TextBlock);
            bool fewItems = this.DeveloperToolsList.Items.Count < 5;
            if (fewItems)
            {
                this.TipLabel.Margin = new Thickness(0.0, 140.0, 0.0, 0.0);
            }
            else
            {
                this.TipLabel.Margin = new Thickness(0.0, 30 + this.DeveloperToolsList.Items.Count * 35, 0.0, 0.0);
            }
        }

        private void CloseMenuOnRelease(object sender, RoutedEventArgs e)
        {
            this.SetMenuOpen(false);
        }

        /// <summary>
        /// Hands any non-null, non-empty target to Process.Start. Null or empty targets do nothing,
        /// and the second argument has no effect on what happens.
        /// </summary>
        public void NavigateTo(string target, bool record)
        {
            if (!string.IsNullOrEmpty(target))
            {
                Process.Start(target);
            }
        }

        private void OnEmptyClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Works only when the sender sits inside a ListBox's template. Setting SelectedIndex to -1
        /// clears the selection. In every case the menu flag is cleared.
        /// </summary>
        private void ClearListSelection(object sender, MouseButtonEventArgs e)
        {
            ListBox list = (sender as FrameworkElement).TemplatedParent as ListBox;
            if (list != null)
            {
                list.SelectedIndex = -1;
            }
            this.SetMenuOpen(false);
        }

        private void OpenToolFromImageTag(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            // The image's Tag holds the tool identifier that is placed between the same two
            // fragments used for the tool lists.
            string tag = image.Tag.ToString();
            this.NavigateTo(StringDecoder.Decode(-2010392841) + tag + StringDecoder.Decode(-2010393697), true);
        }

        /// <summary>
        /// Records the hovered element and starts a pending hover with a delay of 140.
        /// HideHoverPopup arms the same delay but keeps HoverSource, so only IsPointerOverList
        /// tells entering apart from leaving.
        /// </summary>
        private void ShowHoverPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsPointerOverList = true;
            this.HoverSource = sender;
            this.HoverDelay = 140;
            this.IsHoverPending = true;
        }

        private void HideHoverPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsPointerOverList = false;
            this.HoverDelay = 140;
            this.IsHoverPending = true;
        }

        /// <summary>
        /// Scrolls by half the wheel delta and clamps the result to the range 0 to
        /// ScrollableHeight. The division is done on integers first, so a delta of 120 moves 60 and
        /// a delta of 121 also moves 60. A positive delta scrolls up. A delta of 0 takes the down
        /// branch with a step of 0 and changes nothing.
        /// </summary>
        private void ScrollListOnWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer viewer = sender as ScrollViewer;
			var missing = viewer == null;
			if (!missing)
			{
				var step = Math.Abs(e.Delta / 2);
				var offset = 0.0;
				missing = (e.Delta > 0);
				if (missing)
				{
					offset = Math.Max(0.0, viewer.VerticalOffset - step);
				}
				else
				{
					offset = Math.Min(viewer.ScrollableHeight, viewer.VerticalOffset + step);
				}
				// The event is marked handled only when the offset actually moves. At the top or
				// bottom it stays unhandled, so an outer ScrollViewer can still scroll.
				missing = (offset != viewer.VerticalOffset);
				if (missing)
				{
					viewer.ScrollToVerticalOffset(offset);
					e.Handled = true;
				}
			}

        }

        /// <summary>
        /// Uses the same wheel arithmetic as ScrollListOnWheel, but always scrolls
        /// PanelScrollViewer, whatever element raised the event.
        /// </summary>
        private void ScrollPanelOnWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer viewer = this.PanelScrollViewer;
            bool missing = viewer == null;
            if (!missing)
            {
                double step = Math.Abs(e.Delta / 2);
                double offset = 0.0;
                missing = (e.Delta > 0);
                if (missing)
                {
                    offset = Math.Max(0.0, viewer.VerticalOffset - step);
                }
                else
                {
                    offset = Math.Min(viewer.ScrollableHeight, viewer.VerticalOffset + step);
                }
                missing = (offset != viewer.VerticalOffset);
                if (missing)
                {
                    viewer.ScrollToVerticalOffset(offset);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// ScrollChanged bubbles, so OriginalSource may be a nested ScrollViewer. The offset stored
        /// is from whichever viewer raised the event, not necessarily from the sender.
        /// </summary>
        private void TrackListScrollOffset(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer viewer = e.OriginalSource as ScrollViewer;
            bool flag = viewer != null;
            if (flag)
            {
                this.ListScrollOffset = viewer.VerticalOffset;
            }
        }

        /// <summary>
        /// Same as TrackListScrollOffset, but stores into PanelScrollOffset.
        /// </summary>
        private void TrackPanelScrollOffset(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer viewer = e.OriginalSource as ScrollViewer;
            bool flag = viewer != null;
            if (flag)
            {
                this.PanelScrollOffset = viewer.VerticalOffset;
            }
        }

        /// <summary>
        /// Same as TrackListScrollOffset, but stores into GridScrollOffset.
        /// </summary>
        private void TrackGridScrollOffset(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer viewer = e.OriginalSource as ScrollViewer;
            bool flag = viewer != null;
            if (flag)
            {
                this.GridScrollOffset = viewer.VerticalOffset;
            }
        }

        private void IgnoreScrollChange(object sender, ScrollChangedEventArgs e)
        {
            object originalSource = e.OriginalSource;
        }

        /// <summary>
        /// Same wheel arithmetic as ScrollListOnWheel, applied to GridScrollViewer.
        /// </summary>
        private void ScrollGridOnWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer viewer = this.GridScrollViewer;
            bool missing = viewer == null;
            if (!missing)
            {
                double step = Math.Abs(e.Delta / 2);
                double offset = 0.0;
                missing = (e.Delta > 0);
                if (missing)
                {
                    offset = Math.Max(0.0, viewer.VerticalOffset - step);
                }
                else
                {
                    offset = Math.Min(viewer.ScrollableHeight, viewer.VerticalOffset + step);
                }
                missing = (offset != viewer.VerticalOffset);
                if (missing)
                {
                    viewer.ScrollToVerticalOffset(offset);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same wheel arithmetic as ScrollListOnWheel, applied to ListScrollViewer.
        /// </summary>
        private void ScrollOverviewOnWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer viewer = this.ListScrollViewer;
            bool missing = viewer == null;
            if (!missing)
            {
                double step = Math.Abs(e.Delta / 2);
                double offset = 0.0;
                missing = (e.Delta > 0);
                if (missing)
                {
                    offset = Math.Max(0.0, viewer.VerticalOffset - step);
                }
                else
                {
                    offset = Math.Min(viewer.ScrollableHeight, viewer.VerticalOffset + step);
                }
                missing = (offset != viewer.VerticalOffset);
                if (missing)
                {
                    viewer.ScrollToVerticalOffset(offset);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// IsPointerInside is set here and cleared by ClearPointerInside. Nothing else in this file
        /// writes it.
        /// </summary>
        private void SetPointerInside(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsPointerInside = true;
        }

        private void ClearPointerInside(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsPointerInside = false;
        }

        /// <summary>
        /// Opens a fixed decoded target first, then collapses the clicked element if it is a Grid.
        /// </summary>
        private void HideGridOnClick(object sender, MouseButtonEventArgs e)
        {
            this.NavigateTo(StringDecoder.Decode(-2010413817), true);
            Grid grid = sender as Grid;
            bool flag = grid != null;
            if (flag)
            {
                grid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Widens the window to 710, then toggles panels. A visible SettingsPanel or ListPanel is
        /// swapped for OverlayGrid. If neither is visible, SettingsPanel is shown and its content
        /// loaded. Starting with both hidden, one click shows settings and the next hides them.
        /// ListPanel is only ever hidden here.
        /// </summary>
        private void ExpandWindowOnClick(object sender, MouseButtonEventArgs e)
        {
            this.Width = 710f;
            bool visible = this.SettingsPanel.Visibility == Visibility.Visible;
            if (visible)
            {
                this.OverlayGrid.Visibility = Visibility.Visible;
                this.SettingsPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                visible = (this.ListPanel.Visibility == Visibility.Visible);
                if (visible)
                {
                    this.OverlayGrid.Visibility = Visibility.Visible;
                    this.ListPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // the toggle's other half: the tool row (toolsListBox, filled by LoadMaterialsView) in place of the account row
                    this.OverlayGrid.Visibility = Visibility.Collapsed;
                    this.SettingsPanel.Visibility = Visibility.Visible;
                    this.LoadMaterialsView();
                }
            }
        }

        private void OpenElementTagLink(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // A Tag that is not a string becomes null through the as-cast, so NavigateTo does
            // nothing.
            this.NavigateTo(element.Tag as string, true);
        }

        private void OpenTagAsPath(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // A decoded prefix is joined with the Tag. A null Tag adds nothing, so the prefix
            // alone is opened.
            this.NavigateTo(StringDecoder.Decode(-2010392240) + element.Tag, true);
        }

        private void OpenDocsLink(object sender, MouseButtonEventArgs e)
        {
            this.NavigateTo(StringDecoder.Decode(-2010392194), true);
        }

        /// <summary>
        /// The window position is saved before the width changes. Then the job carried in the
        /// image's Tag is shown as a preview in ContentFrame, and a separate frame-details window
        /// is opened. If the sender is not an Image or its Tag is not a job, only the position is
        /// saved.
        /// </summary>
        private void OpenJobPreviewFromImage(object sender, MouseButtonEventArgs e)
        {
            MainWindowPosition.SavedTop(Top);
            MainWindowPosition.SavedLeft(Left);
            Image image = sender as Image;
            bool found = image != null;
            GarnonexTask task;
            if (found)
            {
                task = (image.Tag as GarnonexTask);
                found = (task != null);
                if (found)
                {
                    this.ListBorder.Visibility = Visibility.Visible;
                    this.ErrorBorder.Visibility = Visibility.Collapsed;
                    this.Width = 710f;
                    this.ContentFrame.Content = new TaskPreviewPage(task, task.taskStatus);
                    OpenRenderDetails(task);
                }
            }
        }

        /// <summary>The frame details of a job, from its preview image in either main window.</summary>
        internal static void OpenRenderDetails(GarnonexTask task)
        {
            // Frames are fetched by the job id as text. The window gets a count of 0 when either
            // the response or its data list is null.
            RenderData<List<RenderDetails>> frames = BrineNix.ToolBox.Model.Repository.RenderingRepository.getrenderdata(task.id.ToString());
            new RenderDetailsWindow(task.id.ToString(), frames != null && frames.data != null ? frames.data.Count : 0).Show();
        }

        private void OnBlankRoutedClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Unlike OpenElementTagLink, any non-null Tag is accepted here, and Convert.ToString turns
        /// it into text.
        /// </summary>
        private void OpenBorderTagLink(object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                Border border = sender as Border;
                if (border != null)
                {
                    if (border.Tag != null)
                    {
                        String linkAddress = Convert.ToString(border.Tag);


                        this.NavigateTo(linkAddress, true);
                    }

                }
            }
        }

        private void OnBlankMouseClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Finds the job in the Tag of a MenuItem or a Button, then aborts it on the server. The
        /// settle query picks one of two confirmation texts according to its result. When the query
        /// returns null, no question is asked and the abort goes ahead. Declining either question
        /// ends the method before anything is logged or sent.
        /// </summary>
        private void AbortSelectedTask(object sender, RoutedEventArgs e)
        {
            GarnonexTask task = null;
            MenuItem menuItem = sender as MenuItem;
            bool found = menuItem != null;
            if (found)
            {
                task = (menuItem.Tag as GarnonexTask);
            }
            else
            {
                Button button = sender as Button;
                found = button != null;
                if (found)
                {
                    task = (button.Tag as GarnonexTask);
                }
            }
            found = task != null;
            if (found)
            {
                RenderingResultData settle = BrineNix.ToolBox.Model.Repository.RenderingRepository.gettasksettle(task.id.ToString());
                bool ask = settle != null && settle.result;
                if (ask)
                {
                    MessageDialog.Show(MessageKind.Question, string.Format(StringDecoder.Decode(-2010392287), task.id.ToString()), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                    if (!MessageDialog.Confirmed)
                    {
                        return;
                    }
                }
                else
                {
                    ask = settle != null && !settle.result;
                    if (ask)
                    {
                        MessageDialog.Show(MessageKind.Question, string.Format(StringDecoder.Decode(-2010392106), task.id.ToString()), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                        if (!MessageDialog.Confirmed)
                        {
                            return;
                        }
                    }
                }
                Logger.GetInstance().Log(task.id.ToString() + StringDecoder.Decode(-2010392145));
                RenderingResultData aborted = BrineNix.ToolBox.Model.Repository.RenderingRepository.aborttask(task.id.ToString());
                // Success needs a response with code 200. A null response counts as failure and is
                // logged with an empty message.
                bool succeeded = aborted != null && aborted.code == 200;
                if (succeeded)
                {
                    // Status 10 is written onto the in-memory job as soon as the server accepts
                    // the abort.
                    task.taskStatus = 10;
                    Logger.GetInstance().Log(task.id.ToString() + StringDecoder.Decode(-2010390974) + aborted.message);
                    if (BrineNix.ToolBox.Model.Entity.publicSaveClass.taskIds.Contains(task.id))
                    {
                        BrineNix.ToolBox.Model.Entity.publicSaveClass.taskIds.Remove(task.id);
                    }
                    if (BrineNix.ToolBox.Model.Entity.publicSaveClass.GarnonexTaskList != null && BrineNix.ToolBox.Model.Entity.publicSaveClass.GarnonexTaskList.Count > 0)
                    {
                        // FindLast removes only the last list entry with this id. Any earlier
                        // entries with the same id stay in the list.
                        GarnonexTask listed = BrineNix.ToolBox.Model.Entity.publicSaveClass.GarnonexTaskList.FindLast(listedJob => listedJob.id == task.id);
                        if (listed != null)
                        {
                            BrineNix.ToolBox.Model.Entity.publicSaveClass.GarnonexTaskList.Remove(listed);
                        }
                    }
                    // The check on completeTaskIds decides all three additions, so aborting the
                    // same job twice adds it only once, even though PaystatusTaskids and
                    // completeTaskIds9 are not checked themselves.
                    if (!BrineNix.ToolBox.Model.Entity.publicSaveClass.completeTaskIds.Contains(task.id))
                    {
                        BrineNix.ToolBox.Model.Entity.publicSaveClass.completeTaskIds.Add(task.id);
                        BrineNix.ToolBox.Model.Entity.publicSaveClass.PaystatusTaskids.Add(task);
                        BrineNix.ToolBox.Model.Entity.publicSaveClass.completeTaskIds9.Add(task.id);
                    }
                    MainWindow2.RefreshRequested = true;
                }
                else
                {
                    string message = aborted != null ? aborted.message : null;
                    Logger.GetInstance().Log(task.id.ToString() + StringDecoder.Decode(-2010390949) + message);
                }
            }
        }

        /// <summary>
        /// Finds the job in the Tag of a MenuItem, the Tag of a RadioButton's parent Grid (that
        /// Grid is also collapsed), or the Tag of a Button. A job whose payment status is 2 gets an
        /// information dialog and is not restarted. When no job is found, the question is still
        /// shown, and confirming it does nothing.
        /// </summary>
        private void RestartSelectedTask(object sender, RoutedEventArgs e)
        {
            GarnonexTask task = null;
            MenuItem menuItem = sender as MenuItem;
            bool flag = menuItem != null;
            if (flag)
            {
                task = (menuItem.Tag as GarnonexTask);
            }
            else
            {
                RadioButton radioButton = sender as RadioButton;
                bool flag2 = radioButton != null;
                if (flag2)
                {
                    Grid grid = (radioButton.Parent as Grid);
                    flag2 = (grid != null);
                    if (flag2)
                    {
                        task = (grid.Tag as GarnonexTask);
                        grid.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    Button button = sender as Button;
                    bool flag3 = button != null;
                    if (flag3)
                    {
                        task = (button.Tag as GarnonexTask);
                    }
                }
            }
            bool found = task != null;
            if (found)
            {
                RenderingTask renderingTask = BrineNix.ToolBox.Model.Repository.RenderingRepository.gettaskbyid(task.id.ToString());
                bool paid = renderingTask != null && renderingTask.PaymentStatus == 2;
                if (paid)
                {
                    MessageDialog.Show(MessageKind.Information, this.FindResource(StringDecoder.Decode(-2010395050)).ToString(), null, null, null);
                    return;
                }
            }
            MessageDialog.Show(MessageKind.Question, this.FindResource(StringDecoder.Decode(-2010395024)).ToString(), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
            bool confirmed = MessageDialog.Confirmed;
            if (confirmed)
            {
                found = (task != null);
                if (found)
                {
                    // Only a response with code 200 counts as success.
                    RenderingResultData result = BrineNix.ToolBox.Model.Repository.RenderingRepository.restarttask(task.id.ToString());
                    bool succeeded = result != null && result.code == 200;
                    if (succeeded)
                    {
                        ResultContext context = new ResultContext();
                        context.Job = task;
                        // Invoke runs ResultContext.MarkRendering on the window's dispatcher for
                        // this job and waits for it to finish before RefreshRequested is set.
                        this.Dispatcher.Invoke(new Action(context.MarkRendering));
                        MainWindow2.RefreshRequested = true;
                    }
                    else
                    {
                        // A failure is shown only when the server sent a non-empty message. A null
                        // response fails without a dialog.
                        bool hasMessage = result != null && !string.IsNullOrEmpty(result.message);
                        if (hasMessage)
                        {
                            MessageDialog.Show(MessageKind.Information, result.message, null, null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same border and width setup as OpenJobPreviewFromImage, but the job comes from
        /// the ListBox's selection, ContentFrame shows a detail page, and no frame-details window
        /// is opened.
        /// </summary>
        private void ShowTaskDetail(object sender, MouseButtonEventArgs e)
        {
            MainWindowPosition.SavedTop(Top);
            MainWindowPosition.SavedLeft(Left);
            ListBox listBox = sender as ListBox;
            bool found = listBox != null;
            GarnonexTask garnonexTask;
            if (found)
            {
                garnonexTask = (listBox.SelectedItem as GarnonexTask);
                found = (garnonexTask != null);
                if (found)
                {
					this.ListBorder.Visibility = Visibility.Visible;
					this.ErrorBorder.Visibility = Visibility.Collapsed;
					this.Width = 710f;
                    this.ContentFrame.Content = new RenderTaskDetailPage(garnonexTask);
                }
            }
        }
    }
}
