using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using Microsoft.Win32;

namespace App.Views
{
    /// <summary>
    /// MainWindow2: the closures and members that the resource library lists, the job lists and their menus
    /// (MainWindow2.Library.cs, MainWindow2.xaml.cs, MainWindow2.JobMenu.cs) use.
    /// Lists keep their paging in ListBox.Tag (pages shown so far) and their items in an ObservableCollection.
    /// </summary>
    public sealed partial class MainWindow2
    {
        /// <summary>Job statuses of the "rendering" list (submitting, rendering) and of the "rendered" list (stopped, settling, done).</summary>
        internal const string RenderingStatuses = "0,5,8";
        internal const string RenderedStatuses = "10,20,23,25";

        internal static Func<DependencyObject, bool> ImageFinder;
        private static WaitCallback poolCallback;
        private static Func<UserCoupon, string> couponCodeSelector;

        internal static bool IsImageChild(DependencyObject d) => d is Image;

        /// <summary>Orders the coupons by expiry.</summary>
        private static string CouponExpiry(UserCoupon c) => c.ExpiredTimeString;

        private ListBoxItem GetResourceListItem(int index) => (ListBoxItem)ResourceListBox.ItemContainerGenerator.ContainerFromIndex(index);

        private ListBoxItem GetFavouritesListItem(int index) => (ListBoxItem)FavouritesListBox.ItemContainerGenerator.ContainerFromIndex(index);

        /// <summary>Sends a line to the 3ds Max plug-in connected on port 9501; false when none is connected or it is gone.</summary>
        private bool SendToPlugIn(string message)
        {
            try
            {
                return plugInChannel.SendToClient(message + "\n");
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
                return false;
            }
        }

        /// <summary>Loads all the user's favourites into the cache that the downloaded list pages through.</summary>
        private static void LoadFavouritesCache(object state)
        {
            Guid userId = AppState.GetCurrentUser().ID;
            int count = LibResouce.GetShouchang(userId, 1, 1, PathStore.GetDataDirectory()).TotalCount;
            PageResult<List<LibResouceAwaysResult>> all = LibResouce.GetShouchang(userId, 1, Math.Max(count, 1), PathStore.GetDataDirectory());
            lock (libraryLock)
            {
                isLibraryLoaded = all.TotalCount >= 0;
                libraryResources = all.Data;
            }
        }

        /// <summary>The notice line shows the next notice and scrolls; the animation's end starts this timer again.</summary>
        private void OnNoticeTick(object sender, EventArgs e)
        {
            noticeTickerTimer.Stop();
            noticeTickerTimer = null;
            string url;
            noticeTitleText.Text = GetNextNoticeName(noticeTitleText.Text, out url);
            noticeTitleText.Tag = url;
            StartScrollAnimation();
        }

        /// <summary>Where Windows finds the programs it starts for the user (the auto-start setting's entry).</summary>
        private const string AutoStartKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>Starts the program with Windows (the auto-start setting).</summary>
        private Task AddAutoStart()
        {
            string program = Process.GetCurrentProcess().MainModule.FileName;
            return Task.Run(delegate
            {
                using (RegistryKey run = Registry.CurrentUser.CreateSubKey(AutoStartKey))
                {
                    run.SetValue("ToolBox", "\"" + program + "\"");
                }
            });
        }

        /// <summary>The program no longer starts with Windows (the auto-start setting is off): its Run entry goes.</summary>
        private void RemoveAutoStart()
        {
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(AutoStartKey))
            {
                run.DeleteValue("ToolBox", false);
            }
        }

        /// <summary>The detail page opened from a full tile closes: back to the job lists.</summary>
        private void OnFullDetailClosed()
        {
            ReturnToLists(null);
        }

