using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Versioning;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using System.Windows.Threading;
using System.Xml.Serialization;
using Hardcodet.Wpf.TaskbarNotification;
using ICSharpCode.SharpZipLib.Zip;
using BrineNix.ToolBox.Model;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;


namespace App.Views {
  public sealed partial class MainWindow2 : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector {
    private void RefreshRenderTasks()
    {
      try
      {
        if (publicSaveClass.config_bid != string.Empty)
        {
          if (publicSaveClass.GarnonexTaskList != null && publicSaveClass.GarnonexTaskList.Count > 0 || taskListDirty)
          {
            List<GarnonexTask> garnonexTaskList = new List<GarnonexTask>();
            foreach (GarnonexTask garnonexTask2 in publicSaveClass.GarnonexTaskList)
            {
              string str = string.Empty;
              int num2 = 0;
              if (garnonexTask2.isOpen == 0)
              {
                if (!string.IsNullOrEmpty(garnonexTask2.renderDuration))
                  num2 = Convert.ToInt32(garnonexTask2.renderDuration);
              }
              else if (garnonexTask2.isOpen == 1 && garnonexTask2.respRenderingTaskList != null && garnonexTask2.respRenderingTaskList.Count > 0)
              {
                foreach (GarnonexTask s in garnonexTask2.respRenderingTaskList)
                {
                  if (!string.IsNullOrEmpty(s.renderDuration))
                    num2 += Convert.ToInt32(s.renderDuration);
                }
              }
              if (num2 > 0 && num2 < 60)
              {
                str = num2.ToString() + "秒";
              }
              else
              {
                if (num2 >= 60 && num2 < 3600)
                {
                  int num3 = num2 / 60;
                  int num4 = num2 % 60;
                  str = num3.ToString() + "分" + num4.ToString() + "秒";
                }
                if (num2 >= 3600)
                {
                  int num3 = num2 / 3600;
                  int num4 = num2 % 3600 / 60;
                  int num5 = num2 % 3600 % 60;
                  str = num3.ToString() + "时" + num4.ToString() + "分" + num5.ToString() + "秒";
                }
              }
              garnonexTask2.renderDurationString = str;
              garnonexTaskList.Add(garnonexTask2);
            }
            this.AllJobsListBox.ItemsSource = new ObservableCollection<GarnonexTask>(garnonexTaskList.OrderByDescending<GarnonexTask, int>(new Func<GarnonexTask, int>(MainWindow2.GetTaskSortKey)));
            this.AllJobsRadio.Content = this.FindResource("AllRenderRecord").ToString() + "  " + garnonexTaskList.Count.ToString() + "个";
            this.AllJobsRadio.Tag = "  " + garnonexTaskList.Count.ToString() + "个";
          }
          if (!RefreshRequested)
            return;
          this.LoadAllJobs(this.AllJobsListBox, true, this.AllJobsRadio, new Action(OnAllJobsLoaded));
          this.LoadRenderedJobs(this.RenderedJobsListBox, true, this.RenderedJobsRadio, new Action(OnRenderedJobsLoaded));
          this.LoadRenderingJobs(this.RenderingJobsListBox, this.RenderingJobsRadio, new Action(OnRenderingJobsLoaded));
          if (toolWindow != null)
            ThreadPool.QueueUserWorkItem(toolWindow.RefreshTaskList);
          RefreshRequested = false;
        }
      }
      catch (Exception ex)
      {
      }
    }

    private void RefreshUploadView()
    {
      try
      {
        if (publicSaveClass.config_bid == string.Empty || (publicSaveClass.GarnonexTaskList == null || publicSaveClass.GarnonexTaskList.Count <= 0) && !taskListDirty)
          return;
        this.ReloadAllJobs(this.AllJobsListBox, true, this.AllJobsRadio, new Action(OnAllJobsReloaded));
      }
      catch
      {
      }
    }

    private static void ReceiveMessages(object connection)
    {
      Socket socket = connection as Socket;
      while (true)
      {
        byte[] buffer = new byte[1024];
        try
        {
          int count = socket.Receive(buffer);
          if (count == 0)
            break;
          string @string = Encoding.UTF8.GetString(buffer, 0, count);
          Console.WriteLine("chat:" + @string);
        }
        catch (Exception ex)
        {
          Console.WriteLine((socket.RemoteEndPoint as IPEndPoint).ToString() + "离开");
          break;
        }
      }
      socket.Close();
    }

