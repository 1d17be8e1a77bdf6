/*
 * Loads the content of a WPF main window (an advert banner, tool kits, library categories and
 * resources, and render task lists) and downloads render output by driving a command-line process.
 * Loaders fetch data from repositories and then use Dispatcher.Invoke to apply the results on the
 * UI thread. Small nested holder classes carry a loader's inputs and results into that UI
 * callback. Downloads share owner.downloadLock and owner.timeoutTaskId, so only one download per
 * window runs its process at a time, and the pending overtime record belongs to whichever download
 * holds the lock.
 */
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
    public sealed partial class MainWindow4 : Window
    {
        /// <summary>
        /// Fetches the advert through the repository. If the result is null, has a false status or
        /// has no data, it collapses the banner and stops. Otherwise it waits one second and then
        /// shows the advert on the UI thread.
        /// </summary>
        private async Task LoadAdvertAsync()
        {
            // The holder carries the owner window and the fetched result into ShowAdvert, which
            // runs later through the dispatcher.
            AdvertImageHolder holder = new AdvertImageHolder();
            holder.Owner = this;
            // The settings key here is the same one LoadToolsAsync passes to
            // ToolRepository.GetAllTool.
            holder.Result = await UserRepository.GetAdverImage(ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
            if (holder.Result == null || !holder.Result.status || holder.Result.Data.Count <= 0)
            {
                // This is the no-advert layout: the first grid row is fixed at 130 and the banner
                // takes no height.
                RootGrid.RowDefinitions[0].Height = new GridLength(130d);
                AdvertBanner.Height = 0d;
                return;
            }
            await Task.Delay(1000);
            // Invoke runs ShowAdvert synchronously on the UI thread, so the method completes only
            // after the advert is shown.
            this.Dispatcher.Invoke(new Action(holder.ShowAdvert));
        }

        /// <summary>
        /// Because the method is async void, nothing awaits it. Every exception is caught and
        /// logged here, and none reaches the caller. The panel is prepared before the fetch. After
        /// the fetch, the panel is refreshed and the history is shown whether the fetch succeeded
        /// or not.
        /// </summary>
        private async void LoadToolsAsync(object context)
        {
            try
            {
                PrepareToolPanel();
                // The current user's token authenticates the request. The result replaces toolKits
                // even when its status is false.
                toolKits = await ToolRepository.GetAllTool(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                if (toolKits.status)
                {
                    // The cache is keyed by user ID, so a later successful load for the same user
                    // overwrites the earlier entry.
                    toolKitCache[AppState.GetCurrentUser().ID] = toolKits;
                    notices = toolKits.Notices;
                    ShowToolKits();
                }
                else
                {
                    // On failure only the failure view is shown. Notices and the cache keep their
                    // previous values.
                    this.Dispatcher.Invoke(new Action(ShowToolLoadFailure));
                }
                // These two steps also run after a failed load, so the panel and history are
                // refreshed from whatever state exists.
                RefreshToolPanel();
                ShowHistories(GetToolHistory().Histories);
            }
            catch (Exception ex)
            {
                // The exception is only logged. Steps after the failing call are skipped, so the
                // panel may stay half updated.
                Logger.GetInstance().Log(ex);
            }
        }

        private sealed partial class DispatchContext
        {
            internal sealed partial class RenderDownloadWorkflow
            {
                /// <summary>
                /// Chooses the output file, then inside the owner's download lock picks an output
                /// directory and builds command arguments. It runs a process whose output lines
                /// drive the progress value, and it settles the task by exit code: 0 is success, 9
                /// shows a warning, and any other code is a plain failure. The method contains no
                /// await, so it runs to completion on the calling thread.
                /// </summary>
                public async void DownloadOutput()
                {
                    string outputFile = string.Empty;
                    string location = string.Empty;
                    // The starting progress is random in 1..19 because Random.Next excludes its
                    // upper bound. It is shown until the real steps begin.
                    int startValue = new Random().Next(1, 20);
                    RenderTask.downloadValue = startValue;
                    RenderTask.downloadValueText = string.Concat(StringDecoder.Decode(-2010405751), startValue.ToString(), StringDecoder.Decode(-2010405736));
                    if (RenderTask != null)
                    {
                        // The overtime record is opened with code 3 before anything else. The same
                        // code 3 is passed to updaterenderovertime when it is closed.
                        RenderingRepository.addrenderovertime(RenderTask.id, AppState.GetCurrentUser().ID, 3);
                        if (RenderTask.isOpen == 1)
                        {
                            if (RenderTask.respRenderingTaskList != null && RenderTask.respRenderingTaskList.Count > 0)
                            {
                                // The loop never breaks, so the last entry whose taskType matches
                                // supplies the file name. If no entry matches, outputFile stays
                                // empty.
                                for (int i = 0; i < RenderTask.respRenderingTaskList.Count; i++)
                                {
                                    if (RenderTask.respRenderingTaskList[i].taskType == StringDecoder.Decode(-2010405728))
                                    {
                                        outputFile = RenderTask.respRenderingTaskList[i].outputFileName;
                                    }
                                }
                            }
                        }
                        else
                        {
                            outputFile = RenderTask.outputFileName;
                        }
                        // The output location is taken in both branches, whatever isOpen is.
                        location = RenderTask.locationOutput;
                    }

                    MainWindow4 owner = Dispatch.Owner;
                    // The lock serialises downloads that share this window. timeoutTaskId is set
                    // inside the lock because each outcome branch reads it and clears it.
                    lock (owner.downloadLock)
                    {
                        owner.timeoutTaskId = RenderTask.id;
                        try
                        {
                            string outputDir = string.Empty;
                            // With no output file, nothing is downloaded, and timeoutTaskId keeps
                            // this task's id.
                            if (!string.IsNullOrEmpty(outputFile))
                            {
                                // With a null location, outputDir stays empty and is passed to the
                                // command as is.
                                if (location != null)
                                {
                                    outputDir = location;
                                    string marker = StringDecoder.Decode(-2010406649);
                                    // The default directory is used when the location lacks the
                                    // marker or when its prefix does not exist. The prefix runs
                                    // one character past the marker's start; for example, if the
                                    // marker starts at index 1, Substring(0, 2) is checked.
                                    bool useDefault = !outputDir.Contains(marker)
                                        || !Directory.Exists(outputDir.Substring(0, outputDir.IndexOf(marker) + 1));
                                    if (useDefault)
                                    {
                                        // If no fixed drive is found, outputDir keeps the location
                                        // even though it failed the check.
                                        string root = MainWindow2.GetFixedDriveWithMostSpace();
                                        if (!string.IsNullOrEmpty(root))
                                        {
                                            // The default directory sits under the chosen drive
                                            // root and is created on first use.
                                            string defaultDir = string.Concat(root, StringDecoder.Decode(-2010405709));
                                            if (!Directory.Exists(defaultDir))
                                            {
                                                Directory.CreateDirectory(defaultDir);
                                            }
                                            outputDir = defaultDir;
                                        }
                                    }
                                }
                                // Progress is reset to 3 just before the process is started.
                                RenderTask.downloadValue = 3d;
                                RenderTask.downloadValueText = StringDecoder.Decode(-2010405554);

                                string renderArgs = string.Empty;
                                // There are four argument variants. Platform 4 embeds the network
                                // address and output_bid4, other platforms embed output_bid, and
                                // each choice splits on the Typhoon engine flag. All variants
                                // share the same prefix, opening quote and suffix.
                                if (RenderTask.PlatForm == 4)
                                {
                                    if (publicSaveClass.EnginetypeIsTyphoon)
                                    {
                                        renderArgs = StringDecoder.Decode(-2010405543) + "\"" + StringDecoder.Decode(-2010405617) + publicSaveClass.RenderNetworkAddress + StringDecoder.Decode(-2010405601) + publicSaveClass.output_bid4 + StringDecoder.Decode(-2010405599);
                                    }
                                    else
                                    {
                                        renderArgs = StringDecoder.Decode(-2010405543) + "\"" + StringDecoder.Decode(-2010405584) + publicSaveClass.RenderNetworkAddress + StringDecoder.Decode(-2010405426) + publicSaveClass.output_bid4 + StringDecoder.Decode(-2010405599);
                                    }
                                }
                                else
                                {
                                    if (publicSaveClass.EnginetypeIsTyphoon)
                                    {
                                        renderArgs = StringDecoder.Decode(-2010405543) + "\"" + StringDecoder.Decode(-2010405424) + publicSaveClass.output_bid + StringDecoder.Decode(-2010405599);
                                    }
                                    else
                                    {
                                        renderArgs = StringDecoder.Decode(-2010405543) + "\"" + StringDecoder.Decode(-2010405489) + publicSaveClass.output_bid + StringDecoder.Decode(-2010405599);
                                    }
                                }

                                // The command is fed through standard input instead of as process
                                // arguments. No window is shown, and stdout is redirected so its
                                // lines can drive the progress value.
                                Process process = new Process();
                                process.StartInfo.FileName = StringDecoder.Decode(-2010405444);
                                process.StartInfo.UseShellExecute = false;
                                process.StartInfo.CreateNoWindow = true;
                                process.StartInfo.RedirectStandardOutput = true;
                                process.StartInfo.RedirectStandardInput = true;
                                process.Start();
                                string commandFormat = "\"" + StringDecoder.Decode(-2010404274) + "\"" + StringDecoder.Decode(-2010404241) + "\"" + StringDecoder.Decode(-2010411911) + "\"" + StringDecoder.Decode(-2010404235) + "\"";
                                // The placeholders are filled with the current directory, the
                                // arguments, the directory and the file name. Double quotes are
                                // stripped from the last two because the format wraps them in
                                // quotes itself.
                                string command = string.Format(commandFormat, Environment.CurrentDirectory, renderArgs, outputDir.Replace("\"", string.Empty), outputFile.Replace("\"", string.Empty));
                                process.StandardInput.WriteLine(command);
                                process.StandardInput.AutoFlush = true;
                                process.StandardInput.WriteLine(StringDecoder.Decode(-2010404231));
                                process.StandardInput.WriteLine(StringDecoder.Decode(-2010404335));

                                StreamReader output = process.StandardOutput;
                                // The first output line is read and discarded before progress
                                // starts counting from 0.
                                string line = output.ReadLine();
                                double progress = 0d;
                                RenderTask.downloadValue = progress;
                                // Each further line adds one to progress, capped at 98. For
                                // example, after 40 lines it shows 40, and after 150 lines it
                                // stays at 98 until the exit code is known.
                                while (!output.EndOfStream)
                                {
                                    line = output.ReadLine();
                                    // Lines without the marker are re-read: their bytes in the
                                    // system default encoding are decoded as UTF-8. Every line is
                                    // then logged with a prefix.
                                    if (!line.Contains(StringDecoder.Decode(-2010404314)))
                                    {
                                        byte[] bytes = Encoding.Default.GetBytes(line);
                                        line = Encoding.UTF8.GetString(bytes);
                                    }
                                    if (progress < 98d)
                                    {
                                        progress++;
                                    }
                                    RenderTask.downloadValue = progress;
                                    RenderTask.downloadValueText = string.Concat(StringDecoder.Decode(-2010405751), progress.ToString(), StringDecoder.Decode(-2010405736));
                                    Logger.GetInstance().Log(string.Concat(StringDecoder.Decode(-2010404154), line));
                                }
                                // Waiting happens only after stdout has ended, so ExitCode is
                                // valid in the checks below.
                                process.WaitForExit();

                                // outputFile must contain the marker. Otherwise IndexOf returns
                                // -1, Substring throws, and the catch below logs the message.
                                string outputName = outputFile.Substring(0, outputFile.IndexOf(StringDecoder.Decode(-2010406529)));
                                // On success the task is recorded and its overtime is closed with
                                // status 1. Progress is set to 100, and the task is removed from
                                // the paid list, the download list and all three completed-id
                                // lists.
                                if (process.ExitCode == 0)
                                {
                                    RenderingRepository.recordtask(AppState.GetCurrentUser().ID, outputName);
                                    if (owner.timeoutTaskId > 0)
                                    {
                                        RenderingRepository.updaterenderovertime(owner.timeoutTaskId.ToString(), 1, 3);
                                        owner.timeoutTaskId = 0;
                                    }
                                    RenderTask.downloadValue = 100d;
                                    RenderTask.downloadValueText = StringDecoder.Decode(-2010404131);
                                    RenderTask.RenderingExistFile = true;
                                    RenderTask.PaymentStatus = 2;
                                    // FindLast takes the last task that MatchesPaidTask accepts.
                                    // That task's status is synced, and then it is dropped from
                                    // the list.
                                    GarnonexTask paidTask = publicSaveClass.PaystatusTaskids.FindLast(MatchesPaidTask);
                                    if (paidTask != null)
                                    {
                                        paidTask.PaymentStatus = 2;
                                        publicSaveClass.PaystatusTaskids.Remove(paidTask);
                                    }
                                    GarnonexTask downloadTask = publicSaveClass.NeedDownLoadId.FindLast(MatchesDownloadTask);
                                    if (downloadTask != null)
                                    {
                                        publicSaveClass.NeedDownLoadId.Remove(downloadTask);
                                    }
                                    publicSaveClass.completeTaskIds.Remove(RenderTask.id);
                                    publicSaveClass.completeTaskIds4.Remove(RenderTask.id);
                                    publicSaveClass.completeTaskIds9.Remove(RenderTask.id);
                                }
                                else if (process.ExitCode == 9)
                                {
                                    if (owner.timeoutTaskId > 0)
                                    {
                                        RenderingRepository.updaterenderovertime(owner.timeoutTaskId.ToString(), 0, 3);
                                        owner.timeoutTaskId = 0;
                                    }
                                    RenderTask.downloadValue = progress;
                                    RenderTask.downloadValueText = StringDecoder.Decode(-2010404108);
                                    RenderTask.PaymentStatus = 2;
                                    GarnonexTask cancelledTask = publicSaveClass.PaystatusTaskids.FindLast(MatchesCancelledTask);
                                    if (cancelledTask != null)
                                    {
                                        cancelledTask.PaymentStatus = 2;
                                    }
                                    MessageDialog.Show(global::MessageKind.Warning, StringDecoder.Decode(-2010404108), StringDecoder.Decode(-2010404017), owner.FindResource(StringDecoder.Decode(-2010404017)).ToString(), StringDecoder.Decode(-2010409853));
                                }
                                else
                                {
                                    if (owner.timeoutTaskId > 0)
                                    {
                                        RenderingRepository.updaterenderovertime(owner.timeoutTaskId.ToString(), 0, 3);
                                        owner.timeoutTaskId = 0;
                                    }
                                    RenderTask.downloadValue = progress;
                                    RenderTask.downloadValueText = StringDecoder.Decode(-2010404013);
                                    RenderTask.PaymentStatus = 2;
                                    GarnonexTask failedTask = publicSaveClass.PaystatusTaskids.FindLast(MatchesFailedTask);
                                    if (failedTask != null)
                                    {
                                        failedTask.PaymentStatus = 2;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.GetInstance().Log(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds one task and offers a predicate that matches any task with the same id, which fits
        /// list methods such as FindLast and RemoveAll.
        /// </summary>
        private sealed class DeleteContext
        {
            public GarnonexTask TargetTask;

            public bool IsSameTask(GarnonexTask task)
            {
                return task.id == TargetTask.id;
            }
        }

        /// <summary>
        /// LoadLibrary starts the category item load and passes InvokeUiUpdate as the completion
        /// callback. That callback moves ApplyLibraryResults onto the UI thread. Categories,
        /// SelectedResources, MaterialPage and Owner must be set before the callback runs, because
        /// ApplyLibraryResults reads them all.
        /// </summary>
        private sealed class LibraryLoader
        {
            public List<LibCategoryResult> Categories;
            public List<LibResouceAwaysResult> SelectedResources;
            public PageResult<List<LibResouceAwaysResult>> MaterialPage;
            public MainWindow4 Owner;

            public void LoadLibrary()
            {
                Owner.StartCategoryItemsLoad(Owner.CategoryList, Owner.CategoryContentPanel, Owner.CategoryStatusPanel, Owner.selectedCategoryId, new Action(InvokeUiUpdate));
            }

            public void InvokeUiUpdate()
            {
                Owner.Dispatcher.Invoke(new Action(ApplyLibraryResults));
            }

            public void ApplyLibraryResults()
            {
                Owner.LibraryPanel.Visibility = Visibility.Visible;
                // The selected resources are copied into a new observable collection, and the
                // count text is read from the bound list.
                Owner.SelectedResourceList.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(SelectedResources);
                Owner.ItemCountText.Text = Owner.SelectedResourceList.Items.Count.ToString();
                Owner.SelectedResourceList.Visibility = Visibility.Visible;
                Owner.SelectedResourcePanel.Visibility = Visibility.Visible;
                Owner.ResourcePanel.Visibility = Visibility.Visible;
                Owner.SubCategoryList.ItemsSource = Categories;
                Owner.ResourceList.ItemsSource = null;
                Owner.ResourceList.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(MaterialPage.Data);
                // Favourites are fetched as a single page sized to the total. For example, a total
                // of 23 asks for page 1 with 23 items. With a total of 0, the cache keeps its
                // previous results.
                if (MaterialPage.TotalCount > 0)
                {
                    PageResult<List<LibResouceAwaysResult>> favourites = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, MaterialPage.TotalCount, PathStore.GetDataDirectory());
                    ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(favourites.Data));
                }
                // The shown count is reset to 8, which is the page size LoadInnerResources
                // requests.
                ResourceCache.SetShownCount(8);
                Owner.ResultCountText.Text = MaterialPage.TotalCount.ToString();
                // Only one of the two footer panels is made visible here. The other keeps whatever
                // visibility it already had.
                if (MaterialPage.TotalPage > 1)
                {
                    Owner.LoadMorePanel.Visibility = Visibility.Visible;
                }
                else
                {
                    Owner.NoMorePanel.Visibility = Visibility.Visible;
                }
                // Each panel's Tag records the visibility that panel has right now.
                Owner.LoadMorePanel.Tag = Owner.LoadMorePanel.Visibility;
                Owner.NoMorePanel.Tag = Owner.NoMorePanel.Visibility;
                // The static flag is set before the loading overlays are hidden.
                MainWindow2.isLibraryLoaded = true;
                Owner.LoadingPanel.Visibility = Visibility.Collapsed;
                Owner.LoadingOverlay.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// InitializeOnUi moves AttachPreviewHandler onto the UI thread. That method subscribes the
        /// category preview handler and hides the end-of-list hint. Each call adds another
        /// subscription, so calling it twice runs the handler twice per click.
        /// </summary>
        private sealed class StackPanelBinder
        {
            public StackPanel TargetPanel;
            public MainWindow4 Owner;

            public void InitializeOnUi()
            {
                Owner.Dispatcher.Invoke(new Action(AttachPreviewHandler));
            }

            public void AttachPreviewHandler()
            {
                TargetPanel.PreviewMouseDown += new MouseButtonEventHandler(Owner.OnCategoryPanelPreviewMouseDown);
                Owner.EndOfListHint.Visibility = Visibility.Collapsed;
            }
        }

        private sealed partial class InnerResourcesLoader
        {
            public Dictionary<string, object> Parameters;
            public int PageIndex;
            public MainWindow4 Owner;
            public ListBox ResourceList;
            public StackPanel ContentPanel;
            public StackPanel StatusPanel;
            public Guid CategoryId;
            public Action OnLoaded;

            /// <summary>
            /// Fetches page PageIndex of eight resources for CategoryId on the calling thread. The
            /// state object then applies the result through the dispatcher.
            /// </summary>
            public void LoadInnerResources()
            {
                InnerResourcesState state = new InnerResourcesState();
                state.Parent = this;
                state.Result = LibResouce.GetInnerResources(AppState.GetCurrentUser().ID, CategoryId, PageIndex, 8, PathStore.GetDataDirectory());
                Owner.Dispatcher.Invoke(new Action(state.ApplyResult));
            }

            internal sealed partial class InnerResourcesState
            {
                public InnerResourcesLoader Parent;
                public PageResult<List<LibResouceAwaysResult>> Result;

                /// <summary>
                /// These holders only carry back references to the state and loader, with a
                /// collection or a single resource. They have no behaviour of their own.
                /// </summary>
                internal sealed class InnerResourcesItems
                {
                    public InnerResourcesState ResultHolder;
                    public InnerResourcesLoader Parent;
                    public ObservableCollection<LibResouceAwaysResult> Items;

                    internal sealed class InnerResourceItem
                    {
                        public InnerResourcesItems ItemsHolder;
                        public InnerResourcesState ResultHolder;
                        public InnerResourcesLoader Parent;
                        public LibResouceAwaysResult Resource;
                    }
                }
            }
        }

        private sealed partial class TaskListLoader
        {
            public Dictionary<string, object> Parameters;
            public MainWindow4 Owner;
            public ListBox TaskListBox;
            public StackPanel TaskPanel;
            public bool IsNextPage;
            public TextBlock PageText;
            public Action UpdateTaskListAction;

            /// <summary>
            /// Works out the page number from the stored parameter. Suppose the stored value is 2:
            /// a non-next-page load uses 3, and a next-page load uses 2. The entry must hold a
            /// boxed int, or the cast throws.
            /// </summary>
            public void LoadTaskList()
            {
                TaskListState state = new TaskListState();
                state.Parent = this;
                state.PageNumber = 0;
                if (!IsNextPage)
                {
                    state.PageNumber = (int)Parameters[StringDecoder.Decode(-2010404778)] + 1;
                }
                else
                {
                    state.PageNumber = (int)Parameters[StringDecoder.Decode(-2010404778)];
                }
                // The task list is fetched as page 1 of 100. TaskResponse, however, is built from
                // the in-memory GarnonexTaskList, and its Total is that list's count.
                state.TaskListResponse = RenderingRepository.getTaskList1(1, 100, StringDecoder.Decode(-2010401152), AppState.GetCurrentUser().ID, PathStore.GetPlaceholder());
                state.TaskResponse = new GarnonexResponse<GarnonexResponsePage<GarnonexTask>>();
                GarnonexResponsePage<GarnonexTask> page = new GarnonexResponsePage<GarnonexTask>();
                page.Items = publicSaveClass.GarnonexTaskList;
                page.Total = publicSaveClass.GarnonexTaskList.Count();
                state.TaskResponse.Data = page;
                // Both responses are applied together on the UI thread.
                Owner.Dispatcher.Invoke(new Action(state.ApplyTaskList));
            }

            internal sealed partial class TaskListState
            {
                public TaskListLoader Parent;
                public int PageNumber;
                public GarnonexResponse<GarnonexResponsePage<GarnonexTask>> TaskListResponse;
                public GarnonexResponse<GarnonexResponsePage<GarnonexTask>> TaskResponse;

                /// <summary>
                /// Each of these holders pairs a back reference with a single page index or task.
                /// Neither has any behaviour.
                /// </summary>
                internal sealed class TaskPageState
                {
                    public TaskListState Parent;
                    public TaskListLoader Owner;
                    public int Index;
                }

                internal sealed class TaskItemState
                {
                    public TaskListState Parent;
                    public TaskListLoader Owner;
                    public GarnonexTask Task;
                }
            }
        }

        private sealed partial class LibraryCategoryMatcher
        {
            public LibCategoryResult Category;
            public LibResouceAwaysResult Resource;
            public MainWindow4 Owner;
            public LibResouceAwaysResult Target;

            public bool MatchesFirstCategory(LibCategoryResult category)
            {
                return category.CategoryId == Target.FirstCategoryId;
            }

            public bool MatchesSecondCategory(LibCategoryResult category)
            {
                return category.CategoryId == Target.SecondCategoryId;
            }

            public bool MatchesMaterial(LibResouceAwaysResult resource)
            {
                return resource.MaterialId == Target.MaterialId;
            }
        }
    }
}
