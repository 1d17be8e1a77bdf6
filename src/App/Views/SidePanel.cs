using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Views
{
    /// <summary>
    /// The main window's side panel, opened from the tools menu: page 0 overview, 1 details, 2 log (today's log
    /// file), 3 preferences (a button opens the settings window), 4 settings, each with its title and text from the
    /// language dictionary.
    /// </summary>
    public sealed class SidePanel : ContentControl
    {
        private static readonly string[] titleKeys = { "Main_Overview", "Main_Detail", "Main_Log", "Main_Preferences", "Main_Settings" };

        private MainWindow2 owner;

        /// <summary>Shows page index over the owner window.</summary>
        public void ShowPage(int index, object owner)
        {
            this.owner = (MainWindow2)owner;
            this.owner.RootGrid.Visibility = Visibility.Visible;
            this.owner.MaskGrid.Visibility = Visibility.Collapsed;
            TextBlock title = new TextBlock { FontSize = 16, FontWeight = FontWeights.Bold };
            title.SetResourceReference(TextBlock.TextProperty, titleKeys[index]);
            TextBlock text = new TextBlock { TextWrapping = TextWrapping.Wrap };
            if (index == 2)
            {
                text.Text = ReadTodaysLog();
            }
            else
            {
                text.SetResourceReference(TextBlock.TextProperty, "Side_Text" + index);
            }
            Button back = new Button { HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 8, 0, 0) };
            back.SetResourceReference(ContentProperty, "Main_Back");
            back.Click += (sender, e) => ClosePanel();
            DockPanel page = new DockPanel();
            DockPanel.SetDock(title, Dock.Top);
            DockPanel.SetDock(back, Dock.Bottom);
            page.Children.Add(title);
            page.Children.Add(back);
            if (index == 3)
            {
                Button open = new Button { HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 8, 0, 0) };
                open.SetResourceReference(ContentProperty, "Main_Settings");
                open.Click += (sender, e) => this.owner.OpenSettingsWindow();
                DockPanel.SetDock(open, Dock.Bottom);
                page.Children.Add(open);
            }
            page.Children.Add(new ScrollViewer { Content = text, Margin = new Thickness(0, 8, 0, 0), VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = new Border { Background = Brushes.White, Width = 320, HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(16), Child = page };
            Visibility = Visibility.Visible;
        }

        /// <summary>Closes the side panel and the overlay under it.</summary>
        public void ClosePanel()
        {
            Visibility = Visibility.Collapsed;
            if (owner != null)
            {
                owner.OverlayRectangle.Visibility = Visibility.Collapsed;
                owner.RootGrid.Visibility = Visibility.Collapsed;
            }
        }

        private static string ReadTodaysLog()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