    private static void SendHeartbeat(object connection)
    {
      int num = 1;
      Socket socket = connection as Socket;
      while (num == 1)
      {
        if (num == 1)
        {
          string s = "welcome to my server!";
          socket.Send(Encoding.UTF8.GetBytes(s));
          num = 2;
        }
      }
    }

    public static string GetLocalIPAddress()
    {
      try
      {
        string localAddress = string.Empty;
        string hostName = Dns.GetHostName();
        IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
        for (int index = 0; index < hostEntry.AddressList.Length; ++index)
        {
          if (hostEntry.AddressList[index].AddressFamily == AddressFamily.InterNetwork)
            localAddress = hostEntry.AddressList[index].ToString();
        }
        return localAddress;
      }
      catch (Exception ex)
      {
        return ex.Message;
      }
    }

    public void StartListener()
    {
      try
      {
        string localAddress = MainWindow2.GetLocalIPAddress();
        IPEndPoint localEP = new IPEndPoint(IPAddress.Parse(localAddress), 6036);
        this.serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        this.serverSocket.Bind(localEP);
        this.serverSocket.Listen(10);
        this.StartSocketTask(this.serverSocket);
      }
      catch (Exception ex)
      {
        this.serverSocket?.Close();
        Logger.GetInstance().Log(ex);
      }
    }

    public static string GetStatusText(string[] commandArgs)
    {
      return string.Empty;
    }