        /// <summary>A material is in the data folder now: the downloaded list and its category's count show it.</summary>
        private void OnMaterialDownloaded(LibResouceAwaysResult resource)
        {
            Dispatcher.Invoke(new Action(delegate
            {
                resource.ExistFile = true;
                ObservableCollection<LibResouceAwaysResult> downloaded = DownloadedListBox.ItemsSource as ObservableCollection<LibResouceAwaysResult>;
                if (downloaded != null && downloaded.All(m => m.MaterialId != resource.MaterialId))
                {
                    downloaded.Insert(0, resource);
                    DownloadedCountText.Text = downloaded.Count.ToString();
                }
                UpdateCategoryCount(resource, true);
            }));
        }

        /// <summary>A material left the data folder: it leaves the downloaded list, the other lists offer its download again.</summary>
        private void OnMaterialDeleted(LibResouceAwaysResult resource)
        {
            resource.ExistFile = false;
            if (DownloadedListBox.ItemsSource != null)
            {
                RemoveDownloadedItem(resource.MaterialId);
            }
            ShowItemImage(resource.MaterialId);
            ShowFavouritesItemImage(resource.MaterialId);
            UpdateCategoryCount(resource, false);
        }

        private void UpdateCategoryCount(LibResouceAwaysResult resource, bool added)
        {
            try
            {
                UpdateCategoryBadge(resource, added);
            }
            catch (InvalidOperationException)
            {
                // the category is not shown in the tree
            }
        }

