using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// The main window's shell: the start-up follow-ups, the update pushed on the event stream, the notices,
    /// the tray balloon, and handlers that MainWindow2.xaml and the connectors name.
    /// </summary>
    public sealed partial class MainWindow2
    {
        private static Action refreshToolsAction;

        /// <summary>The jobs of NeedUploadList whose upload the pending-upload watcher has started.</summary>
        private static readonly HashSet<string> startedUploads = new HashSet<string>();

        private int noticeIndex;

        /// <summary>After FetchBidConfig (the transfer ids are known): every 3 s starts the jobs waiting to upload and refreshes the balance when asked.</summary>
        private void WatchPendingUploads(object state)
        {
            while (true)
            {
                Dispatcher.Invoke(new Action(CheckPendingUploads));
                Thread.Sleep(3000);
            }
        }

        /// <summary>Starts the upload of each job in NeedUploadList that it has not started yet (RequeueUpload has it start a re-upload once more).</summary>
        private void StartWaitingUploads()
        {
            List<string> waiting;
            lock (uploadLock)
            {
                waiting = publicSaveClass.NeedUploadList.Distinct().ToList();
                startedUploads.IntersectWith(waiting);
                waiting.RemoveAll(id => startedUploads.Contains(id));
                startedUploads.UnionWith(waiting);
            }
            foreach (string taskId in waiting)
            {
                Task_mRequst_upload(taskId);
            }
        }

        /// <summary>Shows the notice at noticeIndex in the notice panel, or hides the panel when none is left.</summary>
        private void ShowNotice()
        {
            List<Notice> list = GetNotices();
            FrameworkElement panel = (FrameworkElement)noticeHeaderLabel.Parent;
            if (list.Count == 0)
            {
                panel.Visibility = Visibility.Collapsed;
                return;
            }
            noticeIndex %= list.Count;
            noticeBodyLabel.Content = list[noticeIndex].Ad_Name;
            noticeDateLabel.Content = (noticeIndex + 1) + " / " + list.Count;
            panel.Visibility = Visibility.Visible;
        }

        /// <summary>Shows a balloon on the tray icon when the window goes to the notification area: the first notice, or the offers balloon.</summary>
        private void ShowTrayBalloon()
        {
            Notice notice = GetNotices().FirstOrDefault();
            trayHost = notice == null ? new BalloonPopup(this, trayIcon) : new BalloonPopup(this, notice.Ad_Name, string.Empty, notice.url, trayIcon);
            trayIcon.ShowCustomBalloon(trayHost, PopupAnimation.Slide, 6000);
            trayHost.SubscribeClosed();
        }

        private void OnCanvasMouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowWelcomePanel(sender, e);
        }

        private void OnTrayShowClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            Show();
            WindowState = WindowState.Normal;
            Activate();
        }

        private void OnNoticeRadioClick(object sender, RoutedEventArgs e)
        {
            ShowNotice();
        }

        /// <summary>Opens the shown notice's page in the notice window.</summary>
        private void OnNoticeRadioDoubleClick(object sender, MouseButtonEventArgs e)
        {
            List<Notice> list = GetNotices();
            if (list.Count == 0)
            {
                return;
            }
            if (noticeWindow != null && noticeWindow.IsLoaded)
            {
                noticeWindow.Close();
            }
            noticeWindow = new CountdownWindow(list[noticeIndex % list.Count].url, false);
            noticeWindow.OwnerWindow = this;
            noticeWindow.Show();
        }

        private void OnNoticeMenuClick(object sender, RoutedEventArgs e)
        {
            OnClearNoticeClick(sender, e);
        }

        private void OnMoreNoticeClick(object sender, RoutedEventArgs e)
        {
            noticeIndex++;
            ShowNotice();
        }

        private void OnMarkReadClick(object sender, RoutedEventArgs e)
        {
            List<Notice> list = GetNotices();
            if (list.Count > 0)
            {
                list.RemoveAt(noticeIndex % list.Count);
            }
            ShowNotice();
        }

        private void OnClearNoticeClick(object sender, RoutedEventArgs e)
        {
            GetNotices().Clear();
            ShowNotice();
        }

        private void OnCloseNoticeClick(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)noticeHeaderLabel.Parent).Visibility = Visibility.Collapsed;
            navNoticeRadio.IsChecked = false;
        }

        private void OnPauseClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>Shows the right part of the window again.</summary>
        private void OnRestoreClick(object sender, RoutedEventArgs e)
        {
            Width = 710.0;
            restoreButton.Visibility = Visibility.Collapsed;
            cancelButton.Visibility = Visibility.Visible;
        }

        /// <summary>Folds the right part of the window away.</summary>
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Width = 430.0;
            cancelButton.Visibility = Visibility.Collapsed;
            restoreButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The list takes and lets go of the mouse on every click of a job: it keeps its items (a reload here rebuilt the three
        /// job lists after each click, losing the selection a double-click opens and scrolling the list back to the top).
        /// </summary>
        private void OnRenderingJobsLostCapture(object sender, MouseEventArgs e)
        {
        }

        /// <summary>Signs in as another user: the settings window's sign-out, which restarts at the sign-in window.</summary>
        private void OnLoginClick(object sender, RoutedEventArgs e)
        {
            GetSettingsWindow().Login_out_Click(sender, e);
        }

        private void OnRegisterClick(object sender, RoutedEventArgs e)
        {
            NavigateTo(ConfigLoader.settings["RegisterUrl"], true);
        }

        internal void OnLogoutClick(object sender, RoutedEventArgs e)
        {
            GetSettingsWindow().Login_out_Click(sender, e);
        }

        private void OnWalletClick(object sender, RoutedEventArgs e)
        {
            OnShowRollInfoClick(sender, e);
        }

        private void OnAccountRadioClick(object sender, RoutedEventArgs e)
        {
            accountGrid.Visibility = Visibility.Visible;
            walletListBox.Visibility = Visibility.Collapsed;
            walletPanel.Visibility = Visibility.Collapsed;
        }

        private void OnBalanceRadioClick(object sender, RoutedEventArgs e)
        {
            accountGrid.Visibility = Visibility.Collapsed;
            walletListBox.Visibility = Visibility.Visible;
            walletPanel.Visibility = Visibility.Visible;
        }

        /// <summary>The settle button of a finished job pays for it.</summary>
        private void OnPanelActionClick(object sender, RoutedEventArgs e)
        {
            OnPayTaskClick(sender, e);
        }

        /// <summary>The open button of a recommended tool opens its page.</summary>
        private void OnTaskActionClick(object sender, RoutedEventArgs e)
        {
            OnOpenToolClick(sender, e);
        }

        /// <summary>
        /// One named event of the update that the server pushes on the event stream (RunUpdateStep): Argument is
        /// the address of a file of the new version, which goes to the update folder (CurrentDirectory\ToolBox, where
        /// UpdateChecker looks); a text is shown in the window. A failed step makes the update fail.
        /// </summary>
        private sealed class UpdateContext
        {
            public string Argument;

            public MainWindow2 Main;

            /// <summary>A program file: downloaded (on a pool thread).</summary>
            public void Run(object state)
            {
                try
                {
                    Download();
                }
                catch (Exception ex)
                {
                    updateFailed = true;
                    Logger.GetInstance().Log(ex);
                }
            }

            /// <summary>A text about the update: shown in the window's tip line (on the UI thread).</summary>
            public void Run()
            {
                Main.trayTipText.Text = Argument;
            }

            /// <summary>A package: downloaded and unpacked in the update folder, where FinishUpdate starts the new program (on a pool thread).</summary>
            public void Finish(object state)
            {
                try
                {
                    UpdateChecker.UnpackPackage(Download());
                }
                catch (Exception ex)
                {
                    updateFailed = true;
                    Logger.GetInstance().Log(ex);
                }
            }

            private string Download()
            {
                string folder = Path.Combine(Environment.CurrentDirectory, "ToolBox");
                Directory.CreateDirectory(folder);
                string path = Path.Combine(folder, Path.GetFileName(new Uri(Argument).LocalPath));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(Argument, path);
                }
                return path;
            }
        }

        /// <summary>
        /// Tells, on the UI thread (ShowMessageOnUi), that the job TaskId handed over by the plug-in waits for its upload;
        /// the upload watcher (StartWaitingUploads) starts it, so nothing is uploaded here.
        /// </summary>
        private sealed class ToastPresenter
        {
            public string TaskId;

            public void ShowQueued()
            {
                MessageDialog.Show(MessageKind.Information, string.Format(Application.Current.FindResource("Main_UploadQueued").ToString(), TaskId));
            }
        }
    }
}
