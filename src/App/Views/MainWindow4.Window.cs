using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// MainWindow4, the second main window (opened from MainWindow2's tools menu): its constructor, its start-up, and the
    /// members that its other files use. What it shares with MainWindow2 (the job and upload state,
    /// the download queue, links, the sign-in token) it reaches through the MainWindow2 that opens it.
    /// </summary>
    public sealed partial class MainWindow4
    {
        private readonly MainWindow2 mainWindow;

        /// <summary>All the user's jobs, shown _pageindex at a time in allTaskList.</summary>
        private GarnonexResponse<List<GarnonexTask>> RTaskDTO;
        private int _pageindex = 20;
        private bool isalltaskflag = true;
        private string PlayIcngAnimationId;
        private readonly object downloadLock = new object();
        /// <summary>The job whose results download; its download time is recorded (updaterenderovertime).</summary>
        private int timeoutTaskId;
        private int lastUploadCount;
        private bool uploadBadgeFlag;

        private ToolKits toolKits;
        private readonly Dictionary<Guid, ToolKits> toolKitCache = new Dictionary<Guid, ToolKits>();
        private List<Notice> notices = new List<Notice>();
        /// <summary>The tool search waits until typing pauses (TimerHandler).</summary>
        private DispatcherTimer searchTimer;
        /// <summary>The last tool search's result.</summary>
        private object toolSearchResult;
        /// <summary>The tools are loading.</summary>
        private bool isToolLoading;
        /// <summary>An advert is shown.</summary>
        private bool isAdvertShown;

        private WorksViewResult worksView;
        /// <summary>The category whose materials the library shows first (CategoryList).</summary>
        private Guid selectedCategoryId;

        private static Func<KeyValuePair<string, double>, double> timeSelector;
        private static bool isTokenLoading;
        private static bool isImageLoading;

        public MainWindow4(MainWindow2 mainWindow)
        {
            this.mainWindow = mainWindow;
            InitializeComponent();
            ListControl.SetOwner(this);
        }

        #region window
        /// <summary>
        /// The start-up once the window is up (MainWindow2's OnWindowLoaded): the tools, the advert, the library, the job
        /// lists, the works, the balance and the sign-in token load.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadToolsAsync(null);
            LoadAdvertAsync();
            Task.Factory.StartNew(new Action(LoadLibrary));
            ThreadPool.QueueUserWorkItem(RefreshTaskList);
            Listview();
            RefreshBalanceAndCoupons();
            ClientTokenLoader token = new ClientTokenLoader { Owner = this, Builder = AsyncVoidMethodBuilder.Create(), State = -1 };
            token.Builder.Start(ref token);
        }

        private void OnTitleBarMouseDown(object sender, MouseButtonEventArgs e) => DragMove();

        private void OnSystemSetClick(object sender, RoutedEventArgs e)
        {
            ButtonSystemSet.ContextMenu.PlacementTarget = ButtonSystemSet;
            ButtonSystemSet.ContextMenu.IsOpen = true;
        }

        private void OnMinimizeClick(object sender, RoutedEventArgs e) => WindowState = WindowState.Minimized;

        private void OnCloseClick(object sender, RoutedEventArgs e) => Close();

        private void Window_Closed(object sender, EventArgs e) => mainWindow.toolWindow = null;

        /// <summary>The SDK folder of the developer tools (ToolBoxConfig.ini [PATH] dev).</summary>
        private void SettingsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new SettingsWindow { Owner = this }.ShowDialog();
        }
        #endregion

        #region render jobs
        /// <summary>The job lists load again (the refresh button, and MainWindow2's reload after a job changed).</summary>
        internal void RefreshTaskList(object state)
        {
            GarnonexResponse<GarnonexResponsePage<GarnonexTask>> all = RenderingRepository.getTaskList1(1, 100, string.Empty, AppState.GetCurrentUser().ID, PathStore.GetPlaceholder());
            Dispatcher.Invoke(new Action(delegate
            {
                if (all != null && all.Data != null)
                {
                    RTaskDTO = new GarnonexResponse<List<GarnonexTask>> { Code = all.Code, Message = all.Message, Data = all.Data.Items };
                    allTaskList.ItemsSource = RTaskDTO.Data.Take(_pageindex);
                }
                StartTaskListLoad(primaryTaskList, null, null, true, null, null);
                secondaryTaskList.Tag = null;
                StartResourceListLoad(secondaryTaskList, worksMorePanel, null, true, secondaryCountText, null);
            }));
        }

        /// <summary>The refresh button's job list fades in again.</summary>
        private void SimpleAnimation()
        {
            simpleChart.BeginAnimation(OpacityProperty, new DoubleAnimation(0.3, 1.0, TimeSpan.FromSeconds(0.5)));
        }

        /// <summary>All jobs: at the end of the list the next 20 show.</summary>
        private void OnTaskListScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange > 0 && simpleChart.VerticalOffset >= simpleChart.ScrollableHeight && RTaskDTO != null && RTaskDTO.Data != null && _pageindex < RTaskDTO.Data.Count)
            {
                _pageindex += 20;
                allTaskList.ItemsSource = RTaskDTO.Data.Take(_pageindex);
            }
        }

        /// <summary>The jobs of status 0: the "more" panel loads the next page.</summary>
        private void OnWorksPanelPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ScrollPanelSetup setup = new ScrollPanelSetup { Panel = (StackPanel)sender, Owner = this };
            setup.Panel.PreviewMouseDown -= OnWorksPanelPreviewMouseDown;
            setup.Panel.Visibility = Visibility.Collapsed;
            worksLoadingPanel.Visibility = Visibility.Visible;
            StartResourceListLoad(secondaryTaskList, setup.Panel, null, false, secondaryCountText, new Action(setup.Initialize));
        }
        #endregion

        #region account and sign-in token
        /// <summary>The sign-in token's request runs: shown on the window's taskbar button.</summary>
        private void SetLoadingProgress(int percent)
        {
            TaskbarItemInfo = new TaskbarItemInfo { ProgressState = TaskbarItemProgressState.Normal, ProgressValue = percent / 100d };
        }

        private void SetTokenState(bool loading)
        {
            isTokenLoading = loading;
            TaskbarItemInfo = null;
        }

        private void HandleClientToken(ClientTokenResult token)
        {
            mainWindow.ApplyClientToken(token);
            SetTokenState(false);
        }
        #endregion

        #region resource library
        /// <summary>The favourites: the "more" panel loads the next page.</summary>
        private void OnLibraryPanelPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            PreviewHandler handler = new PreviewHandler { Panel = (StackPanel)sender, Owner = this };
            handler.Panel.PreviewMouseDown -= OnLibraryPanelPreviewMouseDown;
            handler.Panel.Visibility = Visibility.Collapsed;
            libraryLoadingPanel.Visibility = Visibility.Visible;
            StartCountedLoad(ResourceList, LoadMorePanel, NoMorePanel, ResultCountText, new Action(handler.Initialize));
        }

        /// <summary>The selected category's materials: the "more" panel loads the next page.</summary>
        private void OnCategoryPanelPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            StackPanelBinder binder = new StackPanelBinder { TargetPanel = (StackPanel)sender, Owner = this };
            binder.TargetPanel.PreviewMouseDown -= OnCategoryPanelPreviewMouseDown;
            binder.TargetPanel.Visibility = Visibility.Collapsed;
            EndOfListHint.Visibility = Visibility.Visible;
            StartCategoryItemsLoad(CategoryList, CategoryContentPanel, CategoryStatusPanel, selectedCategoryId, new Action(binder.InitializeOnUi));
        }

        /// <summary>A material came into the data folder (downloaded: its tiles show the mark, its category counts one more) or left it (one less).</summary>
        private void SetDownloaded(LibResouceAwaysResult material, bool downloaded)
        {
            material.ExistFile = downloaded;
            DecrementDownloadCount(material);
        }

        /// <summary>
        /// The library's first view (LibraryLoader): the categories, the recommended materials and the first page of the
        /// favourites; then the materials of the first category.
        /// </summary>
        private void LoadLibrary()
        {
            Guid userId = AppState.GetCurrentUser().ID;
            LibraryLoader loader = new LibraryLoader { Owner = this };
            loader.Categories = LibResouce.GetCategories(userId, PathStore.GetDataDirectory());
            loader.SelectedResources = LibResouce.GetRecommend(1, 16, PathStore.GetDataDirectory(), userId).Data ?? new List<LibResouceAwaysResult>();
            loader.MaterialPage = LibResouce.GetShouchang(userId, 1, 8, PathStore.GetDataDirectory());
            LibCategoryResult first = loader.Categories.SelectMany(c => c.SubCategories ?? new List<LibCategoryResult>()).FirstOrDefault();
            selectedCategoryId = first == null ? Guid.Empty : first.CategoryId;
            Dispatcher.Invoke(new Action(loader.LoadLibrary));
        }
        #endregion

        #region tools
        private void PrepareToolPanel()
        {
            toolList.ItemsSource = null;
            toolStatusText.SetResourceReference(TextBlock.TextProperty, "Main_Loading");
        }

        /// <summary>The tool kit's tools, and its notices over the job lists.</summary>
        private void ShowToolKits()
        {
            toolList.ItemsSource = toolKits.Tools;
            ShowNotices();
        }

        private void ShowNotices()
        {
            noticeList.ItemsSource = notices;
            NoticeGrid.Visibility = notices != null && notices.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ShowToolLoadFailure()
        {
            toolStatusText.SetResourceReference(TextBlock.TextProperty, "Main_LoadFailed");
        }

        private void RefreshToolPanel()
        {
            if (toolKits.status && toolList.Items.Count > 0)
            {
                toolStatusText.Text = string.Empty;
            }
            else if (toolKits.status)
            {
                toolStatusText.SetResourceReference(TextBlock.TextProperty, "Main_NoTool");
            }
        }

        /// <summary>The user's tool kit as last loaded (its history).</summary>
        private ToolKits GetToolHistory()
        {
            ToolKits kits;
            return toolKitCache.TryGetValue(AppState.GetCurrentUser().ID, out kits) ? kits : toolKits;
        }

        private void ShowHistories(List<Tool> histories) => historyList.ItemsSource = histories;

        /// <summary>Typing in the tool search box: the search runs once typing pauses.</summary>
        private void OnToolSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            if (searchTimer != null)
            {
                searchTimer.Stop();
            }
            searchTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            searchTimer.Tick += new TimerHandler { SearchText = toolSearchBox.Text, Owner = this }.OnTick;
            searchTimer.Start();
        }

        /// <summary>Searches the tools for text (no text: no results).</summary>
        private void SearchTools(string text)
        {
            ToolSearcher searcher = new ToolSearcher { owner = this, searchText = text };
            if (string.IsNullOrWhiteSpace(text))
            {
                toolSearchResult = null;
                toolSearchList.ItemsSource = null;
                return;
            }
            searcher.Search(toolSearchBox);
        }

        /// <summary>LoadToolsStateMachine's tool load: the tools' icons are fetched.</summary>
        private Task DownloadToolIconsAsync() => Task.Run(new Action(mainWindow.DownloadToolIcons));

        /// <summary>... and the history is kept for the next start.</summary>
        private void CacheToolKits() => toolKitCache[AppState.GetCurrentUser().ID] = toolKits;

        private void ClearToolSearch() => toolSearchList.ItemsSource = null;

        private void EndToolLoad() => isToolLoading = false;
        #endregion

        #region speed test of the three lines
        private void OnSpeedTestClick(object sender, RoutedEventArgs e)
        {
            SpeedTestMenuItem.IsEnabled = false;
            publicSaveClass.DUrl = ConfigLoader.settings["DUrl"];
            publicSaveClass.YUrl = ConfigLoader.settings["YUrl"];
            publicSaveClass.LUrl = ConfigLoader.settings["LUrl"];
            Task.Run(delegate
            {
                SpeedTestStateMachine test = new SpeedTestStateMachine { owner = this, builder = AsyncVoidMethodBuilder.Create(), state = -1 };
                test.builder.Start(ref test);
            });
        }

        /// <summary>The lines are ordered by their time.</summary>
        private static double GetLineTime(KeyValuePair<string, double> timing) => timing.Value;

        /// <summary>The test is over: it can run again.</summary>
        private void EnableSpeedTest() => SpeedTestMenuItem.IsEnabled = true;
        #endregion

        #region works
        private void ShowWorksView() => worksList.ItemsSource = worksView.Data;

        /// <summary>The works load (again).</summary>
        private void Listview()
        {
            WorksViewLoader loader = new WorksViewLoader { Owner = this, Builder = AsyncVoidMethodBuilder.Create(), State = -1 };
            loader.Builder.Start(ref loader);
        }

        /// <summary>The works whose title holds the text of the box named boxName.</summary>
        private async void Searchview(string boxName, bool isNextPage)
        {
            string keyword = ((TextBox)FindName(boxName)).Text;
            worksView = await ToolRepository.GetWorksView(StringDecoder.Decode(-2010399321), AppState.GetCurrentUser().ID.ToString(), keyword);
            if (worksView.State)
            {
                ShowWorksView();
            }
        }
        #endregion
    }
}
