/*
 * Binds a phone number to the current user with a code sent by SMS. OnGetCodeClick validates the
 * number and asks RenderingRepository.GetUserCode to send a code. On success it starts a
 * one-second DispatcherTimer, and its ticks count down a 120-second lockout shown on ResendButton.
 * OnConfirmClick validates the number again and submits the number and code through
 * RenderingRepository.BindingNumber. The static flag publicSaveClass.TwoInputPhoneNumberIsOpen is
 * set when the window is constructed. Each handler here that closes the window stops the timer and
 * resets that flag.
 */
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace App.Views
{
    /// <summary>
    /// PhoneVerificationWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class PhoneVerificationWindow : Window
    {
        public PhoneVerificationWindow()
        {
            this.InitializeComponent();
            // This is reset to false by each handler in this class that closes the window.
            publicSaveClass.TwoInputPhoneNumberIsOpen = true;
        }

        private void OnHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();            
        }         

        private void OnMouseDownHandled(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from routing on to parent elements.
            e.Handled=true;
        }
       
        private void OnCloseMouseDown(object sender, MouseButtonEventArgs e)
        {           
            _timer.Stop();
            publicSaveClass.TwoInputPhoneNumberIsOpen = false;
            this.Close();
        }

        /// <summary>
        /// Holds the number that last got a code or was submitted for binding; it is empty until
        /// then.
        /// </summary>
        public string PhoneNumber = string.Empty;

        private DispatcherTimer _timer = new DispatcherTimer();     
        /// <summary>
        /// Seconds left before a new code can be requested. It is reset to 120 on each successful
        /// request and decremented once per tick.
        /// </summary>
        private int time = 120;

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            publicSaveClass.TwoInputPhoneNumberIsOpen = false;
            this.Close();
        }

        /// <summary>
        /// Expects a non-null string. The string must be exactly 11 digits, begin with 1, and have
        /// a second digit from 3 to 9. For example "13800000000" passes and "12000000000" fails.
        /// </summary>
        public static bool IsValidPhoneNumber(string phoneNumber)
        {
            if (phoneNumber.Length == 0) { return false; }
            if (phoneNumber.Length != 11)
                return false;
            return Regex.IsMatch(phoneNumber, "^1[3-9][0-9]{9}$");
        }

        private void OnGetCodeClick(object sender, RoutedEventArgs e)
        {
            if (PhoneNumberTextBox.Text.Trim() == string.Empty)
            {
                MessageDialog.Show(MessageKind.Information, "手机号不能为空", null);
            }
            else if (IsValidPhoneNumber(PhoneNumberTextBox.Text.Trim()))
            {

                // The button is disabled during the request. It is re-enabled only if the result
                // is null or unsuccessful; otherwise the countdown keeps it disabled until time
                // reaches 0.
                ResendButton.IsEnabled = false;

                BindingResultData data = RenderingRepository.GetUserCode(AppState.GetCurrentUser().ID, PhoneNumberTextBox.Text.Trim());
                ResendButton.IsEnabled = data == null || !data.success;
                if (data != null && data.success)
                {
                    CountdownText.Visibility = System.Windows.Visibility.Collapsed;
                    time = 120;
                    PhoneNumber = PhoneNumberTextBox.Text.Trim();
                    // Removing the handler before adding it keeps a single OnTimerTick
                    // subscription across repeated requests, so each tick decrements time exactly
                    // once.
                    this._timer.Tick -= new EventHandler(this.OnTimerTick);
                    this._timer.Tick += new EventHandler(this.OnTimerTick);
                    this._timer.Interval = new TimeSpan(0, 0, 1);
                    this._timer.Start();
                }
                else if (data != null && !string.IsNullOrEmpty(data.message))
                {
                    MessageDialog.Show(MessageKind.Information, data.message, null);
                }

            }
            else
            {
                MessageDialog.Show(MessageKind.Information, "手机号格式不正确", null);
            }
        }



        private void OnTimerTick(object sender, EventArgs e)
        {
            try
            {
                // The tick already runs on the UI dispatcher, so UpdateCountdown runs
                // synchronously here. Any exception it throws is logged instead of propagating.
                this.Dispatcher.Invoke(new Action(UpdateCountdown));
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        private void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            if (PhoneNumberTextBox.Text.Trim() == string.Empty)
            {
                MessageDialog.Show(MessageKind.Information, "手机号不能为空", null);
            }
            else if (IsValidPhoneNumber(PhoneNumberTextBox.Text.Trim()) == false)
            {
                MessageDialog.Show(MessageKind.Information, "手机号格式不正确", null);
            }
            else
            {
                PhoneNumber = PhoneNumberTextBox.Text.Trim();
                // The number is stored before the code check, so it is kept even when the code box
                // is empty.
                if (!string.IsNullOrEmpty(CodeTextBox.Text.Trim()))
                {
                    BindingResultData data = RenderingRepository.BindingNumber(AppState.GetCurrentUser().ID, PhoneNumber, CodeTextBox.Text.Trim());
                    if (data != null && data.success)
                    {
                        MessageDialog.Show(MessageKind.Information, "绑定成功", null);
                        _timer.Stop();
                        publicSaveClass.TwoInputPhoneNumberIsOpen = false;
                        this.Close();
                    }
                    else if (data != null && !string.IsNullOrEmpty(data.message))
                    {
                        MessageDialog.Show(MessageKind.Information, data.message, null);
                    }
                    else
                    {
                        MessageDialog.Show(MessageKind.Information, "绑定失败", null);
                    }
                }
                else
                {
                    MessageDialog.Show(MessageKind.Information, "验证码不能为空", null);
                }
            }
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            publicSaveClass.TwoInputPhoneNumberIsOpen = false;
            this.Close();
        }

    private void UpdateCountdown()
	{
        time--;

        // On the first tick after a restart, time goes from 120 to 119, which greys out the
        // button. The label then reads "119秒⏱" and counts down. At 0 the colour, text and enabled
        // state are restored and the timer stops.
        if (time == 119)
        {
            ResendButton.IsEnabled=false;
            ResendButton.Foreground = new SolidColorBrush(Colors.Gray);
        }
		ResendButton.Content = string.Format("{0}秒⏱", time);
		if (time == 0)
		{
            ResendButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4AA3DF"));
            ResendButton.Content = string.Format("获取验证码");
            ResendButton.IsEnabled = true;
            _timer.Stop();
		}
	}
    }
}
