/*
 * Window that hosts an embedded WinForms WebBrowser showing the given URL, with two timers driving
 * its buttons. When SkipCountdown is set, a label counts down from 3 once a second, and after 4
 * seconds the close button replaces the count and hide button. Otherwise the hide and close
 * buttons show at once, and the count timer stops on its first tick. Links that would open a new
 * browser window are cancelled and passed to Process.Start instead. CenterOnScreen is registered
 * as a callback with the hosting helper and repositions the window only on its first call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace App.Views
{
    public sealed partial class CountdownWindow : Window
    {
        private AttachedBrowserWindow browserHost;

        private System.Windows.Forms.WebBrowser browser;

        /// <summary>
        /// Window to reactivate after this one closes; null skips that step.
        /// </summary>
        public Window OwnerWindow = null;

        /// <summary>
        /// Lets only the first CenterOnScreen call move the window; later calls leave it where it
        /// is.
        /// </summary>
        private bool isFirstLayout = true;

        private DispatcherTimer closeTimer = new DispatcherTimer();

        private DispatcherTimer countTimer = new DispatcherTimer();

        /// <summary>
        /// Seconds shown in the countdown; countTimer brings it to 0 after three ticks, one tick
        /// before closeTimer fires at 4 seconds.
        /// </summary>
        private int countdown = 3;

        public bool SkipCountdown = false;

        public CountdownWindow(string url, bool skipCountdown)
        {
            InitializeComponent();
            SkipCountdown = skipCountdown;
            CountText.Text = countdown.ToString();
            if (SkipCountdown)
            {
                CountLabel.Visibility = Visibility.Visible;
                CountText.Visibility = Visibility.Visible;
                HideButton.Visibility = Visibility.Collapsed;
                CloseButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                CountLabel.Visibility = Visibility.Collapsed;
                CountText.Visibility = Visibility.Collapsed;
                HideButton.Visibility = Visibility.Visible;
                CloseButton.Visibility = Visibility.Visible;
            }
            // Both timers start even when SkipCountdown is false; their handlers stop them.
            closeTimer.Tick += new EventHandler(OnCloseTimerTick);
            closeTimer.Interval = new TimeSpan(0, 0, 4);
            closeTimer.Start();
            countTimer.Tick += new EventHandler(OnCountTimerTick);
            countTimer.Interval = new TimeSpan(0, 0, 1);
            countTimer.Start();
            browserHost = new AttachedBrowserWindow(ContentBorder);
            browserHost.AddCloseHandler(new CallbackAction(CenterOnScreen));
            browser = browserHost.GetBrowser();
            browser.NewWindow += new CancelEventHandler(OnBrowserNewWindow);
            browser.Navigate(new Uri(url));
        }

        private void OnCloseTimerTick(object sender, EventArgs e)
        {
            closeTimer.Stop();
            try
            {
                if (SkipCountdown)
                {
                    this.Dispatcher.BeginInvoke(new Action(ShowCloseButton));
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnCountTimerTick(object sender, EventArgs e)
        {
            if (SkipCountdown)
            {
                // Decrements before display, so the text reads 2, 1, 0 on successive ticks, and
                // the timer stops once it shows 0.
                countdown--;
                this.Dispatcher.BeginInvoke(new Action(UpdateCountText));
                if (countdown == 0)
                {
                    countTimer.Stop();
                }
            }
            else
            {
                countTimer.Stop();
            }
        }

        private void OnBrowserNewWindow(object sender, CancelEventArgs e)
        {
            // Cancelling stops the embedded browser from opening its own window. The link is taken
            // from an attribute of the page's focused element; a null value becomes empty, quotes
            // are stripped, and the result is wrapped in quotes as a single argument.
            e.Cancel = true;
            string link = ((System.Windows.Forms.WebBrowser)sender).Document.ActiveElement.GetAttribute(StringDecoder.Decode(-2010395398));
            Process.Start(StringDecoder.Decode(-2010415012), "\"" + (link ?? string.Empty).Replace("\"", string.Empty) + "\"");
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
            OwnerWindow?.Activate();
        }

        private void OnDragMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch
            {
            }
        }

        private void OnHideClick(object sender, RoutedEventArgs e)
        {
            // Hides without closing, so the timers and loaded page stay alive.
            browserHost.Visibility = Visibility.Hidden;
            this.Visibility = Visibility.Hidden;
        }

        private void CenterOnScreen()
        {
            if (isFirstLayout)
            {
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                // Centres on the primary screen using the declared Width and Height; a 1920x1080
                // screen and an 800x600 window give Left 560 and Top 240.
                Left = (screenWidth - this.Width) / 2d;
                Top = (screenHeight - this.Height) / 2d;
                isFirstLayout = false;
            }
        }

        private void ShowCloseButton()
        {
            CountLabel.Visibility = Visibility.Collapsed;
            CountText.Visibility = Visibility.Collapsed;
            HideButton.Visibility = Visibility.Collapsed;
            CloseButton.Visibility = Visibility.Visible;
        }

        private void UpdateCountText()
        {
            CountText.Text = countdown.ToString();
        }
    }
}
