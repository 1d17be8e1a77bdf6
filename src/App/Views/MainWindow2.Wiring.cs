using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;

namespace App.Views
{
    /// <summary>
    /// MainWindow2: the handlers that no element of MainWindow2.xaml names, attached in code when the window starts
    /// to the controls that fit them (MainWindow2.xaml holds the elements of the window's own connectors).
    /// </summary>
    public sealed partial class MainWindow2
    {
        private void AttachCodeHandlers()
        {
            toolSearchBox.TextChanged += OnSearchTextChanged;
            jobSearchBox.TextChanged += OnFilterTextChanged;
            avatarBorder.MouseLeftButtonDown += OnShowPanelsClick;
            minimizeButton.Click += OnPauseClick;
            trayIcon.TrayMouseDoubleClick += OnTrayShowClick;
            // a job's preview image (Tag: the job) opens its preview page and its frame details
            AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler((sender, e) => OpenJobPreviewFromImage(e.OriginalSource, e)), true);
            AttachTileDetails(ResourceListBox, OpenMaterialDetail);
            AttachTileDetails(categoryList, OpenMaterialDetail);
            AttachTileDetails(FavouritesListBox, OpenMaterialPreview);
            AttachTileDetails(DownloadedListBox, OpenMaterialInfo);
            // a category's "more" panel (stpMore) loads its next page; the click goes no further, since the ToggleFavouritesPanels
            // that the template's connector gives the same panel would fold the list it loads into
            categoryList.AddHandler(PreviewMouseDownEvent, new MouseButtonEventHandler((sender, e) =>
            {
                for (DependencyObject d = e.OriginalSource as Visual; d != null && d != categoryList; d = VisualTreeHelperEx.GetParent(d))
                {
                    if (d is StackPanel more && more.Name == StringDecoder.Decode(-2010406165))
                    {
                        e.Handled = true;
                        ShowCollectionItems(more, e);
                        return;
                    }
                }
            }));
            // the pages of the left column open from the tools menu (a second click closes them)
            AddPageMenuItem("Main_Library", libraryGrid, ShowLibraryPage, HideLibraryPage);
            AddPageMenuItem("Main_ToolsPage", toolsGrid, ShowToolsPage, null);
            AddPageMenuItem("Main_RecommendedTools", recommendedToolsGrid, ShowRecommendedToolsPage, HideRecommendedToolsPage);
            AddPageMenuItem("Main_ToolHistory", toolHistoryGrid, ShowToolHistoryPage, HideToolHistoryPage);
            // the second main window (MainWindow4), one at a time
            MenuItem toolWindowItem = new MenuItem();
            toolWindowItem.SetResourceReference(HeaderedItemsControl.HeaderProperty, "Main_ToolWindow");
            toolWindowItem.Click += OnShowToolWindow;
            navToolsRadio.ContextMenu.Items.Add(toolWindowItem);
            // the account buttons drop down from the user name; the notice bar stops its ticker under the mouse
            userNameText.MouseLeftButtonDown += delegate { ((Popup)((FrameworkElement)titleLabel.Parent).Parent).IsOpen = true; };
            FrameworkElement noticeBar = (FrameworkElement)noticeImage.Parent;
            noticeBar.MouseEnter += OnHoverStart;
            noticeBar.MouseLeave += OnHoverEnd;
            noticeTitleText.MouseLeftButtonDown += OpenTagLink;
        }

        /// <summary>MainWindow4 while it is open.</summary>
        internal MainWindow4 toolWindow;

        private void OnShowToolWindow(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            if (toolWindow == null)
            {
                toolWindow = new MainWindow4(this);
                toolWindow.Show();
            }
            toolWindow.Activate();
        }

        /// <summary>The settings window, made once and kept in settingsWindow until it closes (its auto-start box applies at once).</summary>
        private MainWindow3 GetSettingsWindow()
        {
            if (settingsWindow == null)
            {
                settingsWindow = new MainWindow3();
                settingsWindow.Closed += ClearCacheOnClose;
                settingsWindow.StartupCheckBox.Click += delegate { LoadAutoStartSetting(); };
            }
            return settingsWindow;
        }

        /// <summary>Opens the settings window from the preferences side page, or shows it again after its "—" button hid it.</summary>
        internal void OpenSettingsWindow()
        {
            GetSettingsWindow().Show();
            settingsWindow.Activate();
        }

        /// <summary>A click on a material tile's picture (an ImageViewer, Tag: the material) in the list opens its detail page.</summary>
        private static void AttachTileDetails(ListBox list, MouseButtonEventHandler open)
        {
            list.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler((sender, e) =>
            {
                FrameworkElement element = e.OriginalSource as FrameworkElement;
                if (element != null && element.Parent is ImageViewer)
                {
                    open(element.Parent, e);
                }
            }), true);
        }

        /// <summary>A tools menu item that shows page (through open, after hiding the other pages) or hides it (through close).</summary>
        private void AddPageMenuItem(string headerKey, Grid page, RoutedEventHandler open, RoutedEventHandler close)
        {
            MenuItem item = new MenuItem();
            item.SetResourceReference(HeaderedItemsControl.HeaderProperty, headerKey);
            item.Click += delegate
            {
                bool shown = page.Visibility == Visibility.Visible;
                foreach (Grid other in new[] { libraryGrid, toolsGrid, recommendedToolsGrid, toolHistoryGrid })
                {
                    if (other != page) other.Visibility = Visibility.Collapsed;
                }
                if (!shown) open(null, null); else if (close != null) close(null, null); else page.Visibility = Visibility.Collapsed;
            };
            navToolsRadio.ContextMenu.Items.Add(item);
        }

        /// <summary>
        /// A job put back in the upload queue (re-upload): once in each list, and forgotten by the upload watcher so that
        /// its next round (StartWaitingUploads) starts the upload once more. A job whose transfer tool still runs is left to that upload.
        /// </summary>
        private static void RequeueUpload(GarnonexTask task)
        {
            string id = task.id.ToString();
            lock (uploadLock)
            {
                int first = publicSaveClass.GarnonexTaskList.FindIndex(t => t.id == task.id);
                for (int i = publicSaveClass.GarnonexTaskList.Count - 1; i > first; i--)
                {
                    if (publicSaveClass.GarnonexTaskList[i].id == task.id) publicSaveClass.GarnonexTaskList.RemoveAt(i);
                }
                publicSaveClass.NeedUploadList.RemoveAll(waiting => waiting == id);
                publicSaveClass.NeedUploadList.Add(id);
                Process running;
                if (runningProcesses.TryGetValue(id, out running) && !running.HasExited)
                {
                    return;
                }
                startedUploads.Remove(id);
                ShowWaitingForUpload(first < 0 ? task : publicSaveClass.GarnonexTaskList[first]);
            }
            UploadPending = true;
        }
    }
}