        /// <summary>Puts a page of items into a list (replace) or after its items, and shows the "more" or the "no more" panel; on failure (page null) "more" stays to try again.</summary>
        internal void ShowPage<T>(ListBox listBox, List<T> page, bool replace, bool hasMore, StackPanel morePanel, StackPanel lessPanel, Action callback)
        {
            if (page != null)
            {
                ObservableCollection<T> items = listBox.ItemsSource as ObservableCollection<T>;
                if (replace || items == null)
                {
                    listBox.ItemsSource = items = new ObservableCollection<T>();
                }
                page.ForEach(items.Add);
            }
            ShowPanel(morePanel, page == null || hasMore);
            ShowPanel(lessPanel, page != null && !hasMore);
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>A panel's Tag keeps its visibility for the section toggles.</summary>
        private static void ShowPanel(StackPanel panel, bool visible)
        {
            if (panel != null)
            {
                panel.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                panel.Tag = panel.Visibility;
            }
        }

        internal void ShowMaterials(ListBox listBox, PageResult<List<LibResouceAwaysResult>> result, bool replace, bool hasMore, StackPanel morePanel, StackPanel lessPanel, TextBlock countText, Action callback)
        {
            if (countText != null && result.TotalCount >= 0)
            {
                countText.Text = result.TotalCount.ToString();
            }
            ShowPage(listBox, result.TotalCount >= 0 ? result.Data : null, replace, hasMore, morePanel, lessPanel, callback);
        }

        /// <summary>
        /// Loads jobs (on a worker thread): refresh loads the pages shown so far again, otherwise the next page is added;
        /// without paging or a "more" panel the pages are 100 jobs. The filter button's Tag and the count text get the number of jobs.
        /// </summary>
        internal void LoadJobs(ListBox listBox, RadioButton filterRadio, StackPanel morePanel, TextBlock countText, Dictionary<string, object> paging, bool refresh, string status, string keyword, Action callback)
        {
            int pageSize = paging == null || morePanel == null ? 100 : 20;
            int pages = paging == null ? 1 : (int)paging[StringDecoder.Decode(-2010404778)] + (refresh ? 0 : 1);
            GarnonexResponse<GarnonexResponsePage<GarnonexTask>> response = refresh
                ? RenderingRepository.getTaskList1(1, pages * pageSize, status, AppState.GetCurrentUser().ID, keyword)
                : RenderingRepository.getTaskList1(pages, pageSize, status, AppState.GetCurrentUser().ID, keyword);
            bool loaded = response != null && response.Data != null;
            if (loaded && paging != null)
            {
                paging[StringDecoder.Decode(-2010404778)] = pages;
            }
            Dispatcher.Invoke(new Action(delegate
            {
                if (loaded)
                {
                    if (filterRadio != null)
                    {
                        filterRadio.Tag = "  " + response.Data.Total + "个";
                    }
                    if (countText != null)
                    {
                        countText.Text = response.Data.Total.ToString();
                    }
                }
                ShowPage(listBox, loaded ? response.Data.Items : null, refresh, loaded && pages * pageSize < response.Data.Total, morePanel, null, callback);
            }));
        }

        /// <summary>Shows a job put back in the upload queue as waiting (RequeueUpload); CheckPendingUploads starts its upload.</summary>
        private static void ShowWaitingForUpload(GarnonexTask task)
        {
            task.taskStatus = -2;
            task.UploadValue = 0;
            task.UploadText = string.Empty;
            Logger.GetInstance().Log(task.id + " waits for the upload");
        }

        private static GarnonexTask TaskOf(object sender)
        {
            FrameworkElement element = sender as FrameworkElement;
            return element == null ? null : element.Tag as GarnonexTask;
        }

        #region resource library
        private sealed class CategoryClickState
        {
            public LibCategoryResult SubCategory;
            public LibResouceAwaysResult Listed;
            public MainWindow2 Main;
            public LibResouceAwaysResult TileResource;

            public bool MatchesTileResource(LibResouceAwaysResult a0) => a0.MaterialId == TileResource.MaterialId;

            public void MarkNotDownloaded()
            {
                if (Listed != null)
                {
                    Listed.ExistFile = false;
                }
            }
        }

        private sealed class ImageClickState
        {
            public MainWindow2 Main;
            public object ClickedImage;

            public void OnDownloaded() => Main.OnMaterialDownloaded((LibResouceAwaysResult)((Image)ClickedImage).Tag);
        }

        private sealed class MaterialClickContext
        {
            public MainWindow2 Main;
            public object ClickedImage;
        }

        private sealed class ImageClickTask
        {
            public MaterialClickContext Clicked;
            public Image TileImage;

            public void OnDownloaded() => Clicked.Main.OnMaterialDownloaded((LibResouceAwaysResult)TileImage.Tag);
        }

        private sealed class ImageTapState
        {
            public MainWindow2 Main;
            public object ClickedImage;

            public void OnDownloaded() => Main.OnMaterialDownloaded((LibResouceAwaysResult)((Image)ClickedImage).Tag);
        }

        private sealed class ImageClickContext
        {
            public MainWindow2 Owner;
            public LibResouceAwaysResult Resource;

            public void Download() => Owner.OnMaterialDownloaded(Resource);
        }

        /// <summary>Deletes a material's folder (mode 2: already deleted), then hides the progress and runs the callback.</summary>
        private sealed class FolderDeleteState
        {
            public LibResouceAwaysResult TileResource;
            public ProgressBar Progress;
            public StackPanel ProgressPanel;
            public MainWindow2 Main;
            public Action Done;
            public int Mode;

            public void DeleteFolder()
            {
                bool deleted = true;
                string folder = Path.Combine(PathStore.GetDataDirectory(), TileResource.MaterialId.ToString());
                try
                {
                    if (Mode != 2 && Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Logger.GetInstance().Log(ex);
                    deleted = false;
                }
                Main.Dispatcher.Invoke(new Action(delegate
                {
                    Progress.Visibility = Visibility.Collapsed;
                    ProgressPanel.Visibility = Visibility.Collapsed;
                    if (deleted)
                    {
                        Done();
                    }
                    else
                    {
                        MessageDialog.Show(MessageKind.Error, StringDecoder.Decode(-2010403487), null);
                    }
                }));
            }
        }

        private sealed class DownloadContext
        {
            public ProgressBar Progress;
            public StackPanel ProgressPanel;
            public MainWindow2 Main;
            public Action Done;

            public void HideProgress()
            {
                Main.Dispatcher.Invoke(new Action(delegate
                {
                    Progress.Visibility = Visibility.Collapsed;
                    ProgressPanel.Visibility = Visibility.Collapsed;
                    if (Done != null)
                    {
                        Done();
                    }
                }));
            }
        }

        private sealed class DownloadClickState
        {
            public LibResouceAwaysResult TileResource;
            public MainWindow2 Main;

            public void OnDeleted() => Main.OnMaterialDeleted(TileResource);
        }

        private sealed class RetryClickState
        {
            public LibResouceAwaysResult TileResource;
            public MainWindow2 Main;

            public void OnDeleted() => Main.OnMaterialDeleted(TileResource);
        }

        private sealed class CancelClickState
        {
            public Image TileImage;
            public LibResouceAwaysResult TileResource;
            public MainWindow2 Main;

            /// <summary>The tile offers the download again.</summary>
            public void OnDeleted()
            {
                Main.OnMaterialDeleted(TileResource);
                Image download = TileImage.FindName(StringDecoder.Decode(-2010406060)) as Image;
                if (download != null)
                {
                    download.Visibility = Visibility.Visible;
                }
            }
        }

        private sealed class CollectionRemoveState
        {
            public LibResouceAwaysResult TileResource;
            public MainWindow2 Main;

            public void RefreshFavourites() => Main.RefreshFavouritesPage(TileResource.MaterialId);
        }

        /// <summary>The detail pages' download button downloads the tile's material.</summary>
        private sealed class DetailOpenState
        {
            public Image DownloadImage;
            public MainWindow2 Main;

            public void QueueDownload() => Main.EnqueueMaterialClick(DownloadImage, null);
        }

        private sealed class PreviewOpenState
        {
            public Image DownloadImage;
            public MainWindow2 Main;

            public void QueueDownload() => Main.EnqueueImageTap(DownloadImage, null);
        }

        private sealed class InfoOpenState
        {
            public Image DownloadImage;
            public MainWindow2 Main;

            public void QueueDownload() => Main.EnqueueImageClick(DownloadImage, null);
        }

        private sealed class RefreshState
        {
            public ICollectionView ToolsView;
            public MainWindow2 Main;

            public void ShowTools() => Main.toolsListBox.ItemsSource = ToolsView;
        }

        /// <summary>The timer ticks at the server's interval and has the job lists loaded again.</summary>
        private sealed class TimerState
        {
            public int IntervalSeconds;
            public MainWindow2 Main;

            public void OnReloadTick(object sender, EventArgs e)
            {
                Main.carouselTimer.Interval = TimeSpan.FromSeconds(IntervalSeconds);
                RefreshRequested = true;
            }
        }

        private sealed class CategoryToggleContext
        {
            public StackPanel LessPanel;
            public StackPanel MorePanel;
            public StackPanel Panel;

            public void CollapsePanels()
            {
                MorePanel.Visibility = Visibility.Collapsed;
                LessPanel.Visibility = Visibility.Collapsed;
            }

            public DependencyObject GetChild(int index) => VisualTreeHelper.GetChild(Panel, index);
        }

        private sealed class ItemsToggleContext
        {
            public StackPanel ExpandedPanel;

            public void OnLoaded() => ExpandedPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>The "more" handlers take themselves off their panel while loading; these put them back.</summary>
        private sealed class ImageExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded()
            {
                Panel.PreviewMouseDown += Owner.ExpandResourceList;
                Owner.ResourceLoadingPanel.Visibility = Visibility.Collapsed;
            }
        }

        private sealed class FavouritesExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded()
            {
                Panel.PreviewMouseDown += Owner.ExpandFavourites;
                Owner.FavouritesLoadingPanel.Visibility = Visibility.Collapsed;
            }
        }

        private sealed class FoundJobsExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded()
            {
                Panel.PreviewMouseDown += Owner.ExpandFoundJobs;
                Owner.FoundJobsLoadingPanel.Visibility = Visibility.Collapsed;
            }
        }

