namespace App.Views
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Hardcodet.Wpf.TaskbarNotification;
    using ICSharpCode.SharpZipLib.Zip;
    using Lierda.WPFHelper;
    using Newtonsoft.Json;
    using BrineNix.ToolBox.Model;
    using BrineNix.ToolBox.Model.Data;
    using BrineNix.ToolBox.Model.Entity;
    using BrineNix.ToolBox.Model.Repository;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using MouseEventArgs = System.Windows.Input.MouseEventArgs;

    public sealed partial class MainWindow2 : System.Windows.Window, INotifyPropertyChanged
    {
        private Socket serverSocket = null;
        private Thread uploadViewThread;
        private Thread jobListThread;
        private Thread idleThread;
        private Thread keepAliveThread;
        private int hotkeyId;
        private DispatcherTimer hoverTimer = new DispatcherTimer();
        private DispatcherTimer advertTimer = new DispatcherTimer();
        private DispatcherTimer delayedInitTimer = new DispatcherTimer();
        private string launcherDirectory = Environment.CurrentDirectory + StringDecoder.Decode(-2010412742);
        private double offsetX = 0.0;
        private double offsetY = 0.0;
        private System.Windows.Point dragStartPoint;
        private Dictionary<string, Socket> socketsByKey = new Dictionary<string, Socket>();
        private bool tickerWasRunning = false;
        private bool isShuttingDown = false;
        private bool isReconnecting = false;
        private SlidePosition slideStart;
        private SlidePosition slideEnd;
        private string pendingToolId = string.Empty;
        private List<string> pendingIds = new List<string>();
        private MainWindow3 settingsWindow = null;
        private CountdownWindow noticeWindow = null;
        private AdminView adminView = null;
        private WindowAnchor windowAnchor = default(WindowAnchor);
        private DispatcherTimer carouselTimer;
        private DispatcherTimer noticeTickerTimer;
        private DispatcherTimer taskRefreshTimer;
        private DispatcherTimer toolSearchTimer;
        private DispatcherTimer jobSearchTimer;
        private ConcurrentDictionary<Guid, ToolKits> toolKitsById = new ConcurrentDictionary<Guid, ToolKits>();
        private ConcurrentDictionary<string, string> settingValues = new ConcurrentDictionary<string, string>();
        private ConcurrentDictionary<string, List<string>> pathsByTool = new ConcurrentDictionary<string, List<string>>();
        private BackgroundWorker startupWorker;
        private ToolKits toolKitsData;
        private DispatcherTimer syncTimer = new DispatcherTimer();
        private bool autoStartEnabled = false;
        private System.Windows.Forms.MenuItem trayOpenItem = new System.Windows.Forms.MenuItem();
        private System.Windows.Forms.MenuItem trayExitItem = new System.Windows.Forms.MenuItem();
        private System.Windows.Forms.MenuItem trayRefreshItem = new System.Windows.Forms.MenuItem();
        private List<Tool> tools = new List<Tool>();
        private List<Notice> notices = new List<Notice>();
        private object listLock = new object();
        public int selectedTabIndex = 0;
        public bool isExpanded = false;
        private HostMessenger.Win32Point activeSession = default(HostMessenger.Win32Point);
        private bool isDocked = false;
        private PropertyChangedEventHandler propertyChangedHandler;
        private bool isLoaded = false;
        private List<Tool> installedTools = new List<Tool>();
        private List<Tool> favoriteTools = new List<Tool>();
        private Dictionary<string, FileResult> fileResultsByPath = new Dictionary<string, FileResult>();
        private bool isUploading = false;
        private FileDetails selectedFile = null;
        private DispatcherTimer pollTimer = new DispatcherTimer();
        private DispatcherTimer retryTimer = new DispatcherTimer();
        private bool isFirstRun = true;
        private bool isBusy = false;
        public int retryCount = 0;
        private bool isLoadingTools = false;
        private ListBoxItem ActiveItem = null;
        private Tool currentTool = new Tool();
        private ToolCodeResult lastCodeResult = null;
        private bool isCodeRequested = false;
        private int currentPage = 0;
        private SocketChannel plugInChannel = new SocketChannel();
        private bool isCheckingUpdate = false;
        private CursorHelper.NativePoint cursorPosition = default(CursorHelper.NativePoint);
        [DllImport("user32.dll", EntryPoint = "GetCursorPos", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out CursorHelper.NativePoint p);
        private IntPtr hookHandle;
        private IntPtr hookHandleTwo;

        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hwnd, bool fAltTab);
        [DllImport("user32.dll", EntryPoint = "RegisterHotKey")]
        public static extern bool RegisterHotKey(IntPtr hwnd, int id, uint modifiers, uint key);
        [DllImport("user32.dll", EntryPoint = "UnregisterHotKey")]
        public static extern bool UnregisterHotKey(IntPtr hwnd, int id);
        public bool IsMenuOpen = false;
        private TextBlock TipLabel;
        private object HoverSource = null;
        private bool IsHoverPending = false;
        private bool IsPointerOverList = false;
        private int HoverDelay = 140;
        private FadeAnimator animator = new FadeAnimator();
        private double ListScrollOffset = 0.0;
        private double PanelScrollOffset = 0.0;
        private double GridScrollOffset = 0.0;
        private bool IsPointerInside = false;
        private int hoverIndex = 0;
        private bool isDragging = false;
        public Button defaultButton = new Button();
        private int zoomLevel = 1;
        private int retryDelaySeconds = 1;
        private int maxDownloads = 1;
        private int bannerIndex = 1;
        private BalloonPopup trayHost;
        internal MainWindow2 sideWindow;
        internal Grid navGrid;
        internal Grid contentGrid;
        internal Button minimizeButton;
        internal RadioButton navHomeRadio;
        internal Button closeButton;
        internal RadioButton navToolsRadio;
        internal MenuItem trayShowMenuItem;
        internal Border loginBorder;
        internal RadioButton navNoticeRadio;
        internal Grid loginGrid;
        internal Border avatarBorder;
        internal TextBlock userNameText;
        internal Grid SettingsPanel;
        internal ListBox toolsListBox;
        internal Grid ListPanel;
        internal PathImage bannerCarousel;
        internal Grid OverlayGrid;
        internal System.Windows.Shapes.Ellipse statusDot;
        internal Button refreshButton;
        internal RadioButton couponsRadio;
        internal RadioButton modelsRadio;
        internal RadioButton materialsRadio;
        internal RadioButton texturesRadio;
        internal RadioButton lightsRadio;
        internal RadioButton pluginsRadio;
        internal RadioButton scriptsRadio;
        internal RadioButton tutorialsRadio;
        internal RadioButton othersRadio;
        internal Canvas effectCanvas;
        internal TextBlock trayTipText;
        internal Image bannerImage;
        internal TextBlock bannerLevelText;
        internal Button prevButton;
        internal Button nextButton;
        internal Button pauseButton;
        internal Button restoreButton;
        internal Button cancelButton;
        internal Button openFolderButton;
        internal Image toolIconImage;
        internal TextBlock levelText;
        internal TextBlock accountCostText;
        internal TextBlock renderCostText;
        internal Image noticeImage;
        internal Image toolPreviewImage;
        internal TextBlock noticeTitleText;
        internal Border ListBorder;
        internal System.Windows.Controls.Frame ContentFrame;
        internal Border ErrorBorder;
        internal Grid downloadGrid;
        internal ListBox DeveloperToolsList;
        internal Grid libraryGrid;
        internal ScrollViewer ListScrollViewer;
        internal StackPanel optionsPanel;
        internal StackPanel pathHeaderPanel;
        internal StackPanel pathPanel;
        internal TextBlock pathText;
        internal ListBox ResourceListBox;
        internal StackPanel ResourceMorePanel;
        internal StackPanel ResourceLoadingPanel;
        internal StackPanel ResourceNoMorePanel;
        internal StackPanel trayPanel;
        internal StackPanel aboutPanel;
        internal TextBlock FavouritesCountText;
        internal ListBox FavouritesListBox;
        internal StackPanel FavouritesMorePanel;
        internal StackPanel FavouritesLoadingPanel;
        internal StackPanel FavouritesNoMorePanel;
        internal StackPanel failedPanel;
        internal StackPanel emptyPanel;
        internal TextBlock DownloadedCountText;
        internal ListBox DownloadedListBox;
        internal ListBox categoryList;
        internal Grid balanceGrid;
        internal ScrollViewer PanelScrollViewer;
        internal ListBox couponListBox;
        internal TextBlock loadErrorText;
        internal StackPanel couponPanel;
        internal RadioButton AllJobsRadio;
        internal RadioButton RenderingJobsRadio;
        internal RadioButton RenderedJobsRadio;
        internal ListBox AllJobsListBox;
        internal StackPanel taskPanel;
        internal ListBox RenderingJobsListBox;
        internal System.Windows.Controls.Label titleLabel;
        internal System.Windows.Controls.Label subtitleLabel;
        internal System.Windows.Controls.Label rollCostLabel;
        internal Button loginButton;
        internal Button registerButton;
        internal Button logoutButton;
        internal Button walletButton;
        internal StackPanel loginPanel;
        internal ListBox RenderedJobsListBox;
        internal System.Windows.Controls.Label noticeHeaderLabel;
        internal System.Windows.Controls.Label noticeBodyLabel;
        internal System.Windows.Controls.Label noticeDateLabel;
        internal Button moreNoticeButton;
        internal Button markReadButton;
        internal Button clearNoticeButton;
        internal Button closeNoticeButton;
        internal Grid toolsGrid;
        internal ScrollViewer GridScrollViewer;
        internal RadioButton navAccountRadio;
        internal RadioButton navBalanceRadio;
        internal Grid accountGrid;
        internal WatermarkTextBox toolSearchBox;
        internal ListBox KitToolsList;
        internal ListBox walletListBox;
        internal StackPanel walletPanel;
        internal WatermarkTextBox jobSearchBox;
        internal StackPanel bonusPanel;
        internal TextBlock FoundJobsCountText;
        internal ListBox FoundJobsListBox;
        internal StackPanel FoundJobsMorePanel;
        internal StackPanel FoundJobsLoadingPanel;
        internal Grid recommendedToolsGrid;
        internal ScrollViewer rechargeScroller;
        internal ListBox RecommendedToolsList;
        internal Grid toolHistoryGrid;
        internal ScrollViewer detailScroller;
        internal ListBox ToolHistoryList;
        internal Grid couponSummaryGrid;
        internal ItemTemplate summaryView;
        internal TextBlock summaryTitleText;
        internal Run summaryTitleRun;
        internal TextBlock summaryValueText;
        internal Run summaryValueRun;
        internal TextBlock summaryNoteText;
        internal TextBlock summaryDateText;
        internal TextBlock summaryTotalText;
        internal Run summaryTotalRun;
        internal TextBlock summaryFooterText;
        internal ItemsControl summaryItems;
        internal ItemTemplate headerView;
        internal ItemTemplate footerView;
        internal Grid headerGrid;
        internal Grid RootGrid;
        internal System.Windows.Shapes.Rectangle OverlayRectangle;
        internal SidePanel SidePanelHost;
        internal ConnectionModePanel connectionModePanel;
        internal AccountInfoView accountInfoView;
        internal Grid updateGrid;
        internal Grid MaskGrid;
        internal Button exitButton;
        internal TaskbarIcon trayIcon;
        internal Grid hintGrid;
        internal Grid jobMenuGrid;
        internal RadioButton jobRestartRadio;
        internal RadioButton jobRestartFailedRadio;
        internal RadioButton jobDownloadRadio;
        internal RadioButton jobDeleteRadio;
        internal RadioButton jobDetailRadio;
        private bool contentLoaded;
        private double currentTop;
        private RelayCommand closeCommand;
        public MainWindow2()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.OnWindowLoaded);
            this.AttachCodeHandlers();
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 20 });
            Messenger.Default.Register<string>(this, MessageKeys.returnToolList, new Action<string>(ReturnToLists));
            Messenger.Default.Register<string>(this, MessageKeys.closeLoading2, new Action<string>(HideOverlay));
            this.RootGrid.Visibility = Visibility.Visible;
            this.MaskGrid.Visibility = Visibility.Visible;
            this.OverlayRectangle.Visibility = Visibility.Visible;
            this.StartListener();
            this.startupWorker = new BackgroundWorker();
            this.startupWorker.DoWork += new DoWorkEventHandler(this.RunStartupWork);
            this.startupWorker.RunWorkerAsync();
            double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
            double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
            base.WindowStartupLocation = WindowStartupLocation.Manual;
            if (primaryScreenWidth > 745.0)
            {
                this.sideWindow.Left = primaryScreenWidth - 745.0;
            }
            else
            {
                this.sideWindow.Left = 0.0;
            }
            if (primaryScreenHeight > 350.0)
            {
                this.sideWindow.Top = primaryScreenHeight - 350.0;
            }
            else
            {
                this.sideWindow.Top = 0.0;
            }
            Storyboard Storyboard = (Storyboard)base.FindResource(StringDecoder.Decode(-2010404635));
            Storyboard.Completed += new EventHandler(this.OnStartupStoryboardCompleted);
            Storyboard.Begin();
            try
            {
                if (this.plugInChannel.clientSocket == null)
                {
                    this.plugInChannel.Stop();
                    this.plugInChannel = new SocketChannel();
                    this.plugInChannel.AddMessageReceived(new SocketChannel.MessageReceivedCallback(NotifyHostPath));
                    this.plugInChannel.AddDisconnected(new SocketChannel.DisconnectedCallback(ReloadMonitor));
                    this.plugInChannel.StartListening();
                }
            }
            catch (System.Exception e)
            {
                Logger.GetInstance().Log(e);
                if (this.plugInChannel != null)
                {
                    this.plugInChannel.Stop();
                }
            }
            {
                this.keepAliveThread = new Thread(new ThreadStart(this.KeepAliveLoop));
                this.keepAliveThread.Name = StringDecoder.Decode(-2010404727);
                this.keepAliveThread.IsBackground = true;
                this.keepAliveThread.Priority = ThreadPriority.BelowNormal;
                this.keepAliveThread.Start();
            }
        }

        internal static ConcurrentDictionary<string, Process> runningProcesses = new ConcurrentDictionary<string, Process>();
        private static bool updateFailed = false;
        private static object uploadLock = new object();
        internal static Dictionary<string, Func<string[], string>> hostCommandFormats = new Dictionary<string, Func<string[], string>> { { StringDecoder.Decode(-2010404700), new Func<string[], string>(GetStatusText) }, { StringDecoder.Decode(-2010404695), new Func<string[], string>(GetTaskStatus) }, { StringDecoder.Decode(-2010404675), new Func<string[], string>(SubmitRenderTask) } };
        public static string statusText = string.Empty;
        public static string statusDetail = string.Empty;
        public static bool statusFlag = false;
        public static bool UploadPending = true;
        private static bool isLibraryLoading = false;
        internal static bool isLibraryLoaded = false;
        internal static List<LibResouceAwaysResult> libraryResources = new List<LibResouceAwaysResult>();
        internal static object libraryLock = new object();
        internal static ConcurrentQueue<System.Tuple<Image, Action>> ImageLoadQueue = new ConcurrentQueue<System.Tuple<Image, Action>>();
        private static volatile bool isImageLoaderRunning = false;
        private static object imageLoaderLock = new object();
        public static bool RefreshRequested = false;
        private static int pageSize = 12;
        private static object toolsLock = new object();
        private static bool isExiting = false;
        private static object socketLock = new object();
        private static object lastResult = null;
        public static bool taskListDirty = false;
        public ToolKits ToolKits
        {
            get
            {
                return this.toolKitsData;
            }
            set
            {
                this.toolKitsData = value;
            }
        }
        private List<Tool> GetKitTools()
        {
            List<Tool> result;
            if (ToolKits != null && ToolKits.Tools != null)
            {
                result = ((ToolKits.Tools != null) ? ToolKits.Tools : new List<Tool>());
            }
            else
            {
                result = new List<Tool>();
            }
            return result;
        }
        private ObservableCollection<Tool> GetDevelopers()
        {
            return (ToolKits.Developers != null) ? new ObservableCollection<Tool>(ToolKits.Developers) : new ObservableCollection<Tool>();
        }
        private ObservableCollection<Tool> GetRecommends()
        {
            return (ToolKits.Recommends != null) ? new ObservableCollection<Tool>(ToolKits.Recommends) : new ObservableCollection<Tool>();
        }
        private void SetCachedTools(List<Tool> lastLocalTool)
        {
            this.tools = lastLocalTool;
        }
        private List<Tool> GetCachedTools()
        {
            return this.tools;
        }
        private List<Notice> GetNotices()
        {
            return this.notices;
        }
        private void RunStartupWork(object sender, DoWorkEventArgs e)
        {
            this.ConnectToServer();
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var propertyChanged = this.propertyChangedHandler;
                PropertyChangedEventHandler propertyChangedEventHandler;
                do
                {
                    propertyChangedEventHandler = propertyChanged;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler, value);
                    propertyChanged = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, propertyChangedEventHandler);
                } while (!ReferenceEquals(propertyChanged, propertyChangedEventHandler));
            }
            remove
            {
                var propertyChanged = this.propertyChangedHandler;
                PropertyChangedEventHandler propertyChangedEventHandler;
                do
                {
                    propertyChangedEventHandler = propertyChanged;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler, value);
                    propertyChanged = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChangedHandler, value2, propertyChangedEventHandler);
                } while (!ReferenceEquals(propertyChanged, propertyChangedEventHandler));
            }
        }
        public void RaisePropertyChanged(string propertyName)
        {
            if (this.propertyChangedHandler != null)
            {
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void KeepAliveLoop()
        {
            while (true)
            {
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(this.FetchBidConfig));
                    Thread.Sleep(1000);
                    this.keepAliveThread.Abort();
                }
            }
        }
        private void ConnectToServer()
        {
            try
            {
                EventStreamClient eventStream = new EventStreamClient(AppState.GetCurrentUser().LoneConnAddr);
                eventStream.SetOpenHandler(new EventStreamClient.ConnectionHandler(LogStartup));
                eventStream.SetMessageHandler(new EventStreamClient.MessageHandler(RecordUpdateFailure));
                eventStream.SetNamedMessageHandler(new EventStreamClient.NamedMessageHandler(RunUpdateStep));
                eventStream.SetCloseHandler(new EventStreamClient.ConnectionHandler(ScheduleShutdown));
                eventStream.Start();
            }
            catch (System.Exception ex)
            {
                Logger.GetInstance().Log(ex.Message);
            }
        }
        private void FetchBidConfig()
        {
            try
            {
                string message;
                GarnonexResponse<TransferBid> bid = RenderingRepository.getBID(9, out message);
                Logger.GetInstance().Log(StringDecoder.Decode(-2010404474) + message);
                if (bid != null && bid.Data != null)
                {
                    Logger.GetInstance().Log(bid.Data.config_bid + StringDecoder.Decode(-2010405206) + bid.Data.output_bid + StringDecoder.Decode(-2010405206) + bid.Data.input_bid);
                    publicSaveClass.config_bid = bid.Data.config_bid;
                    publicSaveClass.output_bid = bid.Data.output_bid;
                    publicSaveClass.input_bid = bid.Data.input_bid;
                    loadErrorText.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    loadErrorText.Text = StringDecoder.Decode(-2010404453);
                    loadErrorText.Visibility = System.Windows.Visibility.Visible;
                    Logger.GetInstance().Log(StringDecoder.Decode(-2010403326));
                }
            }
            catch (System.Exception e)
            {
                loadErrorText.Text = StringDecoder.Decode(-2010404453);
                loadErrorText.Visibility = System.Windows.Visibility.Visible;
                Logger.GetInstance().Log(e);
            }
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.WatchPendingUploads));
        }
        private void RefreshUploadViewLoop()
        {
            while (true)
            {
                {
                    Application.Current.Dispatcher.Invoke(new Action(this.RefreshUploadView));
                    Thread.Sleep(40000);
                }
            }
        }
        private void RefreshJobListLoop()
        {
            while (true)
            {
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(this.RefreshRenderTasks));
                    Thread.Sleep(1000);
                }
            }
        }
        private void IdleLoop()
        {
            while (true)
            {
                {
                    Thread.Sleep(3000);
                }
            }
        }
        private void CheckPendingUploads()
        {
            try
            {
                if (UploadPending)
                {
                    UploadPending = false;
                    if (publicSaveClass.NeedUploadList != null && publicSaveClass.NeedUploadList.Count() > 0)
                    {
                        lock (uploadLock)
                        {
                            Task.Factory.StartNew(new Action(StartWaitingUploads));
                        }
                    }
                }
                if (publicSaveClass.RefreshBalance)
                {
                    publicSaveClass.RefreshBalance = false;
                    this.LoadUserLevel();
                }
            }
            catch (System.Exception e)
            {
                Logger.GetInstance().Log(e);
            }
        }
        private static void ShowMessageOnUi(string message)
        {
            ToastPresenter presenter = new ToastPresenter();
            presenter.TaskId = message;
            Application.Current.Dispatcher.Invoke(new Action(presenter.ShowQueued));
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            this.OnCloseRequested(this, null);
            if (this.Visibility == Visibility.Hidden) this.ShowTrayBalloon();
        }
    }
}
