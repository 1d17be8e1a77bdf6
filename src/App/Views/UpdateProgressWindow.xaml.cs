using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// UpdateProgressWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class UpdateProgressWindow : Window
    {
        /// <summary>
        /// URL
        /// </summary>
        private string m_downLoadUrl;

        /// <summary>
        /// Saving path
        /// </summary>
        private string m_localSoftwareSavePath;

        /// <summary>
        /// Unzip online installation packages to one local path 
        /// </summary>
        private string zipInstallUnZipPath;

        /// <summary>
        /// The zip install unzip temporary path
        /// </summary>
        private string zipInstallUnZipTmpPath;

        [DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(int hWnd, int cmdShow);

        /// <summary>
        /// 构造函数
        /// </summary>
        public UpdateProgressWindow()
        {
         
            // All paths hang off the process's current directory, not the executable's folder. The
            // zip goes to <cwd>\ToolBox\ToolBox.zip and is unpacked under
            // <cwd>\ToolBox\ToolBox_temp.
            this.m_localSoftwareSavePath = Environment.CurrentDirectory + "\\" + UpdateProgressWindow.product_nme + "\\" + UpdateProgressWindow.product_nme + ".zip";
            this.zipInstallUnZipPath = Environment.CurrentDirectory + "\\" + UpdateProgressWindow.product_nme + "\\" + UpdateProgressWindow.product_nme + "_temp";
            this.zipInstallUnZipTmpPath = Environment.CurrentDirectory + "\\" + UpdateProgressWindow.product_nme + "\\" + UpdateProgressWindow.product_nme + "_temp" + "\\" + UpdateProgressWindow.product_nme;
            this.InitializeComponent();
            this.m_downLoadUrl =System.Configuration.ConfigurationManager.AppSettings["GetToolBoxDownUrl"];
            // The download starts as soon as the window is constructed, before it is shown.
            DownloadPackage();

        }

        /// <summary>
        /// The product_ nme
        /// </summary>
        static string product_nme = "ToolBox";

        /// <summary>
        /// 下载文件
        /// </summary>
        public void DownloadPackage()
        {
            BeginUpdate();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public void BeginUpdate()
        {

            try
            {
                // The folder is marked hidden only when it is created here. An existing folder
                // keeps its attributes.
                if (!Directory.Exists(System.Environment.CurrentDirectory + "\\" + UpdateProgressWindow.product_nme))
                {
                    DirectoryInfo di = new DirectoryInfo(System.Environment.CurrentDirectory + "\\" + UpdateProgressWindow.product_nme);
                    di.Create();
                    di.Attributes |= FileAttributes.Hidden;
                }

                WebClient client = new WebClient();
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownLoadCompleted);
                // Returns immediately, and the work continues in the progress and completion
                // handlers. A missing AppSettings key makes the Uri constructor throw, which lands
                // in the catch and ends the process with code 1.
                client.DownloadFileAsync(new Uri(m_downLoadUrl), m_localSoftwareSavePath);
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
                    Environment.Exit(1);
               
            }
        }

        private void client_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            // TotalBytesToReceive is -1 when the server sends no length, so the text then reads
            // "n/-1".
            this.StatusText.Text = e.BytesReceived + "/" + e.TotalBytesToReceive;
            this.OverallProgressBar.Value = e.ProgressPercentage;
        }

        private void DownLoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();

            // Any error, cancellation or non-null user state closes the window and ends the
            // process with exit code 1. No unpacking is attempted.
            if (e.UserState != null || e.Error != null || e.Cancelled)
            {
                ////关闭下载窗口
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));
                System.Environment.Exit(1);
            }
            else
            {
                //加载zip包
                LoadZipPackage();
            }
            
        }

        #region 加载zip包
        /// <summary>
        /// Loads the zip package.
        /// </summary>
        public void LoadZipPackage()
        {
            try
            {
                ////关闭下载窗口
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));

                System.Threading.Thread.Sleep(100);

                //Open installation pack update window
                bool isUpdate = this.OpenUpdateWindow();

                // The process exits only after the unpacked program was started, and it uses code
                // 1 there too. When false, the process keeps running with this window closed.
                if (isUpdate)
                {
                    System.Threading.Thread.Sleep(10);
                    Environment.Exit(1);
                }

            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
                Environment.Exit(1);
            }
        }

        #region 打开升级窗口
        /// <summary>
        /// Opens the update window.
        /// </summary>
        /// <returns>Whether an update is required.</returns>
        public bool OpenUpdateWindow()
        {
            try
            {
                bool flag = false;
                // Unpacks the downloaded zip into the temp folders. The program under the current
                // directory is started only when UpdateChecker reports the unpacked copy as
                // latest. Any exception yields false.
                UpdateChecker.UnpackPackage(this.m_localSoftwareSavePath, this.zipInstallUnZipPath, this.zipInstallUnZipTmpPath);
                if (UpdateChecker.IsLatestUnpacked())
                {
                    System.Diagnostics.Process.Start(Environment.CurrentDirectory + StringDecoder.Decode(-2010408158));
                    flag = true;
                }
                return flag;
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
                return false;
            }
        }
        #endregion
        #endregion

        private void RedownloadPackage()
        {
            this.DownloadPackage();
        }
       
    }
}
