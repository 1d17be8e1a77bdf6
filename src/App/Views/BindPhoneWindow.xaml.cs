/*
 * Binds a phone number to the current user in two steps. AccessCode_Click checks the typed number,
 * asks RenderingRepository for a code, then starts a one-second DispatcherTimer that counts
 * DelaySecome down on the code button. OnSure_Click checks the number again and submits it with
 * the typed code through RenderingRepository.BindingNumber. The shared flag
 * publicSaveClass.InputPhoneNumberIsOpen is raised in the constructor and lowered by the close
 * button, both skip buttons and a successful bind. Closing only hides the window, so the same
 * instance keeps its fields and timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using System.Text.RegularExpressions;
using BrineNix.ToolBox.Model.Entity;

namespace App.Views
{
    /// <summary>
    /// BindPhoneWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class BindPhoneWindow : Window
    {
        /// <summary>
        /// Holds the trimmed number last used to request a code or to bind; it is public and stays
        /// set after the window hides.
        /// </summary>
        public string PhoneNumber = string.Empty;
        /// <summary>
        /// Created once per window; AccessCode_Click re-attaches its Tick handler on each
        /// successful code request.
        /// </summary>
        DispatcherTimer sign_dispatcherTimer = new DispatcherTimer(); 
        /// <summary>
        /// Seconds left in the resend countdown; reset to 120 on each successful request and
        /// decremented once per tick.
        /// </summary>
        private int DelaySecome = 120;
        public BindPhoneWindow()
        {
            InitializeComponent();
            BrineNix.ToolBox.Model.Entity.publicSaveClass.InputPhoneNumberIsOpen = true;
        }
        private void MoveWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void MsgGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from travelling further up the routed-event
            // chain.
            e.Handled = true;
        }
        private void Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stopping the timer first keeps the countdown from ticking while the window is
            // hidden.
            sign_dispatcherTimer.Stop();
            BrineNix.ToolBox.Model.Entity.publicSaveClass.InputPhoneNumberIsOpen = false;
            this.Close();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding instead keeps this instance, with its timer and
            // PhoneNumber, usable; every this.Close() in this class therefore only hides the
            // window.
            e.Cancel = true;
            this.Hide();
        }
        private void btn_NoCheck_Click(object sender, RoutedEventArgs e)
        {
            sign_dispatcherTimer.Stop();
            BrineNix.ToolBox.Model.Entity.publicSaveClass.InputPhoneNumberIsOpen = false;
            // The verification window is opened only when TwoInputPhoneNumberIsOpen is false.
            if (!BrineNix.ToolBox.Model.Entity.publicSaveClass.TwoInputPhoneNumberIsOpen)
            {
                PhoneVerificationWindow phoneWindow = new PhoneVerificationWindow();
                phoneWindow.Show();
            }
            this.Close();   
        }
        /// <summary>
        /// The length check means the pattern must cover the whole string: a leading 1, a second
        /// digit from 3 to 9, then nine digits. For example, "13812345678" passes, while
        /// "12812345678" fails on its second digit.
        /// </summary>
        public static bool IsValidPhoneNumber(string str_Mobile)
        {
            //检查输入手机格式 ^[1][3-9]+\\d{9}
            if (str_Mobile.Length == 0)
                return false;
            return str_Mobile.Length != 11 ? false : Regex.IsMatch(str_Mobile, "^[1][3-9]+\\d{9}");
        }
        private void AccessCode_Click(object sender, RoutedEventArgs e)
        {
            if (PhoneTextBox.Text.Trim() == string.Empty)
            {
                MessageDialog.Show(MessageKind.Information, "手机号不能为空", null);
                return;
            }
            if (!IsValidPhoneNumber(PhoneTextBox.Text.Trim()))
            {
                MessageDialog.Show(MessageKind.Information, "手机号格式不正确", null);
                return;
            }
            // The button is disabled while the blocking request runs, so it cannot be pressed
            // again meanwhile.
            this.GetCodeButton.IsEnabled = false;
            //获取验证码
            BindingResultData data = RenderingRepository.GetUserCode(AppState.GetCurrentUser().ID, PhoneTextBox.Text.Trim());
            // On success the button stays disabled because the countdown takes it over; on a null
            // or failed reply it becomes clickable again.
            this.GetCodeButton.IsEnabled = data == null || !data.success;
            if (data != null && data.success)
            {
                this.DelaySecome = 120;
                PhoneNumber = PhoneTextBox.Text.Trim();
                // Removing before adding keeps exactly one Tick handler attached, however many
                // times a code is requested.
                this.sign_dispatcherTimer.Tick -= new EventHandler(sign_dispatcherTimer_Tick);
                this.sign_dispatcherTimer.Tick += new EventHandler(sign_dispatcherTimer_Tick);
                sign_dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                sign_dispatcherTimer.Start();
            }
            else if (data != null && !string.IsNullOrEmpty(data.message))
            {
                MessageDialog.Show(MessageKind.Information, data.message, null);
            }
        }
        private void sign_dispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    DelaySecome--;
                    // The first tick after a request takes DelaySecome from 120 to 119, so the
                    // button is greyed out only once; after that it reads "119秒", "118秒" and so
                    // on.
                    if (DelaySecome == 119)
                    {
                        GetCodeButton.IsEnabled = false;
                        GetCodeButton.Foreground = new SolidColorBrush(Colors.Gray);
                    }
                    GetCodeButton.Content = string.Format("{0}秒", DelaySecome);
                    // After 120 ticks the count reaches 0. The text, colour and enabled state are
                    // then restored, and the timer stops until the next request.
                    if (DelaySecome == 0)
                    {
                        GetCodeButton.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDB0DDC"));
                        GetCodeButton.Content = string.Format("获取验证码");
                        GetCodeButton.IsEnabled = true;

                        sign_dispatcherTimer.Stop();
                    }
                }));
            }
            catch (Exception ex)
            {
                // Exceptions from the tick body are logged instead of being rethrown into the
                // dispatcher.
                Logger.GetInstance().Log(ex);
            }
        }
        private void OnSure_Click(object sender, RoutedEventArgs e)
        {
            if (PhoneTextBox.Text.Trim() == string.Empty)
            {
                MessageDialog.Show(MessageKind.Information, "手机号不能为空", null);
                return;
            }
            if (!IsValidPhoneNumber(PhoneTextBox.Text.Trim()))
            {
                MessageDialog.Show(MessageKind.Information, "手机号格式不正确", null);
                return;
            }
            // The number is stored before the code is checked, so PhoneNumber changes even when
            // the code box turns out to be empty.
            PhoneNumber = PhoneTextBox.Text.Trim(); 
            if (!string.IsNullOrEmpty(CodeTextBox.Text.Trim()))
            {
                // On success the countdown stops and the window hides. Otherwise the reply's
                // message is shown if it has one, and a fixed fallback message if not.
                BindingResultData data = RenderingRepository.BindingNumber(AppState.GetCurrentUser().ID, PhoneNumber, CodeTextBox.Text.Trim());
                if (data != null && data.success)
                {
                    MessageDialog.Show(MessageKind.Information, "绑定手机成功", null);
                    sign_dispatcherTimer.Stop();
                    BrineNix.ToolBox.Model.Entity.publicSaveClass.InputPhoneNumberIsOpen = false;
                    this.Close();
                }
                else if (data != null && !string.IsNullOrEmpty(data.message))
                {
                    MessageDialog.Show(MessageKind.Information, data.message, null);
                }
                else 
                {
                    MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010402816), null);
                }
            }
            else 
            {
                MessageDialog.Show(MessageKind.Information, "验证码不能为空", null);
            } 
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Works like btn_NoCheck_Click: it stops the timer, clears the flag and opens
            // PhoneVerificationWindow under the same condition.
            sign_dispatcherTimer.Stop();
            BrineNix.ToolBox.Model.Entity.publicSaveClass.InputPhoneNumberIsOpen = false;
            if (!BrineNix.ToolBox.Model.Entity.publicSaveClass.TwoInputPhoneNumberIsOpen)
            {
                PhoneVerificationWindow phoneWindow = new PhoneVerificationWindow();
                phoneWindow.Show();
            }
            this.Close(); 
        }
    }
}