        private sealed class AllJobsExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded() => Panel.PreviewMouseDown += Owner.ExpandAllJobs;
        }

        private sealed class RenderedJobsExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded() => Panel.PreviewMouseDown += Owner.ExpandRenderedJobs;
        }

        private sealed class RenderingJobsExpandContext
        {
            public MainWindow2 Owner;
            public StackPanel Panel;

            public void OnLoaded() => Panel.PreviewMouseDown += Owner.ExpandRenderingJobs;
        }

        /// <summary>The recommended materials, 16 a page.</summary>
        private sealed class RecommendedLoadContext
        {
            public Action Callback;
            public TextBlock CountText;
            public StackPanel LessPanel;
            public ListBox ListBox;
            public StackPanel MorePanel;
            public MainWindow2 Owner;
            public Dictionary<string, object> Paging;

            public void Load()
            {
                int page = (int)Paging[StringDecoder.Decode(-2010406200)] + 1;
                PageResult<List<LibResouceAwaysResult>> result = LibResouce.GetRecommend(page, 16, PathStore.GetDataDirectory(), AppState.GetCurrentUser().ID);
                if (result.TotalCount >= 0)
                {
                    Paging[StringDecoder.Decode(-2010406200)] = page;
                }
                Owner.Dispatcher.Invoke(new Action(() => Owner.ShowMaterials(ListBox, result, page == 1, page < result.TotalPage, MorePanel, LessPanel, CountText, Callback)));
            }
        }

        /// <summary>
        /// The favourites, a page at a time. When the list was loaded again with another number of favourites
        /// (ResourceCache's selected index, 8 otherwise), those and one page more are loaded from the start.
        /// </summary>
        private sealed class FavouritesLoadContext
        {
            public Action Callback;
            public TextBlock CountText;
            public StackPanel LessPanel;
            public ListBox ListBox;
            public StackPanel MorePanel;
            public MainWindow2 Owner;
            public int PageSize;
            public Dictionary<string, object> Paging;

            public void Load()
            {
                int pages = (int)Paging[StringDecoder.Decode(-2010406200)] + 1;
                int pageIndex = pages;
                int size = PageSize;
                int shown = ResourceCache.GetShownCount();
                if (shown != 8)
                {
                    pages = shown < PageSize ? 1 : shown / PageSize + 1;
                    pageIndex = 1;
                    size = pages * PageSize;
                    ResourceCache.SetShownCount(8);
                }
                PageResult<List<LibResouceAwaysResult>> result = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, pageIndex, size, PathStore.GetDataDirectory());
                if (result.TotalCount >= 0)
                {
                    Paging[StringDecoder.Decode(-2010406200)] = pages;
                }
                Owner.Dispatcher.Invoke(new Action(() => Owner.ShowMaterials(ListBox, result, pageIndex == 1, pages * PageSize < result.TotalCount, MorePanel, LessPanel, CountText, Callback)));
            }
        }

        /// <summary>The favourites cached by LoadFavouritesCache, 8 a page.</summary>
        private sealed class CachedFavouritesLoadContext
        {
            public Action Callback;
            public TextBlock CountText;
            public StackPanel LessPanel;
            public ListBox ListBox;
            public StackPanel MorePanel;
            public MainWindow2 Owner;
            public Dictionary<string, object> Paging;

            public void Load()
            {
                int page = (int)Paging[StringDecoder.Decode(-2010406200)] + 1;
                PageResult<List<LibResouceAwaysResult>> result = new PageResult<List<LibResouceAwaysResult>>();
                lock (libraryLock)
                {
                    result.Data = libraryResources.Skip((page - 1) * 8).Take(8).ToList();
                    result.TotalCount = libraryResources.Count;
                }
                Paging[StringDecoder.Decode(-2010406200)] = page;
                Owner.Dispatcher.Invoke(new Action(() => Owner.ShowMaterials(ListBox, result, page == 1, page * 8 < result.TotalCount, MorePanel, LessPanel, CountText, Callback)));
            }
        }

        /// <summary>The materials of a category, 8 a page.</summary>
        private sealed class CategoryItemsLoadContext
        {
            public Action Callback;
            public Guid CategoryId;
            public StackPanel LessPanel;
            public ListBox ListBox;
            public StackPanel MorePanel;
            public int NextPage;
            public MainWindow2 Owner;
            public Dictionary<string, object> Paging;

            public void Load()
            {
                PageResult<List<LibResouceAwaysResult>> result = LibResouce.GetInnerResources(AppState.GetCurrentUser().ID, CategoryId, NextPage, 8, PathStore.GetDataDirectory());
                if (result.TotalCount >= 0)
                {
                    Paging[StringDecoder.Decode(-2010406200)] = NextPage;
                }
                Owner.Dispatcher.Invoke(new Action(() => Owner.ShowMaterials(ListBox, result, NextPage == 1, NextPage < result.TotalPage, MorePanel, LessPanel, null, Callback)));
            }
        }

        private sealed class ItemHighlightContext
        {
            public Guid MaterialId;
            public MainWindow2 Owner;

            public bool Matches(ListBoxItem a0) => a0 != null && ((LibResouceAwaysResult)a0.DataContext).MaterialId == MaterialId;
        }

        private sealed class FavouritesHighlightContext
        {
            public Guid MaterialId;
            public MainWindow2 Owner;

            public bool Matches(ListBoxItem a0) => a0 != null && ((LibResouceAwaysResult)a0.DataContext).MaterialId == MaterialId;
        }

        private sealed class RemoveContext
        {
            public Guid MaterialId;

            public bool Matches(LibResouceAwaysResult a0) => a0.MaterialId == MaterialId;
        }

        private sealed class FavouritesPageContext
        {
            public Guid MaterialId;

            public bool Matches(LibResouceAwaysResult a0) => a0.MaterialId == MaterialId;
        }

        private sealed class AppendContext
        {
            public LibResouceAwaysResult Resource;

            public bool Matches(LibResouceAwaysResult a0) => a0.MaterialId == Resource.MaterialId;
        }
        #endregion

        #region job lists and menus
        /// <summary>All jobs (the uploads list), 100 a page as the other two lists (it has no "more" panel).</summary>
        private sealed class AllJobsReloadContext
        {
            public Action Callback;
            public RadioButton FilterRadio;
            public ListBox ListBox;
            public MainWindow2 Owner;
            public Dictionary<string, object> Paging;
            public bool Refresh;

            public void Load() => Owner.LoadJobs(ListBox, FilterRadio, null, null, Paging, Refresh, string.Empty, PathStore.GetPlaceholder(), Callback);
        }

        private sealed class AllJobsLoadState
        {
            public Action Callback;
            public RadioButton FilterRadio;
            public ListBox ListBox;
            public MainWindow2 Owner;
            public bool Refresh;
        }

        private sealed class AllJobsLoadContext
        {
            public Dictionary<string, object> Paging;
            public AllJobsLoadState State;

            public void Load() => State.Owner.LoadJobs(State.ListBox, State.FilterRadio, null, null, Paging, State.Refresh, string.Empty, PathStore.GetPlaceholder(), State.Callback);
        }

        /// <summary>The jobs being submitted or rendered.</summary>
        private sealed class RenderingJobsLoadContext
        {
            public Action Callback;
            public RadioButton FilterRadio;
            public ListBox ListBox;
            public MainWindow2 Owner;

            public void Load() => Owner.LoadJobs(ListBox, FilterRadio, null, null, null, true, RenderingStatuses, PathStore.GetPlaceholder(), Callback);
        }

        /// <summary>The jobs stopped, settling or done.</summary>
        private sealed class RenderedJobsLoadContext
        {
            public Action Callback;
            public RadioButton FilterRadio;
            public ListBox ListBox;
            public MainWindow2 Owner;

            public void Load() => Owner.LoadJobs(ListBox, FilterRadio, null, null, null, true, RenderedStatuses, PathStore.GetPlaceholder(), Callback);
        }

        /// <summary>The jobs whose name holds the keyword (only the rendered ones when filtered), 20 a page; the first load fills the empty list.</summary>
        private sealed class FoundJobsLoadContext
        {
            public Action Callback;
            public StackPanel CollapsedPanel;
            public TextBlock CountText;
            public bool IsFiltered;
            public string Keyword;
            public ListBox ListBox;
            public MainWindow2 Owner;
            public Dictionary<string, object> Paging;

            public void Load()
            {
                bool empty = (bool)Owner.Dispatcher.Invoke(new Func<bool>(() => ListBox.Items.Count == 0));
                // the next pages ("more") keep the keyword of the search that filled the list
                if (!string.IsNullOrEmpty(Keyword)) Paging["keyword"] = Keyword;
                string keyword = Paging.ContainsKey("keyword") ? (string)Paging["keyword"] : PathStore.GetPlaceholder();
                Owner.LoadJobs(ListBox, null, CollapsedPanel, CountText, Paging, empty, IsFiltered ? RenderedStatuses : string.Empty, keyword, Callback);
            }
        }

        private sealed class StopTaskContext
        {
            public GarnonexTask Job;

            public bool MatchesJob(GarnonexTask t) => t.id == Job.id;
        }

        private sealed class CancelContext
        {
            public GarnonexTask Job;

            public bool MatchesJob(GarnonexTask t) => t.id == Job.id;
        }

        private sealed class DeleteTaskContext
        {
            public GarnonexTask Job;

            public bool MatchesJob(GarnonexTask t) => t.id == Job.id;
        }

        private sealed class RestartContext
        {
            public GarnonexTask Job;

            public bool MatchesJob(GarnonexTask t) => t.id == Job.id;
        }

        private sealed class DeleteResultContext
        {
            public GarnonexTask Job;

            public bool MatchesJob(GarnonexTask t) => t.id == Job.id;
        }

        private sealed class PayContext
        {
            public GarnonexTask Task;

            public bool MatchesId(GarnonexTask t) => t.id == Task.id;
        }

        private sealed class AddTaskContext
        {
            public GarnonexTask Job;

            public void Requeue(object state) => RequeueUpload(Job);
        }

        private sealed class RequeueContext
        {
            public GarnonexTask Job;

            public void Requeue(object state) => RequeueUpload(Job);
        }

        /// <summary>Downloads the job's results.</summary>
        private sealed class DownloadScope
        {
            public object Sender;
            public MainWindow2 Main;

            public void DownloadResults()
            {
                GarnonexTask task = TaskOf(Sender);
                if (task != null)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() => Main.renderTask(task));
                }
            }
        }

        /// <summary>The job lists load again (on the next tick of the job list thread).</summary>
        private sealed class ReloadContext
        {
            public object Sender;
            public MainWindow2 Main;

            public void ReloadJobs() => RefreshRequested = true;
        }

        /// <summary>Opens the job's render preview.</summary>
        private sealed class PreviewContext
        {
            public object Sender;
            public MainWindow2 Main;

            public void OpenPreview()
            {
                GarnonexTask task = TaskOf(Sender);
                if (task != null)
                {
                    Main.ListBorder.Visibility = Visibility.Visible;
                    Main.ErrorBorder.Visibility = Visibility.Collapsed;
                    Main.Width = 710d;
                    Main.ContentFrame.Content = new TaskPreviewPage(task, task.taskStatus);
                }
            }
        }

        /// <summary>The uploads list loads again.</summary>
        private sealed class RefreshPanelContext
        {
            public object Sender;
            public MainWindow2 Main;

            public void ReloadUploads() => Main.ReloadAllJobs(Main.AllJobsListBox, true, Main.AllJobsRadio, null);
        }
        #endregion
    }
}
