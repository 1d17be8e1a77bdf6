/*
 * Moves the main window's data loading off the UI thread and back onto it. The loader Load methods
 * read or set a page number in a shared state dictionary, fetch that page from a repository or an
 * in-memory list, and pass a page object to the window's Dispatcher to apply it. Async state
 * machines run a latency check over three URLs, a tool search and the full tool load, and send UI
 * work back through Dispatcher.Invoke. Small matcher classes each hold one id for predicate
 * lookups, and the process activators look for a process with a stored id and post follow-up work
 * to the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class MainWindow4 : Window, IComponentConnector, IStyleConnector
    {
		private partial struct SpeedTestStateMachine : IAsyncStateMachine
		{
			/// <summary>
			/// Has no await, so one call does all the work and no state is saved between calls;
			/// only state -3 skips it. The three latency measurements run one after another on the
			/// calling thread, and an exception from any step, including the dialog, is handed to
			/// the builder.
			/// </summary>
			void IAsyncStateMachine.MoveNext()
			{
				int num = this.state;
				try
				{
					if (num != -3)
					{
						Dictionary<string, double> timings = new Dictionary<string, double>();
						TimeSpan firstTime = MainWindow2.MeasureLatency(publicSaveClass.DUrl, 10405);
						timings.Add(StringDecoder.Decode(-2010399314), firstTime.TotalMilliseconds);
						TimeSpan secondTime = MainWindow2.MeasureLatency(publicSaveClass.YUrl, 10405);
						timings.Add(StringDecoder.Decode(-2010399309), secondTime.TotalMilliseconds);
						TimeSpan thirdTime = MainWindow2.MeasureLatency(publicSaveClass.LUrl, 10405);
						timings.Add(StringDecoder.Decode(-2010399304), thirdTime.TotalMilliseconds);
						string message = StringDecoder.Decode(-2010406323);
						string fastest = string.Empty;
						// Three Add calls come before this check, so the branch is taken whenever
						// execution gets here; a duplicate decoded key would make Add throw before
						// reaching it.
						if (!(timings == null || timings.Count <= 0))
						{
							int position = 1;
							// The selector delegate is built once and cached in a static field, so
							// later runs reuse it.
							if (MainWindow4.timeSelector == null)
							{
								MainWindow4.timeSelector = new Func<KeyValuePair<string, double>, double>(MainWindow4.GetLineTime);
							}
							// Entries come out in ascending order of the value GetLineTime
							// returns, and OrderBy keeps insertion order for ties. For example,
							// timings of 120, 45 and 300 ms give the second key first, so it
							// becomes the fastest.
							IEnumerator<KeyValuePair<string, double>> enumerator = timings.OrderBy(MainWindow4.timeSelector).GetEnumerator();
							try
							{
								while (enumerator.MoveNext())
								{
									KeyValuePair<string, double> current = enumerator.Current;
									// The counter only picks out the first, that is the fastest,
									// entry; every key is still appended to the message in sorted
									// order.
									if (position == 1)
									{
										fastest = current.Key;
									}
									message = message + current.Key + StringDecoder.Decode(-2010411911);
									position++;
								}
							}
							finally
							{
								if (enumerator != null)
								{
									enumerator.Dispose();
								}
							}
							message = message + StringDecoder.Decode(-2010406274) + fastest + StringDecoder.Decode(-2010406379);
						}
						// The speed-test control is re-enabled on the UI thread before the dialog
						// is shown; the dialog call itself is not sent through the Dispatcher.
						this.owner.Dispatcher.Invoke(new Action(this.owner.EnableSpeedTest));
						MessageDialog.Show(MessageKind.Information, message, StringDecoder.Decode(-2010409853));
					}
				}
				catch (Exception exception)
				{
					this.state = -2;
					this.builder.SetException(exception);
					return;
				}
				this.state = -2;
				this.builder.SetResult();
			}

			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				this.builder.SetStateMachine(stateMachine);
			}
		}

		private sealed partial class FavoritesLoader
		{
			/// <summary>
			/// Shared paging state, keyed by decoded strings and holding boxed ints; the else
			/// branch of Load unboxes the value as int, so the key must already be set.
			/// </summary>
			public Dictionary<string, object> state;

			/// <summary>
			/// Set by the reload branch of Load and reused unchanged by later calls that take the
			/// else branch.
			/// </summary>
			public int pageSize;

			public MainWindow4 owner;

			public ListBox listBox;

			public StackPanel firstPanel;

			public StackPanel secondPanel;

			public TextBlock textBlock;

			public Action callback;

			/// <summary>
			/// The reload branch grows the page size to cover the items already shown. With a shown
			/// count of 20, 20 / 8 gives 2 (or 2.5), the increment gives 3 (or 3.5), and the int
			/// cast gives 24 either way. A count below 8 gives a single 8-item page. The count is
			/// then reset to 8, so the next call takes the else branch.
			/// </summary>
			public void Load()
			{
				FavoritesPage page = new FavoritesPage();
				page.loader = this;
				if (ResourceCache.GetShownCount() != 8)
				{
					double pageCount = ResourceCache.GetShownCount() / 8;
					if (pageCount < 1.0)
					{
						pageCount = 1.0;
					}
					else
					{
						pageCount++;
					}
					this.pageSize = (int)pageCount * 8;
					page.pageIndex = 1;
					ResourceCache.SetShownCount(8);
					page.result = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, page.pageIndex, this.pageSize, PathStore.GetDataDirectory());
					// The list is cleared only on this reload path and before ApplyPage runs, so
					// the fetched page replaces what was shown instead of being appended to it.
					this.owner.Dispatcher.Invoke(new Action(page.ClearList));
					// Records the page count as the current page, so the next call requests page
					// pageCount + 1 with the enlarged pageSize.
					this.state[StringDecoder.Decode(-2010406200)] = (int)pageCount;
				}
				else
				{
					// Advances one page from the stored value. The unboxing cast throws if the key
					// is missing or holds a non-int.
					page.pageIndex = (int)this.state[StringDecoder.Decode(-2010406200)] + 1;
					page.result = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, page.pageIndex, this.pageSize, PathStore.GetDataDirectory());
					this.state[StringDecoder.Decode(-2010406200)] = page.pageIndex;
				}
				this.owner.Dispatcher.Invoke(new Action(page.ApplyPage));
			}

			internal sealed partial class FavoritesPage
			{
				public FavoritesLoader loader;

				public int pageIndex;

				public PageResult<List<LibResouceAwaysResult>> result;

				internal sealed class FavoritesItems
				{
					public FavoritesPage page;

					public FavoritesLoader loader;

					public ObservableCollection<LibResouceAwaysResult> items;
				}
			}
		}

		/// <summary>
		/// Hooks the library panel's preview mouse handler and hides its loading panel on the UI
		/// thread; each call adds one more subscription.
		/// </summary>
		private sealed class PreviewHandlerAttacher
		{
			public StackPanel panel;

			public MainWindow4 owner;

			public void AttachOnDispatcher()
			{
				this.owner.Dispatcher.Invoke(new Action(this.Attach));
			}

			public void Attach()
			{
				this.panel.PreviewMouseDown += this.owner.OnLibraryPanelPreviewMouseDown;
				this.owner.libraryLoadingPanel.Visibility = Visibility.Collapsed;
			}
		}

		private sealed class ListItemMaterialMatcher
		{
			public MainWindow4 owner;

			public Guid materialId;

			/// <summary>
			/// The cast throws if the item's DataContext is not a LibResouceAwaysResult.
			/// </summary>
			public bool Matches(ListBoxItem item)
			{
				return ((LibResouceAwaysResult)item.DataContext).MaterialId == this.materialId;
			}
		}

		private sealed partial class TaskListPageLoader
		{
			public Dictionary<string, object> state;

			public MainWindow4 owner;

			public ListBox listBox;

			public StackPanel firstPanel;

			public StackPanel secondPanel;

			/// <summary>
			/// True reloads the stored page; false requests the next one.
			/// </summary>
			public bool keepPage;

			public TextBlock textBlock;

			public Action callback;

			/// <summary>
			/// Fetches five tasks per page and hands the response to ApplyPage on the UI thread.
			/// The stored page number is read but not written back here.
			/// </summary>
			public void Load()
			{
				TaskListPage page = new TaskListPage();
				page.loader = this;
				if (!this.keepPage)
				{
					page.pageIndex = (int)this.state[StringDecoder.Decode(-2010404778)] + 1;
				}
				else
				{
					page.pageIndex = (int)this.state[StringDecoder.Decode(-2010404778)];
				}
				page.response = RenderingRepository.getTaskList1(page.pageIndex, 5, StringDecoder.Decode(-2010409853), AppState.GetCurrentUser().ID, PathStore.GetPlaceholder());
				this.owner.Dispatcher.Invoke(new Action(page.ApplyPage));
			}

			internal sealed partial class TaskListPage
			{
				public TaskListPageLoader loader;

				public int pageIndex;

				public GarnonexResponse<GarnonexResponsePage<GarnonexTask>> response;

				/// <summary>
				/// Static, so a selector cached here is shared by every TaskListPage.
				/// </summary>
				private static Func<GarnonexTask, int> taskIdSelector;
			}
		}

		private sealed class FavoriteMarkHandler
		{
			public OwnerTag context;

			public Image image;

			public void MarkOnDispatcher()
			{
				this.context.Owner.Dispatcher.Invoke(new Action(this.Mark));
			}

			public void Mark()
			{
				// The context's Tag must be an Image; the marker is found by name in that image's
				// name scope.
				Image marker = (Image)((Image)this.context.Tag).FindName(StringDecoder.Decode(-2010406214));
				LibResouceAwaysResult data = (LibResouceAwaysResult)this.image.Tag;
				// Flags the resource as downloaded before the marker is made visible.
				this.context.Owner.SetDownloaded(data, true);
				marker.Visibility = Visibility.Visible;
			}
		}

		private sealed class FavoriteUnmarkHandler
		{
			public Image image;

			public LibResouceAwaysResult resource;

			public MainWindow4 owner;

			public void UnmarkOnDispatcher()
			{
				this.owner.Dispatcher.Invoke(new Action(this.Unmark));
			}

			public void Unmark()
			{
				// The category item is highlighted first. The marker is then looked up through the
				// grandparent of the image, which must be a Grid.
				this.owner.HighlightCategoryItem(this.resource.MaterialId);
				Image marker = (Image)((Grid)VisualTreeHelperEx.GetParent(this.image.Parent)).FindName(StringDecoder.Decode(-2010406060));
				marker.Visibility = Visibility.Visible;
				this.owner.SetDownloaded((LibResouceAwaysResult)this.image.Tag, false);
			}
		}

		/// <summary>
		/// Pairs a System.Drawing image with an integer index; the accessors set and return the
		/// fields with no checks.
		/// </summary>
		public sealed class IndexedImage
		{
			private int index;

			private System.Drawing.Image image;

			public int GetIndex()
			{
				return this.index;
			}

			public void SetIndex(int value)
			{
				this.index = value;
			}

			public System.Drawing.Image GetImage()
			{
				return this.image;
			}

			public void SetImage(System.Drawing.Image value)
			{
				this.image = value;
			}
		}

		private sealed partial class ToolSearcher
		{
			public MainWindow4 owner;

			public string searchText;

			/// <summary>
			/// A case-insensitive substring test done by lower-casing both strings with the current
			/// culture. An empty searchText matches every name, and a null one throws.
			/// </summary>
			public bool MatchesSearch(Tool tool)
			{
				return tool.Name.ToLower().Contains(this.searchText.ToLower());
			}

			/// <summary>
			/// Same test as MatchesSearch.
			/// </summary>
			public bool MatchesSearchSecond(Tool tool)
			{
				return tool.Name.ToLower().Contains(this.searchText.ToLower());
			}

			/// <summary>
			/// Same test as MatchesSearch.
			/// </summary>
			public bool MatchesSearchThird(Tool tool)
			{
				return tool.Name.ToLower().Contains(this.searchText.ToLower());
			}

			/// <summary>
			/// Starts the async search and returns at its first incomplete await. Exceptions go to
			/// AsyncVoidMethodBuilder, which raises them on the captured synchronization context
			/// instead of to the caller.
			/// </summary>
			[DebuggerStepThrough]
			[AsyncStateMachine(typeof(SearchStateMachine))]
			public void Search(object sender)
			{
				SearchStateMachine stateMachine = default(SearchStateMachine);
				stateMachine.searcher = this;
				stateMachine.sender = sender;
				stateMachine.builder = AsyncVoidMethodBuilder.Create();
				stateMachine.state = -1;
				AsyncVoidMethodBuilder builder = stateMachine.builder;
				builder.Start(ref stateMachine);
			}

			/// <summary>
			/// Failure path: drops the cached result and unbinds the result list. It runs through
			/// the Dispatcher because it touches a control.
			/// </summary>
			private void ClearResults()
			{
				this.owner.toolSearchResult = null;
				this.owner.toolSearchList.ItemsSource = null;
			}

			[StructLayout(LayoutKind.Auto)]
			internal struct SearchStateMachine : IAsyncStateMachine
			{
				public int state;

				public AsyncVoidMethodBuilder builder;

				public ToolSearcher searcher;

				public object sender;

				public Action successAction;

				public Action failureAction;

				public SearchResultHolder holder;

				/// <summary>
				/// Holds the pending awaiter while the machine is suspended in state 0.
				/// </summary>
				private TaskAwaiter<ToolSearch> searchAwaiter;

				/// <summary>
				/// Keeps the holder across the await, because locals do not survive the suspension.
				/// </summary>
				private object pendingHolder;

				void IAsyncStateMachine.MoveNext()
				{
					try
					{
						int num = this.state;
						if (num != -3)
						{
							SearchResultHolder currentHolder;
							TaskAwaiter<ToolSearch> awaiter;
							// State -1 is the first entry and starts the request; state 0 resumes
							// after the awaited search completes.
							if (num != 0)
							{
								this.successAction = null;
								this.failureAction = null;
								this.holder = new SearchResultHolder();
								this.holder.searcher = this.searcher;
								currentHolder = this.holder;
								awaiter = ToolRepository.GetSearchTools(AppState.GetCurrentUser().Token, this.searcher.searchText, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]).GetAwaiter();
								// If the search already finished, execution falls straight through
								// to GetResult without suspending.
								if (!awaiter.IsCompleted)
								{
									this.pendingHolder = currentHolder;
									this.state = 0;
									this.searchAwaiter = awaiter;
									this.builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
									return;
								}
							}
							else
							{
								currentHolder = (SearchResultHolder)this.pendingHolder;
								this.pendingHolder = null;
								awaiter = this.searchAwaiter;
								this.searchAwaiter = default(TaskAwaiter<ToolSearch>);
								// Returns to the running state so that a later exception or
								// completion sets -2 from here.
								this.state = -1;
							}
							currentHolder.result = awaiter.GetResult();
							// this.holder and currentHolder are the same object, so the result
							// just stored is the one tested.
							if (!this.holder.result.status)
							{
								// On a failed status, the server's info text is logged and the
								// results are cleared on the UI thread.
								Logger.GetInstance().Log(this.holder.result.info);
								Dispatcher dispatcher = this.searcher.owner.Dispatcher;
								if (this.failureAction == null)
								{
									this.failureAction = new Action(this.searcher.ClearResults);
								}
								dispatcher.Invoke(this.failureAction);
							}
							else
							{
								Dispatcher dispatcher2 = this.searcher.owner.Dispatcher;
								if (this.successAction == null)
								{
									this.successAction = new Action(this.holder.ShowResults);
								}
								// Invoke blocks this continuation until ShowResults finishes on
								// the UI thread.
								dispatcher2.Invoke(this.successAction);
							}
						}
					}
					catch (Exception exception)
					{
						this.state = -2;
						this.builder.SetException(exception);
						return;
					}
					this.state = -2;
					this.builder.SetResult();
				}

				[DebuggerHidden]
				void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
				{
					this.builder.SetStateMachine(stateMachine);
				}
			}

			internal sealed partial class SearchResultHolder
			{
				public ToolSearcher searcher;

				public ToolSearch result;
			}
		}

		private sealed class TaskIdMatcher
		{
			public TaskIdScope context;

			public int taskId;

			public bool Matches(GarnonexTask task)
			{
				return task.id == this.taskId;
			}
		}

		private sealed class DelayedTextHandler
		{
			public string text;

			public MainWindow4 owner;

			/// <summary>
			/// A one-shot tick: the search runs first, then the window's timer is stopped and
			/// cleared. If SearchTools throws, the stop and clear lines are not reached.
			/// </summary>
			public void OnTick(object sender, EventArgs e)
			{
				this.owner.SearchTools(this.text);
				this.owner.searchTimer.Stop();
				this.owner.searchTimer = null;
			}
		}

		private sealed partial class ProcessWindowActivator
		{
			internal sealed partial class FirstProcessState
			{
				public ProcessWindowActivator activator;

				/// <summary>
				/// Set when a process with the stored id is found; read by ActivateIfRunning on the
				/// dispatcher.
				/// </summary>
				public bool isRunning;
			}

			internal sealed partial class SecondProcessState
			{
				public ProcessWindowActivator activator;

				/// <summary>
				/// Main module path of the matched process, or empty when none matches.
				/// </summary>
				public string fileName;

				public bool isRunning;
			}

			internal sealed partial class ThirdProcessState
			{
				public ProcessWindowActivator activator;

				public bool isRunning;
			}

			public int processId;

			public MainWindow4 owner;

			/// <summary>
			/// Scans processes by a decoded name for the stored id, then queues ActivateIfRunning
			/// without waiting for it. An empty process list leaves isRunning false.
			/// </summary>
			public void FindFirstProcess()
			{
				FirstProcessState found = new FirstProcessState();
				found.activator = this;
				Process[] processes = Process.GetProcessesByName(StringDecoder.Decode(-2010398963));
				found.isRunning = false;
				for (int i = 0; i < processes.Length; i++)
				{
					if (processes[i].Id == this.processId)
					{
						found.isRunning = true;
					}
				}
				Application.Current.Dispatcher.BeginInvoke(new Action(found.ActivateIfRunning), new object[0]);
			}

			public void FindSecondProcess()
			{
				SecondProcessState found = new SecondProcessState();
				found.activator = this;
				found.fileName = string.Empty;
				Process[] processes = Process.GetProcessesByName(StringDecoder.Decode(-2010406747));
				found.isRunning = false;
				for (int i = 0; i < processes.Length; i++)
				{
					if (processes[i].Id == this.processId)
					{
						// Reading MainModule touches the other process, so the path is taken only
						// for the matching id.
						found.fileName = processes[i].MainModule.FileName;
						found.isRunning = true;
					}
				}
				Application.Current.Dispatcher.BeginInvoke(new Action(found.ActivateIfRunning), new object[0]);
			}

			public void ActivateOnDispatcher()
			{
				this.owner.Dispatcher.Invoke(new Action(this.ActivateWindow));
			}

			public void FindThirdProcess()
			{
				ThirdProcessState found = new ThirdProcessState();
				found.activator = this;
				Process[] processes = Process.GetProcessesByName(StringDecoder.Decode(-2010405950));
				found.isRunning = false;
				for (int i = 0; i < processes.Length; i++)
				{
					if (processes[i].Id == this.processId)
					{
						found.isRunning = true;
					}
				}
				Application.Current.Dispatcher.BeginInvoke(new Action(found.ActivateIfRunning), new object[0]);
			}

			/// <summary>
			/// Looks up the main window handle of the process with the stored id. A match passes
			/// the handle to the owning main window; no match shows a warning built from a window
			/// resource.
			/// </summary>
			public void ActivateWindow()
			{
				bool found = false;
				IntPtr handle = new IntPtr(0);
				Process[] processes = Process.GetProcessesByName(StringDecoder.Decode(-2010406731));
				for (int i = 0; i < processes.Length; i++)
				{
					Process process = processes[i];
					if (process.Id == this.processId)
					{
						handle = process.MainWindowHandle;
						found = true;
					}
				}
				if (found)
				{
					this.owner.mainWindow.NotifyHostWindow(handle);
				}
				else
				{
					MessageDialog.Show(MessageKind.Warning, this.owner.FindResource(StringDecoder.Decode(-2010406586)).ToString(), null);
				}
			}
		}

		private sealed class AbortTaskContext
		{
			public GarnonexTask task;

			/// <summary>
			/// Compares ids only, so task must be set before this is used as a predicate.
			/// </summary>
			public bool Matches(GarnonexTask candidate)
			{
				return candidate.id == this.task.id;
			}
		}

		private sealed class DeleteTaskContext
		{
			public GarnonexTask task;

			/// <summary>
			/// Compares ids only, so task must be set before this is used as a predicate.
			/// </summary>
			public bool Matches(GarnonexTask candidate)
			{
				return candidate.id == this.task.id;
			}
		}

		private sealed class AdvertImageHolder
		{
			public AdverImageResult Result;

			public MainWindow4 Owner;

			public void ShowAdvert()
			{
				// A successful result makes the first grid row 50 px taller (180 against 130) to
				// fit the 50 px banner. This branch is the only place here that sets
				// isAdvertShown, and only ever to true.
				if (this.Result.status)
				{
					this.Owner.RootGrid.RowDefinitions[0].Height = new GridLength(180.0);
					this.Owner.AdvertBanner.Height = 50.0;
					this.Owner.isAdvertShown = true;
				}
				else
				{
					this.Owner.RootGrid.RowDefinitions[0].Height = new GridLength(130.0);
					this.Owner.AdvertBanner.Height = 0.0;
				}
				// These lines run on both branches, so the first data item is read even when
				// status is false.
				this.Owner.AdvertBanner.Tag = StringHelper.FirstItem<AdverImageData>(this.Result.Data).url;
				this.Owner.AdvertBanner.ToolTip = StringHelper.FirstItem<AdverImageData>(this.Result.Data).ad_name;
				this.Owner.AdvertBanner.Source = StringHelper.FirstItem<AdverImageData>(this.Result.Data).picture;
			}
		}

		/// <summary>
		/// Same as PreviewHandlerAttacher but for the works panel; each call adds one more
		/// subscription.
		/// </summary>
		private sealed class SecondaryPreviewHandlerAttacher
		{
			public StackPanel panel;

			public MainWindow4 owner;

			public void AttachOnDispatcher()
			{
				this.owner.Dispatcher.Invoke(new Action(this.Attach));
			}

			public void Attach()
			{
				this.panel.PreviewMouseDown += this.owner.OnWorksPanelPreviewMouseDown;
				this.owner.worksLoadingPanel.Visibility = Visibility.Collapsed;
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private struct LoadToolsStateMachine : IAsyncStateMachine
		{
			public int state;

			public AsyncVoidMethodBuilder builder;

			public MainWindow4 owner;

			public object sender;

			public Action failureAction;

			public Func<Task> backgroundTask;

			public Action completedAction;

			public Action errorAction;

			/// <summary>
			/// Holds the pending awaiter while the machine is suspended in state 0.
			/// </summary>
			private TaskAwaiter<ToolKits> toolsAwaiter;

			/// <summary>
			/// Keeps the owner across the await in the same way as pendingHolder in the search
			/// machine.
			/// </summary>
			private object pendingOwner;

			void IAsyncStateMachine.MoveNext()
			{
				try
				{
					int num = this.state;
					if (num != -3)
					{
						// The delegate caches are cleared only on first entry, so resuming after
						// the await does not reset them.
						if (num != 0)
						{
							this.failureAction = null;
							this.backgroundTask = null;
							this.completedAction = null;
							this.errorAction = null;
						}
						// This inner try catches request and UI failures, including one from
						// GetResult, so they are shown and logged instead of reaching the builder.
						try
						{
							MainWindow4 target;
							TaskAwaiter<ToolKits> awaiter;
							if (num != 0)
							{
								// The tool panel is prepared before the request is issued.
								this.owner.PrepareToolPanel();
								target = this.owner;
								awaiter = ToolRepository.GetAllTool(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]).GetAwaiter();
								if (!awaiter.IsCompleted)
								{
									this.pendingOwner = target;
									this.state = 0;
									this.toolsAwaiter = awaiter;
									this.builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
									return;
								}
							}
							else
							{
								target = (MainWindow4)this.pendingOwner;
								this.pendingOwner = null;
								awaiter = this.toolsAwaiter;
								this.toolsAwaiter = default(TaskAwaiter<ToolKits>);
								this.state = -1;
							}
							target.toolKits = awaiter.GetResult();
							if (!this.owner.toolKits.status)
							{
								Dispatcher dispatcher = this.owner.Dispatcher;
								if (this.failureAction == null)
								{
									this.failureAction = new Action(this.owner.ShowToolLoadFailure);
								}
								dispatcher.Invoke(this.failureAction);
							}
							else
							{
								// On success the kits are cached under the current user's id, and
								// the notices are taken from the same response.
								this.owner.toolKitCache[AppState.GetCurrentUser().ID] = this.owner.toolKits;
								this.owner.notices = this.owner.toolKits.Notices;
								this.owner.ShowToolKits();
							}
							// This sequence runs for both success and failure status, refreshing
							// the panel before and after notices, history and search are reset.
							this.owner.RefreshToolPanel();
							this.owner.ShowNotices();
							this.owner.ShowHistories(this.owner.GetToolHistory().Histories);
							this.owner.ClearToolSearch();
							this.owner.RefreshToolPanel();
							TaskFactory factory = Task.Factory;
							if (this.backgroundTask == null)
							{
								this.backgroundTask = new Func<Task>(this.owner.DownloadToolIconsAsync);
							}
							// Fire-and-forget: the Func<Task> overload returns a nested task that
							// is not awaited, so icon download and cache writing run on the thread
							// pool while the UI load ends.
							factory.StartNew(this.backgroundTask);
							Task.Factory.StartNew(new Action(this.owner.CacheToolKits));
							Dispatcher dispatcher2 = this.owner.Dispatcher;
							if (this.completedAction == null)
							{
								this.completedAction = new Action(this.owner.EndToolLoad);
							}
							dispatcher2.Invoke(this.completedAction);
							// Cleared only after EndToolLoad has returned on the UI thread.
							this.owner.isToolLoading = false;
						}
						catch (Exception ex)
						{
							Dispatcher dispatcher3 = this.owner.Dispatcher;
							if (this.errorAction == null)
							{
								this.errorAction = new Action(this.owner.ShowToolLoadFailure);
							}
							dispatcher3.Invoke(this.errorAction);
							Logger.GetInstance().Log(ex);
						}
					}
				}
				catch (Exception exception)
				{
					this.state = -2;
					this.builder.SetException(exception);
					return;
				}
				this.state = -2;
				this.builder.SetResult();
			}

			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				this.builder.SetStateMachine(stateMachine);
			}
		}

		private sealed partial class CachedFavoritesLoader
		{
			/// <summary>
			/// Read with the same key as the favorites and recommend loaders; the stored value is
			/// not updated here.
			/// </summary>
			public Dictionary<string, object> state;

			public MainWindow4 owner;

			public ListBox listBox;

			public StackPanel firstPanel;

			public StackPanel secondPanel;

			public TextBlock textBlock;

			public Action callback;

			public void Load()
			{
				CachedPage page = new CachedPage();
				page.loader = this;
				page.pageIndex = (int)this.state[StringDecoder.Decode(-2010406200)] + 1;
				page.items = null;
				page.pageCount = 0;
				// Slicing and counting happen under one lock, so the page and the count come from
				// the same list. ToList copies the slice before the lock is released.
				lock (MainWindow2.libraryLock)
				{
					// Eight items per page. With 20 resources and page 3, it skips 16 and takes 4;
					// the count is 20 / 8 = 2, and the remainder of 4 raises it to 3.
					page.items = MainWindow2.libraryResources.Skip((page.pageIndex - 1) * 8).Take(8).ToList();
					page.pageCount = MainWindow2.libraryResources.Count / 8;
					if (MainWindow2.libraryResources.Count % 8 > 0)
					{
						page.pageCount++;
					}
				}
				this.owner.Dispatcher.Invoke(new Action(page.ApplyPage));
			}

			internal sealed partial class CachedPage
			{
				public CachedFavoritesLoader loader;

				public int pageIndex;

				public List<LibResouceAwaysResult> items;

				public int pageCount;

				internal sealed class CachedPageItems
				{
					public CachedPage page;

					public CachedFavoritesLoader loader;

					public ObservableCollection<LibResouceAwaysResult> items;
				}
			}
		}

		private sealed partial class RecommendLoader
		{
			public Dictionary<string, object> state;

			public MainWindow4 owner;

			public ListBox listBox;

			public StackPanel firstPanel;

			public StackPanel secondPanel;

			public TextBlock textBlock;

			public Action callback;

			public void Load()
			{
				RecommendPage page = new RecommendPage();
				page.loader = this;
				// Requests the next page of 16 recommended resources; the stored page number is
				// not advanced here.
				page.pageIndex = (int)this.state[StringDecoder.Decode(-2010406200)] + 1;
				page.result = LibResouce.GetRecommend(page.pageIndex, 16, PathStore.GetDataDirectory(), AppState.GetCurrentUser().ID);
				this.owner.Dispatcher.Invoke(new Action(page.ApplyPage));
			}

			internal sealed partial class RecommendPage
			{
				public RecommendLoader loader;

				public int pageIndex;

				public PageResult<List<LibResouceAwaysResult>> result;

				internal sealed class RecommendItems
				{
					public RecommendPage page;

					public RecommendLoader loader;

					public ObservableCollection<LibResouceAwaysResult> items;
				}
			}
		}

		private sealed class ResourceIdMatcher
		{
			public Guid materialId;

			/// <summary>
			/// A predicate over resources that compares the material id held in this object.
			/// </summary>
			public bool Matches(LibResouceAwaysResult resource)
			{
				return resource.MaterialId == this.materialId;
			}
		}

		private sealed partial class KeywordLoader
		{
			public Dictionary<string, object> state;

			public MainWindow4 owner;

			public ListBox listBox;

			public StackPanel firstPanel;

			public StackPanel secondPanel;

			/// <summary>
			/// True keeps the stored page, false advances it, matching the meaning of the flag in
			/// TaskListPageLoader.
			/// </summary>
			public bool keepPage;

			/// <summary>
			/// Carried with the same list, panel, text block and callback references that the other
			/// loaders hold.
			/// </summary>
			public string keyword;

			public TextBlock textBlock;

			public Action callback;
		}
	}
}