    public static string GetFixedDriveWithMostSpace()
    {
      string driveName = string.Empty;
      try
      {
        long freeGigabytes = 0L;
        long maxFreeGigabytes = 0L;
        DriveInfo[] drives = DriveInfo.GetDrives();
        for (int index = 0; index < drives.Length; ++index)
        {
          DriveInfo drive = drives[index];
          if (drive.DriveType == DriveType.Fixed)
          {
            freeGigabytes = drive.TotalFreeSpace / 1073741824L;
            if (maxFreeGigabytes <= freeGigabytes)
            {
              maxFreeGigabytes = freeGigabytes;
              driveName = drive.Name;
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.GetInstance().Log(ex);
      }
      return driveName;
    }

    public static string SubmitRenderTask(string[] commandArgs)
    {
      MainWindow2.TaskSubmitState submitState = new MainWindow2.TaskSubmitState();
      submitState.Arguments = commandArgs;
      try
      {
        if (submitState.Arguments != null && submitState.Arguments.Count<string>() > 0)
        {
          Logger.GetInstance().Log("SubmitTask_URL:" + submitState.Arguments[0].ToString());
          string outputDrive = MainWindow2.GetFixedDriveWithMostSpace();
          Logger.GetInstance().Log(outputDrive);
          if (!string.IsNullOrEmpty(outputDrive))
          {
            string path = outputDrive + StringDecoder.Decode(-2010403743) + submitState.Arguments[0].ToString() + StringDecoder.Decode(-2010403713);
            if (File.Exists(path))
            {
              string input = File.ReadAllText(path);
              JavaScriptSerializer scriptSerializer = new JavaScriptSerializer();
              task renderTask = scriptSerializer.Deserialize<task>(input);
              if (renderTask != null)
              {
                GarnonexTask garnonexTask = new GarnonexTask();
                garnonexTask.taskStatus = -2;
                garnonexTask.id = Convert.ToInt32(submitState.Arguments[0]);
                garnonexTask.taskAlias = StringDecoder.Decode(-2010403826) + submitState.Arguments[0].ToString();
                garnonexTask.submitDate = StringDecoder.Decode(-2010403818);
                garnonexTask.renderCamera = renderTask.scene_info_render.common.renderable_camera[0];
                garnonexTask.PaymentStatus = 1;
                garnonexTask.Cost = StringDecoder.Decode(-2010403814);
                string str2 = renderTask.scene_info_render.common.max;
                if (str2 != string.Empty)
                {
                  int num = str2.LastIndexOf('/');
                  string sceneFileName = str2.Substring(num + 1);
                  garnonexTask.SceneName = sceneFileName;
                }
                int sceneWidth = Convert.ToInt32(renderTask.scene_info_render.common.width);
                int sceneHeight = Convert.ToInt32(renderTask.scene_info_render.common.height);
                int sceneTiles = Convert.ToInt32(renderTask.scene_info_render.common.tiles);
                garnonexTask.width = sceneWidth;
                garnonexTask.height = sceneHeight;
                garnonexTask.tiles = sceneTiles;
                RenderingRepository.addrenderovertime(garnonexTask.id, AppState.GetCurrentUser().ID, 1);
                publicSaveClass.GarnonexTaskList.Add(garnonexTask);
                publicSaveClass.NeedUploadList.Add(submitState.Arguments[0].ToString());
                MainWindow2.UploadPending = true;
                ThreadPool.QueueUserWorkItem(new WaitCallback(submitState.Execute));
                return string.Empty;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Logger.GetInstance().Log(ex.Message);
      }
      return string.Empty;
    }

    public static string GetTaskStatus(string[] commandArgs)
    {
      try
      {
        string requestedTaskId = commandArgs[0];
        return RenderingRepository.gettask(requestedTaskId);
      }
      catch
      {
        return string.Empty;
      }
    }

    public static long ToUnixTimestamp(DateTime localTime)
    {
      return (long) (localTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
    }

    private void StartSocketTask(Socket listener)
    {
      MainWindow2.ClientSession session = new MainWindow2.ClientSession();
      session.Socket = listener;
      session.Window = this;
      try
      {
        Task.Factory.StartNew(new Action(session.Run));
      }
      catch (Exception ex)
      {
      }
    }

    private void BeginReceive(Socket peer)
    {
      byte[] incoming = new byte[1024];
      MainWindow2.ReceiveState receiveState = new MainWindow2.ReceiveState();
      receiveState.Socket = peer;
      receiveState.Window = this;
      receiveState.Buffer = incoming;
      try
      {
        receiveState.Socket.BeginReceive(receiveState.Buffer, 0, receiveState.Buffer.Length, SocketFlags.None, new AsyncCallback(receiveState.OnReceived), null);
      }
      catch (Exception ex)
      {
      }
    }

    private void SendText(Socket peer, string payload)
    {
      MainWindow2.SendState sendState = new MainWindow2.SendState();
      sendState.Socket = peer;
      if (sendState.Socket == null || payload == string.Empty)
        return;
      byte[] bytes = Encoding.UTF8.GetBytes(payload);
      try
      {
        sendState.Socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, new AsyncCallback(sendState.OnSent), null);
      }
      catch (Exception ex)
      {
        string key = sendState.Socket.RemoteEndPoint.ToString();
        this.socketsByKey.Remove(key);
        sendState.Socket.Close();
      }
    }

    private void OnStatusChanged(string statusLine)
    {
    }

    private void OnExecuteCommand(object sender, ExecutedRoutedEventArgs e)
    {
      this.SendHostStop();
    }

    private void OnCanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private void ReloadMonitor()
    {
      if (this.plugInChannel.clientSocket == null)
      {
        this.plugInChannel.Stop();
        this.plugInChannel = new SocketChannel();
        this.plugInChannel.AddMessageReceived(new SocketChannel.MessageReceivedCallback(this.NotifyHostPath));
        this.plugInChannel.AddDisconnected(new SocketChannel.DisconnectedCallback(this.ReloadMonitor));
        this.plugInChannel.StartListening();
      }
    }

    public void RequestJobsReload()
    {
      RefreshRequested = true;
    }

    public void RegisterShortcut()
    {
      // the shortcut chosen in the settings window (e.g. "Ctrl+Alt+T") is registered with Windows under the id
      // hotkeyId, so that HandleHookMessage gets its WM_HOTKEY while the window is hidden too
      string hotkey = BrineNix.ToolBox.Common.IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409058), AppState.appDataPath);
      if (this.hookHandle == IntPtr.Zero)
      {
        this.hookHandle = new WindowInteropHelper(this).EnsureHandle();
        HwndSource.FromHwnd(this.hookHandle).AddHook(new HwndSourceHook(this.HandleHookMessage));
      }
      UnregisterHotKey(this.hookHandle, this.hotkeyId);
      try
      {
        if (!string.IsNullOrEmpty(hotkey))
        {
          KeyGesture gesture = (KeyGesture) new KeyGestureConverter().ConvertFromInvariantString(hotkey);
          RegisterHotKey(this.hookHandle, this.hotkeyId, (uint) gesture.Modifiers, (uint) KeyInterop.VirtualKeyFromKey(gesture.Key));
        }
      }
      catch (Exception ex)
      {
        Logger.GetInstance().Log(ex);
      }
    }

    private void OnStartupStoryboardCompleted(object sender, EventArgs e)
    {
      this.HideStartupMask();
      this.FinishStartup();
    }

    private System.Drawing.Bitmap ComposeBitmap(System.Drawing.Bitmap[] bitmaps)
    {
      return bitmaps.Aggregate(this.CombineBitmapsVertically);
    }

    private void ApplyDataDirectory()
    {
      // after start-up and after the settings window closes: its data folder (ini DataPath, handed to the library) and shortcut
      string dataDirectory = AppState.EnsureDataDirectory();
      PathStore.SetDataDirectory(dataDirectory);
      this.pathText.Text = dataDirectory;
      this.RegisterShortcut();
    }

    public void HideStartupMask()
    {
      // the start-up storyboard has run: take the start-up mask away
      this.MaskGrid.Visibility = Visibility.Collapsed;
      this.OverlayRectangle.Visibility = Visibility.Collapsed;
    }

    private void StartImageLoader()
    {
      lock (imageLoaderLock)
      {
        if (isImageLoaderRunning)
          return;
        isImageLoaderRunning = true;
      }
      Thread thread = new Thread(new ThreadStart(this.ProcessImageQueue));
      thread.Name = "ImageLoadQueue";
      thread.IsBackground = true;
      thread.Start();
    }

    private void StopImageLoader()
    {
      isImageLoaderRunning = false;
    }

    private void ShowSignedInUser()
    {
      // the signed-in user in the user bar
      User user = AppState.GetCurrentUser();
      this.userNameText.Text = user.UserName;
      Uri avatar;
      if (Uri.TryCreate(user.HeaderUrl, UriKind.Absolute, out avatar))
        this.avatarBorder.Background = new ImageBrush(new BitmapImage(avatar));
    }

    private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
    }

    private void FinishStartup()
    {
      this.RootGrid.Visibility = Visibility.Collapsed;
      this.StartImageLoader();
      // the tools menu's entry to the community page
      MenuItem community = new MenuItem();
      community.SetResourceReference(HeaderedItemsControl.HeaderProperty, "Main_Community");
      community.Click += new RoutedEventHandler(this.ShowCommunityPage);
      this.navToolsRadio.ContextMenu.Items.Add(community);
    }

    private void ShowHomePanel(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Visible;
      this.ErrorBorder.Visibility = Visibility.Collapsed;
      this.Width = 710.0;
      this.cancelButton.Visibility = Visibility.Visible;
      this.restoreButton.Visibility = Visibility.Collapsed;
      this.ContentFrame.Content = new HomeView();
    }

    private void ShowDisplayPanel(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Visible;
      this.ErrorBorder.Visibility = Visibility.Collapsed;
      this.Width = 710.0;
      this.cancelButton.Visibility = Visibility.Collapsed;
      this.restoreButton.Visibility = Visibility.Collapsed;
      this.ContentFrame.Content = new SettingsView();
    }

    private void ShowCommunityPage(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Visible;
      this.ErrorBorder.Visibility = Visibility.Collapsed;
      this.Width = 710.0;
      this.ContentFrame.Content = new CirclePage();
    }

    private void ShowAdminPanel(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Visible;
      this.ErrorBorder.Visibility = Visibility.Collapsed;
      this.Width = 710.0;
      this.cancelButton.Visibility = Visibility.Collapsed;
      this.restoreButton.Visibility = Visibility.Collapsed;
      this.ContentFrame.Content = new AdminView(AppConfig.Is_developer);
    }

    private void ShowToolsPage(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Collapsed;
      this.ErrorBorder.Visibility = Visibility.Visible;
      this.Width = 710.0;
      this.balanceGrid.Visibility = Visibility.Collapsed;
      this.couponSummaryGrid.Visibility = Visibility.Collapsed;
      this.toolsGrid.Visibility = Visibility.Visible;
      this.SettingsPanel.Visibility = Visibility.Collapsed;
      this.OverlayGrid.Visibility = Visibility.Visible;
      this.ListPanel.Visibility = Visibility.Collapsed;
    }

    private void ShowFilePanel(object sender, RoutedEventArgs e)
    {
      this.balanceGrid.Visibility = Visibility.Collapsed;
      this.couponPanel.Visibility = Visibility.Visible;
      this.toolsGrid.Visibility = Visibility.Collapsed;
    }

    private void OnToolsIconMouseMove(object sender, MouseEventArgs e)
    {
      Image toolsIcon = this.navToolsRadio.Template.FindName("btnMin", this.navToolsRadio) as Image;
      toolsIcon.Source = new BitmapImage(new Uri("/ToolBox;component/Image/tb-051.png", UriKind.Relative));
    }

    private void OnToolsIconMouseLeave(object sender, MouseEventArgs e)
    {
      if (this.IsMenuOpen)
      {
        Image toolsIcon = this.navToolsRadio.Template.FindName("btnMin", this.navToolsRadio) as Image;
        toolsIcon.Source = new BitmapImage(new Uri("/ToolBox;component/Image/tb-051.png", UriKind.Relative));
      }
      else
      {
        Image toolsIcon = this.navToolsRadio.Template.FindName("btnMin", this.navToolsRadio) as Image;
        toolsIcon.Source = new BitmapImage(new Uri("/ToolBox;component/Image/tb-045.png", UriKind.Relative));
      }
    }

    public static TimeSpan MeasureLatency(string hostAddress, int portNumber)
    {
      try
      {
        DateTime now = DateTime.Now;
        TcpClient tcpClient = new TcpConnector(hostAddress, portNumber, 4000).Connect();
        tcpClient.Close();
        return DateTime.Now - now;
      }
      catch (Exception ex)
      {
        Logger.GetInstance().Log(ex);
        return new TimeSpan(0, 0, 6);
      }
    }

    private void ShowMainPanel(object sender, RoutedEventArgs e)
    {
      this.cancelButton.Visibility = Visibility.Collapsed;
      this.restoreButton.Visibility = Visibility.Collapsed;
      this.ListBorder.Visibility = Visibility.Collapsed;
      this.ErrorBorder.Visibility = Visibility.Visible;
      this.couponSummaryGrid.Visibility = Visibility.Collapsed;
      this.Width = 710.0;
      ThreadPool.QueueUserWorkItem(new WaitCallback(LoadInitialData));
      this.uploadViewThread = new Thread(new ThreadStart(this.RefreshUploadViewLoop));
      this.uploadViewThread.Name = "conv";
      this.uploadViewThread.IsBackground = true;
      this.uploadViewThread.Priority = ThreadPriority.BelowNormal;
      this.uploadViewThread.Start();
      this.jobListThread = new Thread(new ThreadStart(this.RefreshJobListLoop));
      this.jobListThread.Name = "refurbish";
      this.jobListThread.IsBackground = true;
      this.jobListThread.Priority = ThreadPriority.BelowNormal;
      this.jobListThread.Start();
      this.idleThread = new Thread(new ThreadStart(this.IdleLoop));
      this.idleThread.Name = "FindUpdate";
      this.idleThread.IsBackground = true;
      this.idleThread.Priority = ThreadPriority.BelowNormal;
      this.idleThread.Start();
      this.balanceGrid.Visibility = Visibility.Visible;
    }

    private void OpenExternalLink(object sender, MouseButtonEventArgs e)
    {
      Process.Start((sender as StackPanel).Tag.ToString());
    }

    private void ToggleSidePanel(object sender, MouseButtonEventArgs e)
    {
      if (e.LeftButton != MouseButtonState.Pressed)
        return;
      MainWindow2.TreeHitState treeHit = new MainWindow2.TreeHitState();
      treeHit.Element = (FrameworkElement) sender;
      ListBox listBox = (ListBox) Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(treeHit.Element.Parent)).Select(new Func<int, DependencyObject>(treeHit.GetChildAt)).First(new Func<DependencyObject, bool>(MainWindow2.IsListBoxElement));
      bool condition = listBox.Visibility != Visibility.Visible;
      listBox.Visibility = !condition ? Visibility.Collapsed : Visibility.Visible;
      Image image = (Image) Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(treeHit.Element)).Select(new Func<int, DependencyObject>(treeHit.GetOwnChildAt)).First(new Func<DependencyObject, bool>(MainWindow2.IsImageElement));
      image.RenderTransform = new RotateTransform(condition ? 0.0 : -90.0, image.ActualWidth / 2.0, image.ActualHeight / 2.0);
    }

    private void HideLibraryPage(object sender, RoutedEventArgs e)
    {
      this.libraryGrid.Visibility = Visibility.Collapsed;
    }

    private void HideLoginPanel(object sender, RoutedEventArgs e)
    {
      this.balanceGrid.Visibility = Visibility.Collapsed;
    }

    private void ShowWelcomePanel(object sender, RoutedEventArgs e)
    {
      this.ListBorder.Visibility = Visibility.Collapsed;
      this.ErrorBorder.Visibility = Visibility.Visible;
      this.Width = 710.0;
    }

    private void HideRecommendedToolsPage(object sender, RoutedEventArgs e)
    {
      this.recommendedToolsGrid.Visibility = Visibility.Collapsed;
    }

    private void HideToolHistoryPage(object sender, RoutedEventArgs e)
    {
      this.toolHistoryGrid.Visibility = Visibility.Collapsed;
    }

    private void FinishLibraryLoad()
    {
      this.libraryLoadRunning = false;
      this.Dispatcher.Invoke(new Action(ShowLibrary));
    }

    private void ShowLibraryPage(object sender, RoutedEventArgs e)
    {
      if (!this.libraryLoadRunning)
      {
        Task.Factory.StartNew(new Action(LoadLibraryData));
      }
      this.ListBorder.Visibility = Visibility.Collapsed;
      this.ErrorBorder.Visibility = Visibility.Visible;
      this.Width = 710.0;
      this.libraryGrid.Visibility = Visibility.Visible;
      this.couponSummaryGrid.Visibility = Visibility.Collapsed;
      this.cancelButton.Visibility = Visibility.Visible;
      this.restoreButton.Visibility = Visibility.Collapsed;
    }

    private void OnImageMouseDown(object sender, MouseButtonEventArgs e)
    {
      e.Handled = true;
      if (e.LeftButton != MouseButtonState.Pressed)
        return;
      this.ShowDownloadProgress((Image) sender);
      ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image) sender, new Action(OnImageQueueItemDone)));
    }

