using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// MainWindow4: the small helper classes that its handlers and loaders use, and the members of its nested types
    /// that show what they load. The loaders put their pages on the window through MainWindow2's list helpers
    /// (ShowPage, ShowMaterials, LoadJobs); a list's paging stays in its Tag.
    /// </summary>
    public sealed partial class MainWindow4
    {
        /// <summary>TaskIdMatcher's context; nothing of it is read.</summary>
        private sealed class TaskIdScope
        {
        }

        /// <summary>ItemUpdater's owner; nothing of it is read.</summary>
        private sealed class ItemHolder
        {
        }

        /// <summary>A job list of the window and its jobs, for ItemUpdater.</summary>
        private sealed class ListState
        {
            public bool IsPrimaryList;
            public List<GarnonexTask> Items;
            public MainWindow4 Owner;
        }

        private sealed class TaskContext
        {
            public GarnonexTask task;

            public bool IsSameTask(GarnonexTask t) => t.id == task.id;
        }

        private sealed class MaterialIdMatcher
        {
            public LibResouceAwaysResult material;

            public bool IsSameMaterial(LibResouceAwaysResult r) => r.MaterialId == material.MaterialId;
        }

        private sealed class PanelHider
        {
            public StackPanel panel;

            public void Hide() => panel.Visibility = Visibility.Collapsed;
        }

        private sealed class CategoryHeaderState
        {
            public StackPanel ContentPanel;
            public StackPanel Header;
            public StackPanel LoadingPanel;

            public void Collapse()
            {
                ContentPanel.Visibility = Visibility.Collapsed;
                LoadingPanel.Visibility = Visibility.Collapsed;
            }

            public DependencyObject GetChild(int index) => VisualTreeHelper.GetChild(Header, index);
        }

        /// <summary>A job's "refresh": the job lists load again.</summary>
        private sealed class ViewUpdateContext
        {
            public object Sender;

            public void Run() => MainWindow2.RefreshRequested = true;
        }

        /// <summary>The list of StartResourceListLoad: the jobs of status 0, five a page (WorksRefresher).</summary>
        private sealed class WorksState
        {
            public StackPanel ContentPanel;
            public bool IsNextPage;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public TextBlock PageText;
            public ListBox ResourceList;
        }

        /// <summary>A page of jobs: the first page (or the page loaded again) replaces the list, the next ones follow it.</summary>
        private void ShowJobPage(Dictionary<string, object> paging, int pageIndex, bool reload, GarnonexResponse<GarnonexResponsePage<GarnonexTask>> response, ListBox listBox, StackPanel morePanel, TextBlock countText, Action callback)
        {
            bool loaded = response != null && response.Data != null;
            if (loaded)
            {
                paging[StringDecoder.Decode(-2010404778)] = pageIndex;
                if (countText != null)
                {
                    countText.Text = response.Data.Total.ToString();
                }
            }
            mainWindow.ShowPage(listBox, loaded ? response.Data.Items : null, reload || pageIndex == 1, loaded && pageIndex * 5 < response.Data.Total, morePanel, null, callback);
        }

        #region job lists
        /// <summary>StartTaskPageLoad's jobs: TaskListPageLoader's pages.</summary>
        private sealed class TaskPageLoader
        {
            public StackPanel emptyPanel;
            public bool isReload;
            public StackPanel loadingPanel;
            public Action onLoaded;
            public Dictionary<string, object> parameters;
            public TextBlock statusText;
            public ListBox taskListBox;
            public MainWindow4 window;

            public void LoadTaskPage() => new TaskListPageLoader { state = parameters, owner = window, listBox = taskListBox, firstPanel = emptyPanel, secondPanel = loadingPanel, keepPage = isReload, textBlock = statusText, callback = onLoaded }.Load();
        }

        /// <summary>The jobs being submitted or rendered.</summary>
        private sealed class FavoriteLoader
        {
            public StackPanel ContentPanel;
            public bool IsNextPage;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public TextBlock PageText;
            public Dictionary<string, object> Parameters;
            public ListBox ResourceList;
            public StackPanel StatusPanel;

            public void Load() => Owner.mainWindow.LoadJobs(ResourceList, null, ContentPanel, PageText, null, true, MainWindow2.RenderingStatuses, PathStore.GetPlaceholder(), OnLoaded);
        }

        /// <summary>The jobs stopped, settling or done.</summary>
        private sealed class SearchLoader
        {
            public StackPanel ContentPanel;
            public bool IsNextPage;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public TextBlock PageText;
            public Dictionary<string, object> Parameters;
            public ListBox ResourceList;
            public StackPanel StatusPanel;

            public void Load() => Owner.mainWindow.LoadJobs(ResourceList, null, ContentPanel, PageText, null, true, MainWindow2.RenderedStatuses, PathStore.GetPlaceholder(), OnLoaded);
        }

        /// <summary>The jobs whose name holds Key, 20 a page.</summary>
        private sealed class KeyedLoader
        {
            public StackPanel ContentPanel;
            public bool IsNextPage;
            public string Key;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public TextBlock PageText;
            public Dictionary<string, object> Parameters;
            public ListBox ResourceList;
            public StackPanel StatusPanel;

            public void Load() => Owner.mainWindow.LoadJobs(ResourceList, null, ContentPanel, PageText, Parameters, IsNextPage, string.Empty, Key, OnLoaded);
        }

        private sealed partial class TaskListPageLoader
        {
            internal sealed partial class TaskListPage
            {
                public void ApplyPage() => loader.owner.ShowJobPage(loader.state, pageIndex, loader.keepPage, response, loader.listBox, loader.firstPanel, loader.textBlock, loader.callback);
            }
        }

        private sealed partial class WorksRefresher
        {
            internal sealed partial class RefreshState
            {
                public void ApplyResponse() => Owner.Owner.ShowJobPage(Parent.Parameters, PageIndex, Owner.IsNextPage, Response, Owner.ResourceList, Owner.ContentPanel, Owner.PageText, Owner.OnLoaded);
            }
        }

        private sealed partial class TaskListLoader
        {
            internal sealed partial class TaskListState
            {
                /// <summary>This client's uploads, then the server's jobs that are not among them.</summary>
                public void ApplyTaskList()
                {
                    List<GarnonexTask> tasks = new List<GarnonexTask>(TaskResponse.Data.Items);
                    if (TaskListResponse != null && TaskListResponse.Data != null)
                    {
                        tasks.AddRange(TaskListResponse.Data.Items.Where(t => tasks.All(local => local.id != t.id)).ToList());
                    }
                    Parent.Parameters[StringDecoder.Decode(-2010404778)] = PageNumber;
                    if (Parent.PageText != null)
                    {
                        Parent.PageText.Text = tasks.Count.ToString();
                    }
                    Parent.Owner.mainWindow.ShowPage(Parent.TaskListBox, tasks, true, false, Parent.TaskPanel, null, Parent.UpdateTaskListAction);
                }
            }
        }

        /// <summary>The tool tasks of a page.</summary>
        private sealed partial class TaskListPanel
        {
            internal sealed partial class TaskPageRequest
            {
                public void ApplyResponse()
                {
                    Page.Parameters[StringDecoder.Decode(-2010406376)] = PageIndex;
                    Page.TaskList.ItemsSource = new ObservableCollection<TaskDetails>(Response.Data ?? new List<TaskDetails>());
                    Page.OnLoaded?.Invoke();
                }
            }
        }
        #endregion

        #region resource library
        /// <summary>StartCountedLoad: the favourites, PageSize a page (FavoritesLoader).</summary>
        private sealed class CountedLoader
        {
            public StackPanel ContentPanel;
            public TextBlock CountText;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public int PageSize;
            public Dictionary<string, object> Parameters;
            public ListBox ResourceList;
            public StackPanel StatusPanel;

            public void Load() => new FavoritesLoader { state = Parameters, pageSize = PageSize, owner = Owner, listBox = ResourceList, firstPanel = ContentPanel, secondPanel = StatusPanel, textBlock = CountText, callback = OnLoaded }.Load();
        }

        /// <summary>StartCountedRefresh: the favourites cached by MainWindow2 (CachedFavoritesLoader).</summary>
        private sealed class CountedRefresher
        {
            public StackPanel ContentPanel;
            public TextBlock CountText;
            public Action OnLoaded;
            public MainWindow4 Owner;
            public Dictionary<string, object> Parameters;
            public ListBox ResourceList;
            public StackPanel StatusPanel;

            public void Load() => new CachedFavoritesLoader { state = Parameters, owner = Owner, listBox = ResourceList, firstPanel = ContentPanel, secondPanel = StatusPanel, textBlock = CountText, callback = OnLoaded }.Load();
        }

        private sealed partial class FavoritesLoader
        {
            internal sealed partial class FavoritesPage
            {
                /// <summary>The favourites are loaded again from the first page: the list starts empty.</summary>
                public void ClearList() => loader.listBox.ItemsSource = null;

                public void ApplyPage() => loader.owner.mainWindow.ShowMaterials(loader.listBox, result, false, pageIndex * loader.pageSize < result.TotalCount, loader.firstPanel, loader.secondPanel, loader.textBlock, loader.callback);
            }
        }

        private sealed partial class CachedFavoritesLoader
        {
            internal sealed partial class CachedPage
            {
                public void ApplyPage()
                {
                    loader.state[StringDecoder.Decode(-2010406200)] = pageIndex;
                    if (loader.textBlock != null)
                    {
                        loader.textBlock.Text = MainWindow2.libraryResources.Count.ToString();
                    }
                    loader.owner.mainWindow.ShowPage(loader.listBox, items, pageIndex == 1, pageIndex < pageCount, loader.firstPanel, loader.secondPanel, loader.callback);
                }
            }
        }

        private sealed partial class RecommendLoader
        {
            internal sealed partial class RecommendPage
            {
                public void ApplyPage()
                {
                    if (result.TotalCount >= 0)
                    {
                        loader.state[StringDecoder.Decode(-2010406200)] = pageIndex;
                    }
                    loader.owner.mainWindow.ShowMaterials(loader.listBox, result, pageIndex == 1, pageIndex < result.TotalPage, loader.firstPanel, loader.secondPanel, loader.textBlock, loader.callback);
                }
            }
        }

        private sealed partial class InnerResourcesLoader
        {
            internal sealed partial class InnerResourcesState
            {
                public void ApplyResult()
                {
                    if (Result.TotalCount >= 0)
                    {
                        Parent.Parameters[StringDecoder.Decode(-2010406200)] = Parent.PageIndex;
                    }
                    Parent.Owner.mainWindow.ShowMaterials(Parent.ResourceList, Result, Parent.PageIndex == 1, Parent.PageIndex < Result.TotalPage, Parent.ContentPanel, Parent.StatusPanel, null, Parent.OnLoaded);
                }
            }
        }

        private sealed partial class LibraryCategoryMatcher
        {
            /// <summary>The material came into or left the data folder: the category's copy of it follows (the count and the marks show it themselves).</summary>
            public void RefreshResource()
            {
                if (Resource != null)
                {
                    Resource.ExistFile = Target.ExistFile;
                }
            }
        }

        /// <summary>A category list's material is downloaded.</summary>
        private sealed class ResourceClickHandler
        {
            public MainWindow4 Owner;
            public LibResouceAwaysResult Resource;

            public void Execute() => Owner.SetDownloaded(Resource, true);
        }

        /// <summary>A favourite is downloaded: its tile shows the mark.</summary>
        private sealed class ImageActionHandler
        {
            public MainWindow4 Owner;
            public object Sender;

            public void Execute() => new FavoriteMarkHandler { context = new OwnerTag { Owner = Owner, Tag = Sender }, image = (Image)Sender }.Mark();
        }

        /// <summary>A recommended material is downloaded: its tile shows the mark.</summary>
        private sealed class PreviewImageHandler
        {
            public OwnerTag Context;
            public Image Image;

            public void Execute() => new FavoriteMarkHandler { context = Context, image = Image }.Mark();
        }
        #endregion

        #region tool search, speed test, downloads
        private sealed partial class ToolSearcher
        {
            internal sealed partial class SearchResultHolder
            {
                public void ShowResults()
                {
                    searcher.owner.toolSearchResult = result;
                    searcher.owner.toolSearchList.ItemsSource = result.Tools;
                }
            }
        }

        private partial struct SpeedTestStateMachine
        {
            public int state;
            public AsyncVoidMethodBuilder builder;
            public MainWindow4 owner;
        }

        private sealed partial class ProcessWindowActivator
        {
            internal sealed partial class FirstProcessState
            {
                public void ActivateIfRunning()
                {
                    if (isRunning) activator.ActivateWindow();
                }
            }

            internal sealed partial class SecondProcessState
            {
                public void ActivateIfRunning()
                {
                    if (isRunning) activator.ActivateWindow();
                }
            }

            internal sealed partial class ThirdProcessState
            {
                public void ActivateIfRunning()
                {
                    if (isRunning) activator.ActivateWindow();
                }
            }
        }

        /// <summary>Downloads the results of the job in the sender's Tag (RenderDownloadWorkflow), on a worker thread.</summary>
        private sealed partial class DispatchContext
        {
            public MainWindow4 Owner;
            public object Sender;

            public void Run()
            {
                RenderDownloadWorkflow workflow = new RenderDownloadWorkflow { Dispatch = this, RenderTask = (Sender as FrameworkElement)?.Tag as GarnonexTask };
                if (workflow.RenderTask != null)
                {
                    Task.Factory.StartNew(new Action(workflow.DownloadOutput));
                }
            }

            internal sealed partial class RenderDownloadWorkflow
            {
                public DispatchContext Dispatch;
                public GarnonexTask RenderTask;

                public bool MatchesPaidTask(GarnonexTask t) => t.id == RenderTask.id;

                public bool MatchesDownloadTask(GarnonexTask t) => t.id == RenderTask.id;

                public bool MatchesCancelledTask(GarnonexTask t) => t.id == RenderTask.id;

                public bool MatchesFailedTask(GarnonexTask t) => t.id == RenderTask.id;
            }
        }

        /// <summary>Downloads the results of the job in the sender's Tag (DownloadStateMachine), on a worker thread.</summary>
        private sealed partial class DownloadCommands
        {
            public MainWindow4 Owner;
            public object Sender;

            public void Run()
            {
                DownloadHandlers handlers = new DownloadHandlers { Commands = this, Item = (Sender as FrameworkElement)?.Tag as GarnonexTask };
                if (handlers.Item != null)
                {
                    Task.Factory.StartNew(delegate
                    {
                        DownloadHandlers.DownloadStateMachine download = new DownloadHandlers.DownloadStateMachine { Owner = handlers, Builder = AsyncVoidMethodBuilder.Create(), State = -1 };
                        download.Builder.Start(ref download);
                    });
                }
            }

            internal sealed partial class DownloadHandlers
            {
                public DownloadCommands Commands;
                public GarnonexTask Item;

                public bool MatchPaymentTask(GarnonexTask t) => t.id == Item.id;

                public bool MatchDownloadTask(GarnonexTask t) => t.id == Item.id;

                public bool MatchFailedTask(GarnonexTask t) => t.id == Item.id;

                public bool MatchOtherTask(GarnonexTask t) => t.id == Item.id;

                internal partial struct DownloadStateMachine
                {
                    public int State;
                    public AsyncVoidMethodBuilder Builder;
                    public DownloadHandlers Owner;
                }
            }
        }

        /// <summary>The comments' load (Text, Result) that nothing starts: it ends at once.</summary>
        private partial struct CommentsLoader
        {
            void IAsyncStateMachine.MoveNext()
            {
                State = -2;
                Builder.SetResult();
            }

            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }
        #endregion
    }
}
