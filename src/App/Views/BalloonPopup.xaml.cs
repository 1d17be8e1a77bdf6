/*
 * Popup content for a custom taskbar balloon that hides by collapsing itself rather than closing
 * the balloon. Hovering over it restarts the tray icon's balloon close timer. Each button
 * collapses the popup, and two of them first ask the main window to navigate. SubscribeClosed
 * reads taskbarIcon.CustomBalloon, so it must be called once that balloon is set; after that,
 * closing the balloon also collapses this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Hardcodet.Wpf.TaskbarNotification;

namespace App.Views
{
    public sealed partial class BalloonPopup : UserControl
    {
        private MainWindow2 manager;

        private string targetPage;

        private TaskbarIcon taskbarIcon;

        /// <summary>
        /// Plain variant: the text and confirm button keep their XAML defaults, and targetPage
        /// stays null.
        /// </summary>
        public BalloonPopup(MainWindow2 manager, TaskbarIcon taskbarIcon)
        {
            InitializeComponent();
            this.manager = manager;
            this.taskbarIcon = taskbarIcon;
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
        }

        /// <summary>
        /// Message variant: fills both text blocks and shows the confirm button and sub-text, so
        /// OnConfirmClick has a targetPage to navigate to.
        /// </summary>
        public BalloonPopup(MainWindow2 manager, string message, string subText, string targetPage, TaskbarIcon taskbarIcon)
        {
            InitializeComponent();
            this.manager = manager;
            this.targetPage = targetPage;
            this.taskbarIcon = taskbarIcon;
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            MessageText.Text = message;
            SubText.Text = subText;
            ConfirmButton.Visibility = Visibility.Visible;
            SubText.Visibility = Visibility.Visible;
        }

        public void SubscribeClosed()
        {
            taskbarIcon.CustomBalloon.Closed += new EventHandler(OnBalloonClosed);
        }

        private void OnBalloonClosed(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            taskbarIcon.ResetBalloonCloseTimer();
        }

        private void OnLinkClick(object sender, RoutedEventArgs e)
        {
            manager.NavigateTo(StringDecoder.Decode(-2010413817), true);
            this.Visibility = Visibility.Collapsed;
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            manager.NavigateTo(targetPage, true);
            this.Visibility = Visibility.Collapsed;
        }
    }
}
