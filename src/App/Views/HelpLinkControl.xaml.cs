/*
 * Clicking open passes a fixed decoded string, run through string.Format with no arguments, to
 * Process.Start; SetManager only stores the main window reference.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class HelpLinkControl : UserControl
    {
        private MainWindow2 manager;

        public HelpLinkControl()
        {
            InitializeComponent();
        }

        public void SetManager(MainWindow2 manager)
        {
            this.manager = manager;
        }

        private void OnOpenClick(object sender, RoutedEventArgs e)
        {
            string url = string.Format(StringDecoder.Decode(-2010413465));
            Process.Start(url);
        }
    }
}