    private void ProcessImageQueue()
    {
      while (isImageLoaderRunning)
      {
        Thread.Sleep(500);
        if (!this.isImageBusy)
        {
          MainWindow2.ImageQueueState queueState = new MainWindow2.ImageQueueState();
          queueState.Window = this;
          if (ImageLoadQueue.TryDequeue(out queueState.Item))
          {
            try
            {
              this.isImageBusy = true;
              this.Dispatcher.Invoke(new Action(queueState.Process));
            }
            catch
            {
            }
          }
        }
      }
    }

    internal void ShowDownloadProgress(Image image)
    {
      ProgressBar progressBar = VisualTreeHelperEx.FindChildren<ProgressBar>(((StackPanel) image.Parent).Parent).FirstOrDefault<ProgressBar>();
      progressBar.Value = 0.0;
      StackPanel stackPanel = (StackPanel) image.FindName("stpInstallImageBar");
      progressBar.Visibility = Visibility.Visible;
      image.Visibility = Visibility.Collapsed;
      stackPanel.Visibility = Visibility.Visible;
    }

    internal void DownloadResource(Image image, Action onDone)
    {
      MainWindow2.ResourceDownloadState downloadState = new MainWindow2.ResourceDownloadState();
      downloadState.Image = image;
      downloadState.Callback = onDone;
      downloadState.Window = this;
      downloadState.ProgressBar = VisualTreeHelperEx.FindChildren<ProgressBar>(((StackPanel) downloadState.Image.Parent).Parent).FirstOrDefault<ProgressBar>();
      downloadState.BarPanel = (StackPanel) downloadState.Image.FindName("stpInstallImageBar");
      downloadState.ProgressBar.Visibility = Visibility.Visible;
      downloadState.Image.Visibility = Visibility.Collapsed;
      downloadState.BarPanel.Visibility = Visibility.Visible;
      downloadState.Resource = (LibResouceAwaysResult) downloadState.Image.Tag;
      if (Directory.Exists(Path.Combine(PathStore.GetDataDirectory(), downloadState.Resource.MaterialId.ToString())))
      {
        Task.Factory.StartNew(new Action(downloadState.RunExisting));
      }
      else
        Task.Factory.StartNew(new Action(downloadState.RunDownload));
    }
  }
}
