/*
 * Settings window that mirrors preferences stored in the file at AppState.appDataPath into its
 * controls and writes them back through IniFileHelper. Window_Loaded seeds default values if the
 * file is missing, then fills the hotkey box, auto-clear checkbox, startup radio pair and startup
 * checkbox, plus the version and current-user details. Most handlers save one key as soon as a
 * control changes, but the hotkey is saved only by the OK button, and save failures are reported
 * through showEerr. Signing out clears the stored login state, notifies the server, launches a new
 * process and kills the current one.
 */
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace App.Views
{
    /// <summary>
    /// MainWindow3.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MainWindow3 : Window
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public MainWindow3()
        {
            this.InitializeComponent();
        }

        #region 加载事件
        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Defaults are written only when the file does not exist yet. An existing file is left
            // untouched, so a key missing from an older file is not filled in here. Of the five
            // keys written, four are read back just below.
            if (!File.Exists(AppState.appDataPath))
            {
                //写默认
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408962), StringDecoder.Decode(-2010409079), AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409058), StringDecoder.Decode(-2010409041), AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409025), StringDecoder.Decode(-2010409079), AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010414162), StringDecoder.Decode(-2010409805), AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409911), StringDecoder.Decode(-2010409079), AppState.appDataPath);
            }
            // The stored hotkey has one substring swapped for a display form. btnOk_Click reverses
            // the swap before saving, and shorcutkeys_KeyDown applies the same swap, so the box
            // always holds the display form.
            HotkeyTextBox.Text = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409058), AppState.appDataPath).Replace(StringDecoder.Decode(-2010414146), StringDecoder.Decode(-2010415037));
            EnableCheckBox.IsChecked = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409025), AppState.appDataPath).ToBool();
            // Both radio buttons read the same key, one set to the value and the other to its
            // negation, so exactly one of them starts checked.
            EnabledRadioButton.IsChecked = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010414162), AppState.appDataPath).ToBool();
            DisabledRadioButton.IsChecked = !IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010414162), AppState.appDataPath).ToBool();
            StartupCheckBox.IsChecked = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409911), AppState.appDataPath).ToBool();
            VersionText.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // HeaderUrl must be an absolute URI. The Uri constructor throws on a relative or
            // malformed string, and on null.
            AvatarImage.Source = new BitmapImage(new Uri(AppState.GetCurrentUser().HeaderUrl, UriKind.Absolute));
            UserNameText.Text = AppState.GetCurrentUser().UserName;
            // EnsureDataDirectory returns the data path as a string, which is shown directly in
            // the box.
            PathTextBox.Text = AppState.EnsureDataDirectory();
        }
        #endregion

        private void lblUrl_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(StringDecoder.Decode(-2010415012), StringDecoder.Decode(-2010414999));
        }

        /// <summary>
        /// DragMove throws InvalidOperationException when the left mouse button is not down. The
        /// empty catch lets other presses on the drag area pass without error.
        /// </summary>
        private void LogMouseDown(object sender, MouseButtonEventArgs e)
        {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExitClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region  退出登录按钮
        /// <summary>
        ///  退出登录按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void Login_out_Click(object sender, RoutedEventArgs e)
        {
            // MessageDialog.Confirmed is read right after Show returns, so this flow relies on
            // Show blocking until the user answers.
            MessageDialog.Show(MessageKind.Question, this.FindResource(StringDecoder.Decode(-2010415089)).ToString(), StringDecoder.Decode(-2010409853));
            if (MessageDialog.Confirmed)
            {
                //发送清空请求
                bool IfRemember = RegistryHelper.GetRegistryValue(RegistryType.CURRENT_USER, StringDecoder.Decode(-2010415078), StringDecoder.Decode(-2010414909)).ToBool();
                // The login record is rewritten with the remember flag read just above, so signing
                // out keeps the user's remember choice.
                RegistryHelper.WriteRegistry(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, false,
                                            IfRemember, true, null);
                UserRepository.UserSignOut(AppState.GetCurrentUser().UserName,
                  ConfigLoader.settings[StringDecoder.Decode(-2010414882)]);
                //跳转登录
                string CurrentAppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + StringDecoder.Decode(-2010408134);
                // The replacement process is started before Kill. Kill ends this process at once,
                // without running Closing handlers or any other shutdown code.
                Process.Start(CurrentAppPath);
                Process.GetCurrentProcess().Kill();
            }
        }
        #endregion

        /// <summary>
        /// 选择目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
           // A WinForms folder picker is used because WPF has no built-in folder dialog.
           System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               // The box shows the chosen path even when saving it fails below.
               PathTextBox.Text = dialog.SelectedPath;
                string UserSelectedPath = PathTextBox.Text;
                if (UserSelectedPath != string.Empty)
                {
                  bool  ifsave = IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010407218), UserSelectedPath, AppState.appDataPath);
                    if (!ifsave)
                    {
                        showEerr();                    
                    }                    
                    else
                    {
                        // The data directory is ensured only after the new path has been saved
                        // successfully.
                        AppState.EnsureDataDirectory();
                    }
                }
            }
        }

        #region 确认事件
        /// <summary>
        /// 确认事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Reverses the display swap made at load and in the key handler. An empty box saves
            // nothing and shows no message.
            string strTemplate = HotkeyTextBox.Text.Replace(StringDecoder.Decode(-2010415037), StringDecoder.Decode(-2010414146));
            if (strTemplate == string.Empty)
            {
                return;
            }
          bool ifsaz =  IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409058), strTemplate, AppState.appDataPath);
            if (!ifsaz)
            {
                showEerr();
            }
            else
            {
                showOk();
            }
        }
        #endregion

        #region 启用自动清空复选框事件
        /// <summary>
        /// 启用自动清空复选框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_AUTOCLEAR_Checked(object sender, RoutedEventArgs e)
        {
            // Checked and Unchecked both route to SaveAutoClearKeyData with the new state, so
            // every toggle is saved immediately.
            SaveAutoClearKeyData(true);
        }
        #endregion

        #region 启用自动清空复选框事件
        /// <summary>
        /// 启用自动清空复选框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_AUTOCLEAR_Unchecked(object sender, RoutedEventArgs e)
        {
            SaveAutoClearKeyData(false);
        }

        #region 快捷键设置
        /// <summary>
        /// 快捷键设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shorcutkeys_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            StringBuilder keySymbol = new StringBuilder();//用作记录快捷键
            // While Alt is held, WPF reports e.Key as Key.System and puts the real key in
            // e.SystemKey, so that key is chosen instead.
            string keyStr = (e.Key == Key.System ? e.SystemKey : e.Key).ToString();//快捷字符串
            #region 单按键类型
            if (keyStr == StringDecoder.Decode(-2010414962))
                return;
            #endregion
            #region 双按键类型
            #region Ctrl加键

            // Prefixes are appended in a fixed order of Ctrl, Alt, Shift, then Windows. The result
            // therefore reads the same whichever modifier was pressed first; for example,
            // Ctrl+Shift+A gives the Ctrl prefix, the Shift prefix, then "A".
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)//CTRL 判断
            {

                if (keyStr != StringDecoder.Decode(-2010414949) && keyStr != StringDecoder.Decode(-2010414932))//不包含ctrl
                {

                    keySymbol.Append(StringDecoder.Decode(-2010414916));
                }
            }

            #endregion
            #region Alt加键
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)//ALT 判断
            {
                // The Alt check compares e.SystemKey rather than keyStr, matching where WPF puts
                // the key while Alt is down.
                if (e.SystemKey.ToString() != StringDecoder.Decode(-2010414784) && e.SystemKey.ToString() != StringDecoder.Decode(-2010414766)) //不包含功能键
                {
                    keySymbol.Append(StringDecoder.Decode(-2010414749));
                }
            }
            #endregion 
            #region Shift加键
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                if (keyStr != StringDecoder.Decode(-2010414744) && keyStr != StringDecoder.Decode(-2010414728))//不包含
                {
                    keySymbol.Append(StringDecoder.Decode(-2010414825));
                }
            }
            #endregion
            #region Windows
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Windows) == ModifierKeys.Windows)
            {
                if (keyStr != StringDecoder.Decode(-2010414822) && keyStr != StringDecoder.Decode(-2010414805))//不包含
                {

                    keySymbol.Append(StringDecoder.Decode(-2010414789));
                }
            }
            #endregion

            #region 输出快捷键
            // With no modifier prefix the box is left unchanged, so a plain key press can never
            // become the hotkey.
            if (keySymbol.ToString() == string.Empty)
            {
                return;
            }
            HotkeyTextBox.Text = string.Empty;
            HotkeyTextBox.Text = (keySymbol + keyStr).Replace(StringDecoder.Decode(-2010414146), StringDecoder.Decode(-2010415037));
            Console.WriteLine(keyStr);
            #endregion
            #endregion
        }
        #endregion

        #region 隐藏窗口
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblCopyOrderTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Hides the window rather than closing it, so the same instance and its state stay
            // alive.
            this.Visibility = Visibility.Hidden;
            
        }
        #endregion

        /// <summary>
        /// 保存开启自动清空
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveAutoClearKeyData(bool parameter)
        {
            // bool.ToString() stores "True" or "False", which Window_Loaded turns back into a bool
            // with ToBool.
            bool resultSave = IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409025), parameter.ToString(), AppState.appDataPath);
            if (!resultSave)
            {
                showEerr();
            }
        }

       
        #region 操作失败
        /// <summary>
        /// 操作失败
        /// </summary>
        private void showEerr()
        {
            // FindResource throws ResourceReferenceKeyNotFoundException if the key is absent from
            // the resource lookup path.
            MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010414641)).ToString(), null);
        }
        #endregion

        /// <summary>
        /// 添加成功
        /// </summary>
        private void showOk()
        {
            MessageDialog.Show(MessageKind.Success, this.FindResource(StringDecoder.Decode(-2010414631)).ToString(), null);
        }

        /// <summary>
        /// 保存开机启动方式
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveOpenTypeData(bool parameter)
        {
            // Shares its key with the radio pair read at load; true means the enabled option is
            // selected.
            bool resultSave = IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010414162), parameter.ToString(), AppState.appDataPath);
            if (!resultSave)
            {
                showEerr();
            }
        }
        #region 开机启动按钮
        /// <summary>
        /// 开机启动按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RbOpenStartupChecked(object sender, RoutedEventArgs e)
        {
            // Only Checked events are handled. Selecting one radio button unchecks the other, so
            // each change of choice causes exactly one write.
            SaveOpenTypeData(true);
        }

        private void cb_AutoUpdate_check(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value throws InvalidOperationException if the checkbox is ever in its
            // indeterminate (null) state.
            string strOpenType = StartupCheckBox.IsChecked.Value.ToString();
            IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409911), strOpenType, AppState.appDataPath);
        }
        #endregion

        /// <summary>
        /// 关闭启动按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RbCloseStartupChecked(object sender, RoutedEventArgs e)
        {
            SaveOpenTypeData(false);
        }
        #endregion
    }
}
