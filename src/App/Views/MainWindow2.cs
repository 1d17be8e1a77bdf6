using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class MainWindow2 : Window, INotifyPropertyChanged
    {
        private void ClearCacheOnClose(object sender, EventArgs e)
        {
            settingsWindow = null;
            ApplyDataDirectory();
        }

        private async void HandleMouseDownAsync(object sender, MouseButtonEventArgs e)
        {
            try
            {
                await Task.Factory.StartNew(delegate
                {
                    NotifyHostClosing();
                });
            }
            catch (Exception ex) { Logger.GetInstance().Log(ex); }
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            SearchContext context = new SearchContext();
            context.Main = this;
            context.Typed = ((WatermarkTextBox)sender).Text;
            bool flag = toolSearchTimer != null;
            if (flag)
            {
                toolSearchTimer.Stop();
                toolSearchTimer = null;
            }
            bool flag2 = toolSearchTimer == null;
            if (flag2)
            {
                toolSearchTimer = new DispatcherTimer();
                toolSearchTimer.Tick += context.OnTypingPaused;
                toolSearchTimer.Interval = TimeSpan.FromMilliseconds(100.0);
                toolSearchTimer.Start();
            }
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            FilterContext context = new FilterContext();
            context.Main = this;
            context.Typed = ((WatermarkTextBox)sender).Text;
            bool flag = context.Typed != string.Empty;
            if (flag)
            {
                toolsGrid.Visibility = Visibility.Visible;
                publicSaveClass.Ids = new List<int>();
                publicSaveClass.Ids4 = new List<int>();
                publicSaveClass.Ids9 = new List<int>();
                publicSaveClass.SearchSettlementPaystatusTaskids = new List<GarnonexTask>();
                bool flag2 = jobSearchTimer != null;
                if (flag2)
                {
                    jobSearchTimer.Stop();
                    jobSearchTimer = null;
                }
                bool flag3 = jobSearchTimer == null;
                if (flag3)
                {
                    jobSearchTimer = new DispatcherTimer();
                    jobSearchTimer.Tick += context.OnTypingPaused;
                    jobSearchTimer.Interval = TimeSpan.FromMilliseconds(100.0);
                    jobSearchTimer.Start();
                }
            }
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Task.Factory.StartNew(delegate
                {
                    SendHostRefresh();
                });
                ShowSignedInUser();
                Task.Factory.StartNew(delegate
                {
                    LoadToolKitAndAdvert();
                });
                LoadRenderingJobs(RenderingJobsListBox, RenderingJobsRadio, null);
                LoadRenderedJobs(RenderedJobsListBox, true, RenderedJobsRadio, delegate
                {
                    OnRenderedJobsLoaded();
                });
                LoadAllJobs(AllJobsListBox, true, AllJobsRadio, delegate
                {
                    OnAllJobsLoaded();
                });
                LoadUserLevel();
                string content = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010396186), AppState.appDataPath);
                bool flag = string.IsNullOrEmpty(content) || content == StringDecoder.Decode(-2010401152);
                if (flag)
                {
                    IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010396186), StringDecoder.Decode(-2010409853), AppState.appDataPath);
                    publicSaveClass.is_TCP = StringDecoder.Decode(-2010409853);
                }
                else
                {
                    publicSaveClass.is_TCP = content;
                }
                advertTimer.Tick += new EventHandler(OnAdvertTimerTick);
                advertTimer.Interval = new TimeSpan(0, 4, 0);
                advertTimer.Start();
                int num = Convert.ToInt32(ConfigLoader.settings[StringDecoder.Decode(-2010396183)]);
                tokenTimer.Tick += new EventHandler(OnTokenRefreshTick);
                tokenTimer.Interval = new TimeSpan(0, 0, num);
                tokenTimer.Start();
                UpdateChecker checker = new UpdateChecker();
                checker.NotifyStarted();
                delayedInitTimer.Tick += new EventHandler(OnDelayedInitTick);
                delayedInitTimer.Interval = new TimeSpan(0, 0, 5);
                delayedInitTimer.Start();
                ShowMainPanel(sender, e);
                StartTaskRefreshTimer();
                StartRefreshTimer();
                StartNoticeTicker();
                LoadAutoStartSetting();
            }
            catch (Exception ex) { Logger.GetInstance().Log(ex); }
        }

        private void OnAdvertTimerTick(object sender, EventArgs e)
        {
            advertTimer.Stop();
            Task.Factory.StartNew<Task>(delegate
            {
                return LoadBannerAdvert();
            });
        }

        private void OnDelayedInitTick(object sender, EventArgs e)
        {
            delayedInitTimer.Stop();
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OnExecuteCommand, OnCanExecuteCommand));
            RegisterShortcut();
            try
            {
                RegistryHelper.WriteCGToolsPathSetterRegistry();
            }
            catch (Exception ex) { Logger.GetInstance().Log(ex); }
            string currentDirectory = Environment.CurrentDirectory;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(currentDirectory);
            bool flag = File.Exists(Path.Combine(GetFixedDriveWithMostSpace(), StringDecoder.Decode(-2010404624)));
            if (flag)
            {
                File.Delete(Path.Combine(GetFixedDriveWithMostSpace(), StringDecoder.Decode(-2010404624)));
            }
            FileStream fileStream = new FileStream(Path.Combine(GetFixedDriveWithMostSpace(), StringDecoder.Decode(-2010404624)), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Close();
            Task.Factory.StartNew(new Action(SendHostSave));
            Task.Factory.StartNew(new Action(SendHostClose));
            if (ToolKits != null)
            {
                SetCachedTools(ToolKits.Histories);
                Task.Factory.StartNew(new Action(DownloadToolIcons));
            }
            ApplyDataDirectory();
            AppState.EnsureDataDirectory();
        }

        private void OnStatusCheckTick(object sender, EventArgs e)
        {
            MessageDialog.Show(MessageKind.Warning, this.FindResource(StringDecoder.Decode(-2010409817)).ToString(), null);
            bool accepted = MessageDialog.Confirmed;
            if (!accepted)
            {
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408962), StringDecoder.Decode(-2010409805), AppState.appDataPath);
            }
        }

        internal void DownloadToolIcons()
        {
            for (int i = 0; i < GetKitTools().Count; i++)
            {
                bool flag = !string.IsNullOrWhiteSpace(GetKitTools()[i].Ico);
                if (flag)
                {
                    string[] array = GetKitTools()[i].Ico.Split(new char[]
                    {
                        '/'
                    });
                    FileRepository.FileDownload(GetKitTools()[i].Ico, launcherDirectory + array[array.Length - 1]);
                }
            }
            for (int i = 0; i < GetDevelopers().Count; i++)
            {
                bool flag = !string.IsNullOrWhiteSpace(GetDevelopers()[i].Ico);
                if (flag)
                {
                    string[] array = GetDevelopers()[i].Ico.Split(new char[]
                    {
                        '/'
                    });
                    FileRepository.FileDownload(GetDevelopers()[i].Ico, launcherDirectory + array[array.Length - 1]);
                }
            }
        }

        private void OnNetworkCheckTick(object sender, EventArgs e)
        {
            bool flag = NetworkState.IsAvailable();
            if (flag)
            {
                bool flag2 = isFirstRun || isRequestingToken;
                if (!flag2)
                {
                    retryTimer.Interval = new TimeSpan(0, 0, 10);
                    isRequestingToken = true;
                    isFirstRun = true;
                    RequestClientToken(0);
                }
            }
            else
            {
                bool flag3 = retryTimer.Interval != new TimeSpan(0, 0, 3);
                if (flag3)
                {
                    retryTimer.Interval = new TimeSpan(0, 0, 3);
                }
            }
        }

        private async void OnTokenRefreshTick(object sender, EventArgs e)
        {
            bool isLocal = publicSaveClass.isLocal;
            if (!isLocal)
            {
                try
                {
                    ClientTokenResult token = await Task.Run<ClientTokenResult>(() => UserRepository.GetSsoToken(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]));
                    ApplyClientToken(token);
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().Log(ex);
                }
                finally
                {
                    isRequestingToken = false;
                }
            }
        }

        private void RequestClientToken(int clickState)
        {
            TokenRequestContext context = new TokenRequestContext();
            context.ClickState = clickState;
            context.Main = this;
            Task.Factory.StartNew<Task>(new Func<Task>(context.RequestToken));
        }

        internal void ApplyClientToken(ClientTokenResult tokenResult)
        {
            isRequestingToken = false;
            bool flag = tokenResult == null || !tokenResult.status;
            if (!flag)
            {
                AppState.GetCurrentUser().Token = tokenResult.info;
            }
        }

        private IntPtr HandleHookMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 786)
            {
                int id = wParam.ToInt32();
                bool flag = id == hotkeyId;
                if (flag)
                {
                    SendHostStop();
                }
                handled = true;
            }
            return IntPtr.Zero;
        }

        private void OnSignOutAndClearCache(object sender, EventArgs e)
        {
            UserRepository.UserSignOut(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414882)]);
            SendHostReset();
            MaxScriptHelper.ClearCacheDirectory();
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            bool flag = StringExtention.ToBool(IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010414162), AppState.appDataPath));
            if (flag)
            {
                this.Visibility = Visibility.Hidden;
            }
            else
            {
                bool flag2 = publicSaveClass.NeedUploadList != null && publicSaveClass.NeedUploadList.Count > 0;
                if (flag2)
                {
                    MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010393808), StringDecoder.Decode(-2010409853));
                }
                else
                {
                    MessageDialog.Show(MessageKind.Question, this.FindResource(StringDecoder.Decode(-2010393601)).ToString(), StringDecoder.Decode(-2010409853));
                }
                bool accepted = MessageDialog.Confirmed;
                if (accepted)
                {
                    UserRepository.UserSignOut(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414882)]);
                    SendHostReset();
                    if (StringExtention.ToBool(IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409025), AppState.appDataPath)))
                    {
                        OnSignOutAndClearCache(sender, e);
                    }
                    System.Windows.Application.Current.Shutdown();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }

        private void ConfirmExit(object sender, RoutedEventArgs e)
        {
            bool flag = publicSaveClass.NeedUploadList != null && publicSaveClass.NeedUploadList.Count > 0;
            if (flag)
            {
                MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010393808), StringDecoder.Decode(-2010409853));
            }
            else
            {
                MessageDialog.Show(MessageKind.Question, this.FindResource(StringDecoder.Decode(-2010393601)).ToString(), StringDecoder.Decode(-2010409853));
            }
            bool accepted = MessageDialog.Confirmed;
            if (accepted)
            {
                UserRepository.UserSignOut(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414882)]);
                SendHostReset();
                if (StringExtention.ToBool(IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409025), AppState.appDataPath)))
                {
                    OnSignOutAndClearCache(sender, e);
                }
                System.Windows.Application.Current.Shutdown();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }

        private void OnHideWindow(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void OnTopmostToggle(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            bool flag = button != null;
            if (flag)
            {
                string text = button.ToolTip.ToString();
                bool flag2 = text == StringDecoder.Decode(-2010396286);
                if (flag2)
                {
                    this.Topmost = true;
                    button.ToolTip = StringDecoder.Decode(-2010396265);
                }
                else
                {
                    flag2 = (text == StringDecoder.Decode(-2010396264));
                    if (flag2)
                    {
                        this.Topmost = true;
                        button.ToolTip = StringDecoder.Decode(-2010396242);
                    }
                    else
                    {
                        flag2 = (text == StringDecoder.Decode(-2010396265));
                        if (flag2)
                        {
                            this.Topmost = false;
                            button.ToolTip = StringDecoder.Decode(-2010396286);
                        }
                        else
                        {
                            flag2 = (text == StringDecoder.Decode(-2010396242));
                            if (flag2)
                            {
                                this.Topmost = false;
                                button.ToolTip = StringDecoder.Decode(-2010396264);
                            }
                        }
                    }
                }
            }
        }

        private void OnDragMove(object sender, MouseButtonEventArgs e)
        {
            bool flag = e.LeftButton == MouseButtonState.Pressed;
            if (flag)
            {
                try
                {
                    this.DragMove();
                    MainWindowPosition.SavedTop(Top);
                    MainWindowPosition.SavedLeft(Left);
                }
                catch
                {
                }
            }
        }

        private void OnMouseActivity(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            SendHostStop();
        }

        private void OnIdleTimeoutTick(object sender, EventArgs e)
        {
            SendHostStop();
        }

        private void OnExitTimerTick(object sender, EventArgs e)
        {
            bool flag = publicSaveClass.NeedUploadList != null && publicSaveClass.NeedUploadList.Count > 0;
            if (flag)
            {
                MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010393808), StringDecoder.Decode(-2010409853));
            }
            else
            {
                MessageDialog.Show(MessageKind.Question, this.FindResource(StringDecoder.Decode(-2010393601)).ToString(), StringDecoder.Decode(-2010409853));
            }
            bool accepted = MessageDialog.Confirmed;
            if (accepted)
            {
                UserRepository.UserSignOut(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414882)]);
                System.Windows.Application.Current.Shutdown();
                SendHostReset();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                this.Close();
            }
        }

        private async void OnAsyncRefreshTick(object sender, EventArgs e)
        {
            await Task.Factory.StartNew(delegate
            {
                StartTaskRefreshTimer();
            });
        }

        private void OnOpenToolClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            Tool tool = button.DataContext as Tool;
            string text = EncryptHelper.Decrypt(ConfigLoader.settings[StringDecoder.Decode(-2010393727)]);
            string text2 = text + tool.TID + StringDecoder.Decode(-2010393697);
            NavigateTo(text2, true);
        }

        private void OnOpenHelpClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010393693), true);
        }

        private void OnOpenSupportClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010394546), true);
        }

        private void OnShowPanelsClick(object sender, RoutedEventArgs e)
        {
            RootGrid.Visibility = Visibility.Visible;
            accountInfoView.Visibility = Visibility.Visible;
            OverlayRectangle.Visibility = Visibility.Visible;
        }

        private void OnLoadWorkItemClick(object sender, RoutedEventArgs e)
        {
            isLoadingTools = true;
            headerGrid.Visibility = Visibility.Visible;
            lastCodeResult = null;
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadToolKits));
        }

        public void StartTaskRefreshTimer()
        {
            RefreshContext context = new RefreshContext();
            context.Main = this;
            context.IntervalSeconds = int.Parse(ConfigLoader.settings[StringDecoder.Decode(-2010394510)]);
            bool flag = taskRefreshTimer == null;
            if (flag)
            {
                taskRefreshTimer = new DispatcherTimer();
                taskRefreshTimer.Tick += context.OnReloadTick;
                taskRefreshTimer.Interval = TimeSpan.FromMilliseconds(context.IntervalSeconds * 1000);
                taskRefreshTimer.Start();
            }
        }

        private void OnOpenGuideClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010394584), true);
        }

        private void OnOpenForumClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010394396), true);
        }

        private void OnOpenDownloadsClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010394479), true);
        }

        private void OnOpenAccountClick(object sender, RoutedEventArgs e)
        {
            SetMenuOpen(false);
            NavigateTo(StringDecoder.Decode(-2010394303), true);
        }

        private void OnShowSettingsPanel(object sender, RoutedEventArgs e)
        {
            SidePanelHost.Visibility = Visibility.Visible;
            OverlayRectangle.Visibility = Visibility.Visible;
            SidePanelHost.ShowPage(3, this);
        }

        private void OnShowAboutPanel(object sender, RoutedEventArgs e)
        {
            bool flag = adminView == null;
            if (flag)
            {
                ListBorder.Visibility = Visibility.Visible;
                ErrorBorder.Visibility = Visibility.Collapsed;
                this.Width = 710.0;
                ContentFrame.Content = new AdminView(toolKitsData != null && toolKitsData.Is_developer);
            }
            SetMenuOpen(false);
        }

        private void OnPanelClosed(object sender, EventArgs e)
        {
            isCheckingUpdate = false;
            adminView = null;
        }

        private void OnOpenNewsClick(object sender, RoutedEventArgs e)
        {
            NavigateTo(StringDecoder.Decode(-2010394259), true);
        }

        private void OnLayoutTimerTick(object sender, EventArgs e)
        {
            StartNoticeTicker();
        }

        private void OnHoverStart(object sender, MouseEventArgs e)
        {
            bool flag = noticeTickerTimer != null;
            if (flag)
            {
                noticeTickerTimer.Stop();
                noticeTickerTimer = null;
                tickerWasRunning = true;
            }
            else
            {
                tickerWasRunning = false;
            }
        }

        private void OnHoverEnd(object sender, MouseEventArgs e)
        {
            bool flag = tickerWasRunning;
            if (flag)
            {
                StartNoticeTicker();
            }
        }

        private void DeleteQueuedFiles(object sender, EventArgs e)
        {
            bool flag = pendingIds.Count > 0;
            if (flag)
            {
                for (int i = pendingIds.Count - 1; i >= 0; i--)
                {
                    string path = pendingIds[i];
                    FileHelper.DeleteFile(path);
                    pendingIds.RemoveAt(i);
                }
            }
        }

        private System.Drawing.Bitmap CombineBitmapsVertically(System.Drawing.Bitmap top, System.Drawing.Bitmap bottom)
        {
            System.Drawing.Bitmap result = new System.Drawing.Bitmap(Math.Max(top.Width, bottom.Width), top.Height + bottom.Height);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(result);
            graphics.DrawImage(top, 0, 0);
            graphics.DrawImage(bottom, 0, top.Height);
            graphics.Dispose();
            return result;
        }

        private void StartItemDrag(object sender, MouseEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            Point position = e.GetPosition(null);
            if (item != null && !isDragging && e.LeftButton == MouseButtonState.Pressed && (Math.Abs(position.X - dragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(position.Y - dragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                isDragging = true;
                DragDrop.DoDragDrop(item, item.Content, DragDropEffects.Copy);
                isDragging = false;
            }
        }

        private void OnItemDragMove(object sender, MouseEventArgs e)
        {
            StartItemDrag(sender, e);
        }

        private void AppendLineToFile(string path, string line)
        {
            FileStream stream = new FileStream(path, FileMode.Append);
            StreamWriter writer = new StreamWriter(stream);
            writer.WriteLine(line);
            writer.Close();
        }

        private void EndItemDrag(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        private void OnItemVisibilityTick(object sender, EventArgs e)
        {
            ResourceDetailPage page = (ResourceDetailPage)sender;
            bool flag = page.IsLocal;
            if (flag)
            {
                page.ListPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                bool flag2 = page.IsPrimary;
                if (!flag2)
                {
                    bool flag3 = page.CoverImage != null;
                    if (flag3)
                    {
                        page.CoverImage.Visibility = Visibility.Visible;
                    }
                    page.ListPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OnItemPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            pressedItem = sender;
        }

        /// <summary>The drag cursor shown last; the next one set releases it.</summary>
        private Cursor dragCursor;

        /// <summary>Shows the drag cursor made from the thumbnail and releases the one shown before.</summary>
        private void SetDragCursor(System.Drawing.Bitmap thumbnail)
        {
            Cursor previous = dragCursor;
            dragCursor = CursorHandle.CreateCursor(thumbnail);
            Mouse.SetCursor(dragCursor);
            previous?.Dispose();
        }

        private void OnImageGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            System.Windows.Controls.Image image = (System.Windows.Controls.Image)sender;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)image.Source));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream))
                using (System.Drawing.Image small = bitmap.GetThumbnailImage(64, 64, new System.Drawing.Image.GetThumbnailImageAbort(ImageThumbnailAbort), IntPtr.Zero))
                using (System.Drawing.Bitmap thumbnail = new System.Drawing.Bitmap(small))
                {
                    SetDragCursor(thumbnail);
                }
            }
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        private void OnResourceGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            PathImage carousel = (PathImage)sender;
            Uri uri = new Uri(carousel.Source, UriKind.RelativeOrAbsolute);
            StreamResourceInfo info = System.Windows.Application.GetResourceStream(uri);
            using (MemoryStream stream = new MemoryStream((int)info.Stream.Length))
            using (BinaryReader reader = new BinaryReader(info.Stream))
            {
                byte[] buffer = reader.ReadBytes((int)info.Stream.Length);
                stream.Write(buffer, 0, (int)info.Stream.Length);
                stream.Flush();
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(stream))
                using (System.Drawing.Image small = bitmap.GetThumbnailImage(64, 64, new System.Drawing.Image.GetThumbnailImageAbort(ResourceThumbnailAbort), IntPtr.Zero))
                using (System.Drawing.Bitmap thumbnail = new System.Drawing.Bitmap(small))
                {
                    SetDragCursor(thumbnail);
                }
            }
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        public void OnItemDrop(object sender, DragEventArgs e)
        {
            var source = ((ImageViewer)sender).Picture;
            LibResouceAwaysResult item = (LibResouceAwaysResult)((ImageViewer)sender).Tag;
        }

        public void OnItemDragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Copy;
        }

        private void OnCaptureMousePosition(object sender, MouseButtonEventArgs e)
        {
            dragStartPoint = e.GetPosition(null);
            currentPage--;
        }

        private void OnToolItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem item = sender as ListBoxItem;
            ActiveItem = item;
            Tool tool = item.Content as Tool;
            bool flag = tool != null;
            if (flag)
            {
                ShowToolDetail(tool);
            }
        }

        private void OnItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            currentPage = 2;
        }

        private string QueryHostString(string value)
        {
            return QueryHostText(value, false);
        }

        private IntPtr QueryHostHandle()
        {
            System.Diagnostics.Process host = System.Diagnostics.Process.GetProcessesByName("3dsmax").FirstOrDefault();
            return host != null ? host.MainWindowHandle : IntPtr.Zero;
        }

        public void SendHostMessage(IntPtr handle, string message)
        {
            HostMessenger.SendMessage(handle, 12, 0, message);
        }

        public void SendHostCommand(IntPtr handle)
        {
            HostMessenger.SendMessage(handle, 12, 0, string.Empty);
        }

        private void NotifyHostReady()
        {
            SendHostReady();
        }

        private void NotifyHostClosing()
        {
            SendToPlugIn("closing");
        }

        private string QueryHostText(string value, bool flag)
        {
            string text;
            ConfigLoader.settings.TryGetValue(value, out text);
            return flag && !string.IsNullOrEmpty(text) ? EncryptHelper.Decrypt(text) : text;
        }

        private void NotifyHostHandle(IntPtr handle)
        {
            SendHostCommand(handle);
        }

        private void NotifyHostHandleText(IntPtr handle, string text)
        {
            SendHostMessage(handle, text);
        }

        private string QueryHostFormat(string first, string second, string third, string fourth, string fifth, string sixth)
        {
            return string.Join(" ", new string[] { first, second, third, fourth, fifth, sixth }.Where(part => !string.IsNullOrEmpty(part)));
        }

        private void NotifyHostTextChanged(IntPtr handle, string text)
        {
            SendHostMessage(handle, text);
        }

        private void NotifyHostPath(string path)
        {
            Logger.GetInstance().Log(path);
            Dispatcher.BeginInvoke(new Action(delegate
            {
                Show();
                Visibility = Visibility.Visible;
                Activate();
            }));
        }

        internal void NotifyHostWindow(IntPtr handle)
        {
            SwitchToThisWindow(handle, true);
        }

        public static IntPtr CreateCursorFromBitmap(System.Drawing.Bitmap bitmap)
        {
            NativeMethods.IconInfo info = default(NativeMethods.IconInfo);
            IntPtr icon = bitmap.GetHicon();
            NativeMethods.GetIconInfo(icon, ref info);
            info.xHotspot = 0;
            info.yHotspot = 0;
            info.fIcon = false;
            IntPtr cursor = NativeMethods.CreateIconIndirect(ref info);
            NativeMethods.DestroyIcon(icon);
            NativeMethods.DeleteObject(info.hbmMask);
            NativeMethods.DeleteObject(info.hbmColor);
            return cursor;
        }

        private void StartHandleDrag(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement handle = (FrameworkElement)sender;
            DragDrop.DoDragDrop(handle, handle.DataContext, DragDropEffects.Move);
        }

        private void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
        }

        private void OnThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            CursorHelper.NativePoint point;
            GetCursorPos(out point);
            cursorPosition = point;
        }

        private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            CursorHelper.NativePoint point;
            GetCursorPos(out point);
            bool flag = this.Height + (point.Y - cursorPosition.Y) > 300.0;
            if (flag)
            {
                this.Height += point.Y - cursorPosition.Y;
            }
            cursorPosition = point;
        }
    }
}
