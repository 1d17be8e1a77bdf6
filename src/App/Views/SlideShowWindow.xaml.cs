/*
 * Runs a four-slide carousel. ChangeImages takes an index string "0" to "3", shows the matching
 * slide through opacity, highlights its dot and remembers that dot; the dot's Tag then supplies
 * the current index to the next and previous handlers and to a one-minute timer that advances
 * automatically. Each change also restarts the timer's countdown, so manual navigation delays the
 * next automatic step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace App.Views
{
    /// <summary>
    /// SlideShowWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SlideShowWindow : Window
    {

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler has to go
        /// through the Dispatcher to touch controls.
        /// </summary>
        System.Timers.Timer _lastMouseActionTimer = new System.Timers.Timer();
        /// <summary>
        /// The highlighted dot; its Tag is the only record of the current slide. This placeholder
        /// is merely dimmed by the first ChangeImages.
        /// </summary>
        Rectangle _lastSelectedRecPic = new Rectangle();
        public SlideShowWindow()
        {
            InitializeComponent();
            ChangeImages("0");

            _lastMouseActionTimer.Interval = 60000;
            _lastMouseActionTimer.Elapsed += _lastMouseActionTimer_Elapsed;
            _lastMouseActionTimer.AutoReset = true;
            // Blocks the UI thread for one second before auto-advance starts.
            System.Threading.Thread.Sleep(1000);
            _lastMouseActionTimer.Start();
            // Disposing on Closed stops further ticks against a closed window.
            Closed += delegate { _lastMouseActionTimer.Dispose(); };
        }

        private void AppCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Dot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rec = sender as Rectangle;
            // Each dot's Tag holds its slide index string.
            ChangeImages(rec.Tag.ToString());
        }

        void _lastMouseActionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                var count = _lastSelectedRecPic.Tag.ToString();
                var newtag = "0";
                // Wraps from the last slide back to the first.
                if (count == "3")
                {
                    newtag = "0";
                }
                else
                {
                    newtag = (int.Parse(count) + 1).ToString();
                }
                ChangeImages(newtag);
            }), null);

        }

        void ChangeImages(string namemark)
        {
            // Dims the previously highlighted dot before the new one is chosen.
            _lastSelectedRecPic.Opacity = 0.4;
            var tempRec = new Rectangle();
            // Only "0" to "3" are handled; any other tag leaves the slides unchanged and stores an
            // untagged rectangle as the selection.
            if (namemark == "0")
            {
                tempRec = DotOne;
                SlideOne.Opacity = 1;
                SlideTwo.Opacity = 0;
                SlideThree.Opacity = 0;
                SlideFour.Opacity = 0;
            }
            else if (namemark == "1")
            {
                tempRec = DotTwo;
                SlideOne.Opacity = 0;
                SlideTwo.Opacity = 1;
                SlideThree.Opacity = 0;
                SlideFour.Opacity = 0;
            }
            else if (namemark == "2")
            {
                tempRec = DotThree;
                SlideOne.Opacity = 0;
                SlideTwo.Opacity = 0;
                SlideThree.Opacity = 1;
                SlideFour.Opacity = 0;
            }
            else if (namemark == "3")
            {
                tempRec = DotFour;
                SlideOne.Opacity = 0;
                SlideTwo.Opacity = 0;
                SlideThree.Opacity = 0;
                SlideFour.Opacity = 1;
            }
            tempRec.Opacity = 0.8;
            _lastSelectedRecPic = tempRec;
            // Reassigning Interval on a running timer restarts its count, giving a full minute
            // after every change.
            _lastMouseActionTimer.Interval = 60000;

        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // The overlay is visible only while the pointer is over the grid.
            HoverOverlay.Opacity = 1;
            
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverOverlay.Opacity = 0;
        }

        private void ImageRight(object sender, MouseButtonEventArgs e)
        {
            var count = _lastSelectedRecPic.Tag.ToString();
            var newtag = "0";
            if (count == "3")
            {
                newtag = "0";
            }
            else
            {
                newtag = (int.Parse(count) + 1).ToString();
            }
            ChangeImages(newtag);
        }
        private void ImageLeft(object sender, MouseButtonEventArgs e)
        {
            var count = _lastSelectedRecPic.Tag.ToString();
            var newtag = "0";
            // Wraps from the first slide to the last.
            if (count == "0")
            {
                newtag = "3";
            }
            else
            {
                newtag = (int.Parse(count) - 1).ToString();
            }
            ChangeImages(newtag);
        }


    }
}
