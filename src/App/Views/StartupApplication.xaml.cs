using Lierda.WPFHelper;
using BrineNix.ToolBox.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for StartupApplication.xaml
    /// </summary>
    public sealed partial class StartupApplication : Application
    {

        LoginWindow loginWindow = null;

        #region 字段
        private LierdaCracker lierdaCracker = new LierdaCracker();
        #endregion

        private string startupMessage;

        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the application.
        /// </summary>
        public StartupApplication()
        {
            Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(App_UnhandledException);
        }
        #endregion

        #region 错误处理
        /// <summary>
        /// Apps the dispatcher unhandled exception.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Logger.GetInstance().Log(e.Exception);
            ShowErrorText(e.Exception.ToString());
        }
        /// <summary>
        /// Apps the unhandled exception.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void App_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.GetInstance().Log(e.ExceptionObject.ToString());
            ShowErrorText(e.ExceptionObject.ToString());
        }

        /// <summary>
        /// Shows an unhandled error's text in the window that copies it, on the dispatcher.
        /// </summary>
        private void ShowErrorText(string text)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                CopyTextWindow window = new CopyTextWindow();
                window.SetMessage(text);
                window.ShowDialog();
            }));
        }
        #endregion

        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="file">要打印的文件</param>
        /// <param name="message">水印文字</param>
        private static void AddMarkContent(FileStream file, string message)
        {
            //写进你的文字内容
            byte[] data = new UTF8Encoding(true).GetBytes(message);
            file.Write(data, 0, data.Length);

        }
        #region　启动

        /// <summary>
        /// Raises the startup event.
        /// </summary>
        /// <param name="e">E.</param>
        protected async  override void OnStartup(StartupEventArgs e)
        {         

            lierdaCracker.Cracker();

            base.OnStartup(e);

            string[] args = e.Args;
            string envTmpParam = string.Empty;
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;//AppDomain类可以加载、卸载程序集,获取程序的进程名，启用的程序域
            if (args != null)
            {
                foreach (string item in args)
                {
                    envTmpParam += item;
                }
            }
            if (!File.Exists(AppState.appDataPath))
            {

                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, "other", AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.switchConfigKey, "false", AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.SaveUser, StringDecoder.Decode(-2010409041), AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.SaveEmail, "false", AppState.appDataPath);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, "false", AppState.appDataPath);
                // first start: the guide
                new SlideShowWindow().Show();

            }
            string environment = IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, AppState.appDataPath);

            if (environment == string.Empty)
            {
                environment = "other";
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, "other", AppState.appDataPath);

            }

            if (environment=="other")
            {
                LanguageManager.SetLanguageName(StringDecoder.Decode(-2010409888));
            }
            else
            {
                LanguageManager.SetLanguageName(StringDecoder.Decode(-2010409857));
            }

            Process currentProcess = Process.GetCurrentProcess();
            if (Process.GetProcessesByName(currentProcess.ProcessName).Length > 1)
            {
                if (envTmpParam != string.Empty && envTmpParam.Trim() == "web")
                {
                    this.Shutdown();
                    return;
                }
                else
                {

                    MessageBoxResult messageBoxResult = MessageBox.Show(this.FindResource("shutdownTheProcess").ToString(), "", MessageBoxButton.YesNo);
                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
                        foreach (Process process in processes)
                        {
                            try
                            {
                                if (currentProcess.Id != process.Id)
                                {
                                    process.Kill();
                                }

                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("当前程序中含有不共享改程序集的进程！无法强制关闭", "错误提示");
                                Logger.GetInstance().Log(ex);
                                this.Shutdown();
                                return;
                            }
                        }
                    }
                    else
                    {
                        this.Shutdown();
                        return;
                    }
                }
            }

            try
            {
                if (!ConfigLoader.LoadSettings())
                {
                    MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010409757)).ToString(), StringDecoder.Decode(-2010409729), this.FindResource(StringDecoder.Decode(-2010409729)).ToString(), FilePath.failureIco);
                    return;
                }

                loginWindow = new LoginWindow();
                loginWindow.Show();

                string latestVersion = string.Empty;
                if (await UpdateChecker.InvokeAsync(string.Empty))
                {
                    latestVersion = UpdateChecker.LatestVersion;
                    UpdateChecker.Invoke();
                    this.StartWithSwitchConfig();
                }
                else
                {
                    this.StartWithSwitchConfig();
                }
            }
            catch (Exception ex)
            {
                string messageKey = ExceptionClassifier.Classify(ex);
                if (!string.IsNullOrWhiteSpace(messageKey))
                {
                    MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010409845)).ToString(), messageKey, this.FindResource(messageKey).ToString(), FilePath.failureIco);
                }
                else
                {
                    MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010409845)).ToString(), FilePath.failureIco);
                }
                Logger.GetInstance().Log(ex);
                this.Shutdown();
            }
            
        }

        /// <summary>
        /// 读取配置后启动程序
        /// </summary>
        private void StartWithSwitchConfig()
        {
            if (IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.switchConfigKey, AppState.appDataPath).ToBool())
            {
                NoticeWindow notice = new NoticeWindow();
                notice.Closed += OnSwitchConfigConfirm;
                notice.ShowDialog();
                return;
            }
            StartApp();
        }

        /// <summary>
        /// 确认切换配置后启动程序
        /// </summary>
        private void OnSwitchConfigConfirm(object sender, EventArgs e)
        {
            StartApp();
        }

        /// <summary>
        /// 启动程序
        /// </summary>
        private void StartApp()
        {
            loginWindow.OnLoaded();
            loginWindow.Topmost = true;
            loginWindow.ShowActivated = true;
            loginWindow.Show();
            loginWindow.Activate();
            loginWindow.Focus();
            loginWindow.PlayLoginAnimation();
        }


        /// <summary>
        /// Gets the startup message.
        /// </summary>
        /// <returns>The startup message.</returns>
        public string GetStartupMessage()
        {
            return startupMessage;
        }

        /// <summary>
        /// Sets the startup message.
        /// </summary>
        /// <param name="value">Value.</param>
        public void SetStartupMessage(string value)
        {
            startupMessage = value;
        }

        #endregion
    }
}
