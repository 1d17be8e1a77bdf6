/*
 * Nested helper types for the main window. An async routine runs an external command-line process
 * that downloads a render task's output, turns each line of its output into a capped progress
 * value, and then records success or failure on the task and on the shared lists in
 * publicSaveClass. A blocking socket loop passes text commands to handlers looked up in
 * MainWindow2.hostCommandFormats. Small holder classes carry a window reference into
 * Dispatcher.Invoke callbacks, list predicates and timer ticks, and async loaders resume through a
 * stored awaiter. State is shared through fields of the MainWindow4 owner, such as downloadLock
 * and timeoutTaskId, and through static loading flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
	public sealed partial class MainWindow4
	{
		private sealed partial class DownloadCommands
		{
			internal sealed partial class DownloadHandlers
			{
				internal partial struct DownloadStateMachine : IAsyncStateMachine
				{
					/// <summary>
					/// The body contains no await, so one call runs the whole download and then
					/// completes the builder. Only State -3 skips the work.
					/// </summary>
					void IAsyncStateMachine.MoveNext()
					{
						try
						{
							if (State != -3)
							{
								MainWindow4 window = Owner.Commands.Owner;
								GarnonexTask item = Owner.Item;
								string outputFileName = string.Empty;
								string localOutput = string.Empty;
								Random random = new Random();
								// Random.Next excludes its upper bound, so the first shown
								// progress is between 1 and 19. The bar therefore moves before any
								// real work starts.
								int initialProgress = random.Next(1, 20);
								item.downloadValue = initialProgress;
								item.downloadValueText = string.Concat(StringDecoder.Decode(-2010405751), initialProgress.ToString(), StringDecoder.Decode(-2010405736));
								if (item != null)
								{
									// Opens the server-side overtime record for this task. Each
									// exit-code branch below closes it through
									// updaterenderovertime with window.timeoutTaskId.
									RenderingRepository.addrenderovertime(item.id, AppState.GetCurrentUser().ID, 3);
									if (item.isOpen == 1)
									{
										// For open tasks the file name comes from the sub-task
										// list. The loop does not break, so the last entry whose
										// taskType matches wins. If nothing matches, the name
										// stays empty and no download happens.
										if (item.respRenderingTaskList != null && item.respRenderingTaskList.Count > 0)
										{
											for (int i = 0; i < item.respRenderingTaskList.Count; i++)
											{
												if (item.respRenderingTaskList[i].taskType == StringDecoder.Decode(-2010405728))
												{
													outputFileName = item.respRenderingTaskList[i].outputFileName;
												}
											}
										}
									}
									else
									{
										outputFileName = item.outputFileName;
									}
									localOutput = item.locationOutput;
								}
								// downloadLock serializes downloads. timeoutTaskId is a single
								// window-wide slot, so it must be set and cleared only while the
								// lock is held.
								lock (window.downloadLock)
								{
									window.timeoutTaskId = item.id;
									try
									{
										string outputDirectory = string.Empty;
										// With no output file name the whole download is skipped.
										// The task then keeps the random initial progress.
										if (!string.IsNullOrEmpty(outputFileName))
										{
											// A null localOutput leaves outputDirectory empty.
											if (localOutput != null)
											{
												outputDirectory = localOutput;
												if (outputDirectory.Contains(StringDecoder.Decode(-2010406649)))
												{
													// The prefix up to and including the first marker is
													// checked as a root. If that root does not exist, or
													// the marker is absent (else branch below), a folder
													// under the fixed drive with the most free space is
													// used and created if needed. If that lookup returns
													// empty, the original localOutput is kept.
													string drive = outputDirectory.Substring(0, outputDirectory.IndexOf(StringDecoder.Decode(-2010406649)) + 1);
													if (!Directory.Exists(drive))
													{
														string root = MainWindow2.GetFixedDriveWithMostSpace();
														if (!string.IsNullOrEmpty(root))
														{
															string fallbackDirectory = string.Concat(root, StringDecoder.Decode(-2010405709));
															if (!Directory.Exists(fallbackDirectory))
															{
																Directory.CreateDirectory(fallbackDirectory);
															}
															outputDirectory = fallbackDirectory;
														}
													}
												}
												else
												{
													string root = MainWindow2.GetFixedDriveWithMostSpace();
													if (!string.IsNullOrEmpty(root))
													{
														string fallbackDirectory = string.Concat(root, StringDecoder.Decode(-2010405709));
														if (!Directory.Exists(fallbackDirectory))
														{
															Directory.CreateDirectory(fallbackDirectory);
														}
														outputDirectory = fallbackDirectory;
													}
												}
											}
											// Progress drops to 3 before the external process
											// starts, replacing the random starting value.
											item.downloadValue = 3d;
											item.downloadValueText = StringDecoder.Decode(-2010405554);
											string platformArgument = string.Empty;
											// PlatForm 4 builds its argument from
											// RenderNetworkAddress and output_bid4. Other
											// platforms use only output_bid. In both cases
											// EnginetypeIsTyphoon chooses between two prefixes.
											if (item.PlatForm == 4)
											{
												if (publicSaveClass.EnginetypeIsTyphoon)
												{
													platformArgument = string.Concat(new object[] { StringDecoder.Decode(-2010405543), '"', StringDecoder.Decode(-2010405617), publicSaveClass.RenderNetworkAddress, StringDecoder.Decode(-2010405601), publicSaveClass.output_bid4, StringDecoder.Decode(-2010405599) });
												}
												else
												{
													platformArgument = string.Concat(new object[] { StringDecoder.Decode(-2010405543), '"', StringDecoder.Decode(-2010405584), publicSaveClass.RenderNetworkAddress, StringDecoder.Decode(-2010405426), publicSaveClass.output_bid4, StringDecoder.Decode(-2010405599) });
												}
											}
											else
											{
												if (publicSaveClass.EnginetypeIsTyphoon)
												{
													platformArgument = string.Concat(new object[] { StringDecoder.Decode(-2010405543), '"', StringDecoder.Decode(-2010405424), publicSaveClass.output_bid, StringDecoder.Decode(-2010405599) });
												}
												else
												{
													platformArgument = string.Concat(new object[] { StringDecoder.Decode(-2010405543), '"', StringDecoder.Decode(-2010405489), publicSaveClass.output_bid, StringDecoder.Decode(-2010405599) });
												}
											}
											// The process runs hidden, with stdin and stdout
											// redirected. The command is typed into its standard
											// input rather than passed as arguments.
											Process process = new Process();
											process.StartInfo.FileName = StringDecoder.Decode(-2010405444);
											process.StartInfo.UseShellExecute = false;
											process.StartInfo.CreateNoWindow = true;
											process.StartInfo.RedirectStandardOutput = true;
											process.StartInfo.RedirectStandardInput = true;
											process.Start();
											string commandFormat = string.Concat(new object[] { '"', StringDecoder.Decode(-2010404274), '"', StringDecoder.Decode(-2010404241), '"', StringDecoder.Decode(-2010411911), '"', StringDecoder.Decode(-2010404235), '"' });
											// Placeholders 0 to 3 take the current directory, the
											// platform argument, the directory and the file name.
											// Double quotes are stripped from the last two so they
											// cannot close the quotes the format puts around each
											// placeholder.
											string command = string.Format(commandFormat, Environment.CurrentDirectory, platformArgument, outputDirectory.Replace("\"", string.Empty), outputFileName.Replace("\"", string.Empty));
											process.StandardInput.WriteLine(command);
											// Setting AutoFlush also flushes the command line
											// already written. Each later WriteLine is sent at
											// once.
											process.StandardInput.AutoFlush = true;
											process.StandardInput.WriteLine(StringDecoder.Decode(-2010404231));
											process.StandardInput.WriteLine(StringDecoder.Decode(-2010404335));
											StreamReader output = process.StandardOutput;
											// The first output line is read and not counted toward
											// progress.
											string line = output.ReadLine();
											double progress = 0d;
											item.downloadValue = progress;
											// Each later line adds one point, capped at 98. For
											// example, 40 lines show 40 and 150 lines show 98; 100
											// is set only on success. The loop ends only when the
											// process closes its output.
											while (!output.EndOfStream)
											{
												line = output.ReadLine();
												// Lines without the marker are re-read as UTF-8 from
												// their default-code-page bytes before they are
												// logged.
												if (!line.Contains(StringDecoder.Decode(-2010404314)))
												{
													byte[] bytes = Encoding.Default.GetBytes(line);
													line = Encoding.UTF8.GetString(bytes);
												}
												if (progress < 98d)
												{
													progress++;
												}
												item.downloadValue = progress;
												item.downloadValueText = string.Concat(StringDecoder.Decode(-2010405751), progress.ToString(), StringDecoder.Decode(-2010405736));
												Logger.GetInstance().Log(string.Concat(StringDecoder.Decode(-2010404154), line));
											}
											process.WaitForExit();
											// The task name is the file name cut before the first
											// extension marker. With the marker at index 5, the
											// first five characters are kept.
											int extensionIndex = outputFileName.IndexOf(StringDecoder.Decode(-2010406529));
											string taskName = outputFileName.Substring(0, extensionIndex);
											// Exit code 0: the task is recorded for the user and
											// the overtime record is closed with status 1. The
											// item is marked 100 percent, file present, payment
											// status 2. It is then dropped from the payment,
											// pending-download and three completed-id lists.
											if (process.ExitCode == 0)
											{
												RenderingRepository.recordtask(AppState.GetCurrentUser().ID, taskName);
												if (window.timeoutTaskId > 0)
												{
													RenderingRepository.updaterenderovertime(window.timeoutTaskId.ToString(), 1, 3);
													window.timeoutTaskId = 0;
												}
												item.downloadValue = 100d;
												item.downloadValueText = StringDecoder.Decode(-2010404131);
												item.RenderingExistFile = true;
												item.PaymentStatus = 2;
												// FindLast updates or removes only the last entry
												// that matches the owner's predicate. Earlier
												// duplicates stay in the list.
												GarnonexTask paidTask = publicSaveClass.PaystatusTaskids.FindLast(new Predicate<GarnonexTask>(Owner.MatchPaymentTask));
												if (paidTask != null)
												{
													paidTask.PaymentStatus = 2;
													publicSaveClass.PaystatusTaskids.Remove(paidTask);
												}
												GarnonexTask pendingTask = publicSaveClass.NeedDownLoadId.FindLast(new Predicate<GarnonexTask>(Owner.MatchDownloadTask));
												if (pendingTask != null)
												{
													publicSaveClass.NeedDownLoadId.Remove(pendingTask);
												}
												publicSaveClass.completeTaskIds.Remove(item.id);
												publicSaveClass.completeTaskIds4.Remove(item.id);
												publicSaveClass.completeTaskIds9.Remove(item.id);
											}
											else if (process.ExitCode == 9)
											{
												// Exit code 9 closes the overtime record with status
												// 0, keeps the reached progress, sets payment status
												// 2 and shows an error dialog whose text comes from
												// a window resource.
												if (window.timeoutTaskId > 0)
												{
													RenderingRepository.updaterenderovertime(window.timeoutTaskId.ToString(), 0, 3);
													window.timeoutTaskId = 0;
												}
												item.downloadValue = progress;
												item.downloadValueText = StringDecoder.Decode(-2010404108);
												item.PaymentStatus = 2;
												GarnonexTask failedTask = publicSaveClass.PaystatusTaskids.FindLast(new Predicate<GarnonexTask>(Owner.MatchFailedTask));
												if (failedTask != null)
												{
													failedTask.PaymentStatus = 2;
												}
												MessageDialog.Show(MessageKind.Error, StringDecoder.Decode(-2010404108), StringDecoder.Decode(-2010404017), window.FindResource(StringDecoder.Decode(-2010404017)).ToString(), StringDecoder.Decode(-2010409853));
											}
											else
											{
												// Any other exit code is handled like code 9 but
												// shows no dialog.
												if (window.timeoutTaskId > 0)
												{
													RenderingRepository.updaterenderovertime(window.timeoutTaskId.ToString(), 0, 3);
													window.timeoutTaskId = 0;
												}
												item.downloadValue = progress;
												item.downloadValueText = StringDecoder.Decode(-2010404013);
												item.PaymentStatus = 2;
												GarnonexTask otherTask = publicSaveClass.PaystatusTaskids.FindLast(new Predicate<GarnonexTask>(Owner.MatchOtherTask));
												if (otherTask != null)
												{
													otherTask.PaymentStatus = 2;
												}
											}
										}
									}
									catch (Exception ex)
									{
										// Exceptions inside the lock are only logged, so the
										// method still reaches SetResult.
										Logger.GetInstance().Log(ex.Message);
									}
								}
							}
						}
						catch (Exception ex)
						{
							// Exceptions outside the inner try are handed to the builder. For an
							// async void builder they are raised on the captured context.
							State = -2;
							Builder.SetException(ex);
							return;
						}
						State = -2;
						Builder.SetResult();
					}

					[DebuggerHidden]
					void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
					{
						Builder.SetStateMachine(stateMachine);
					}
				}
			}
		}

		/// <summary>
		/// Serves one connection at a time: each client is accepted, answered once and closed
		/// before the next Accept.
		/// </summary>
		private sealed class CommandServer
		{
			public Socket Listener;

			public void Serve()
			{
				while (true)
				{
					// Accept blocks until a client connects. The loop has no exit condition, so
					// Serve runs on its caller's thread until an exception escapes.
					Socket client = Listener.Accept();
					try
					{
						byte[] buffer = new byte[1024];
						// The message is whatever a single Receive returns, at most 1024 bytes.
						int received = client.Receive(buffer);
						string message = Encoding.UTF8.GetString(buffer, 0, received);
						string[] separators = new string[] { StringDecoder.Decode(-2010411911) };
						// The first part is the command name and the rest are its arguments. For
						// parts [name, x, y] the handler receives [x, y]. An empty message or an
						// unknown name sends an empty reply.
						string[] parts = message.Split(separators, StringSplitOptions.RemoveEmptyEntries);
						string commandName = parts.Length > 0 ? parts[0] : string.Empty;
						Func<string[], string> handler;
						string reply = MainWindow2.hostCommandFormats.TryGetValue(commandName, out handler) ? handler.Invoke(parts.Skip(1).ToArray()) : string.Empty;
						buffer = Encoding.UTF8.GetBytes(reply);
						client.Send(buffer);
					}
					finally
					{
						// The client socket is closed even when the handler throws. That exception
						// then leaves Serve and ends the loop.
						client.Close();
					}
				}
			}
		}

		private sealed class ImageLoader
		{
			/// <summary>
			/// Item1 is the image to fill. Item2 runs after loading finishes.
			/// </summary>
			public Tuple<Image, Action> ImageCallback;
			public MainWindow4 Host;

			public void LoadImage()
			{
				Host.mainWindow.DownloadResource(ImageCallback.Item1, new Action(OnImageLoaded));
			}

			public void OnImageLoaded()
			{
				// The static flag is cleared before the callback runs, so the callback may start
				// another load.
				MainWindow4.isImageLoading = false;
				ImageCallback.Item2.Invoke();
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private struct WorksViewLoader : IAsyncStateMachine
		{
			/// <summary>
			/// -1 is a fresh start, 0 means suspended on the works-view request, and -2 means
			/// finished.
			/// </summary>
			public int State;
			public AsyncVoidMethodBuilder Builder;
			public MainWindow4 Owner;
			public object Argument;
			public Action RefreshAction;
			private TaskAwaiter<WorksViewResult> Awaiter;
			/// <summary>
			/// Holds the window across a suspension. It is cleared on resume so the struct does not
			/// keep it alive.
			/// </summary>
			private object SavedOwner;

			void IAsyncStateMachine.MoveNext()
			{
				try
				{
					if (State != -3)
					{
						MainWindow4 window;
						TaskAwaiter<WorksViewResult> awaiter;
						// State 0 means resuming after the works-view request completed. The
						// stored awaiter is taken and reset.
						if (State == 0)
						{
							window = (MainWindow4)SavedOwner;
							SavedOwner = null;
							awaiter = Awaiter;
							Awaiter = default(TaskAwaiter<WorksViewResult>);
							State = -1;
						}
						else
						{
							RefreshAction = null;
							window = Owner;
							awaiter = ToolRepository.GetWorksView(StringDecoder.Decode(-2010399321), AppState.GetCurrentUser().ID.ToString(), string.Empty).GetAwaiter();
							// If the request is not yet complete, the window and awaiter are saved
							// and the method returns. The builder calls MoveNext again with State
							// 0 when the result is ready.
							if (!awaiter.IsCompleted)
							{
								SavedOwner = window;
								State = 0;
								Awaiter = awaiter;
								Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
								return;
							}
						}
						WorksViewResult result = awaiter.GetResult();
						window.worksView = result;
						// ShowWorksView runs on the UI thread only when the result's State flag is
						// true. Otherwise the result is stored but nothing is shown.
						if (Owner.worksView.State)
						{
							if (RefreshAction == null)
							{
								RefreshAction = new Action(Owner.ShowWorksView);
							}
							Owner.Dispatcher.Invoke(RefreshAction);
						}
					}
				}
				catch (Exception ex)
				{
					State = -2;
					Builder.SetException(ex);
					return;
				}
				State = -2;
				Builder.SetResult();
			}

			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				Builder.SetStateMachine(stateMachine);
			}
		}

		private sealed partial class TaskListPanel
		{
			public Dictionary<string, object> Parameters;
			public MainWindow4 Owner;
			public ListBox TaskList;
			public StackPanel ContentPanel;
			public StackPanel PagePanel;
			public bool IsNextPage;
			public TextBlock PageText;
			public Action OnLoaded;

			/// <summary>
			/// Runs on the calling thread and blocks on the task-list request. Only applying the
			/// response is marshaled to the UI thread.
			/// </summary>
			public void LoadTasks()
			{
				TaskPageRequest request = new TaskPageRequest();
				request.Page = this;
				request.PageIndex = 0;
				// When IsNextPage is false, the stored page index is advanced by one (2 becomes
				// 3). Otherwise the stored index is reused as is (2 stays 2).
				if (!IsNextPage)
				{
					request.PageIndex = (int)Parameters[StringDecoder.Decode(-2010406376)] + 1;
				}
				else
				{
					request.PageIndex = (int)Parameters[StringDecoder.Decode(-2010406376)];
				}
				// Requests 10 entries per page with list type 1.
				request.Response = ToolRepository.GetTaskListV2(1, request.PageIndex, 10);
				Owner.Dispatcher.Invoke(new Action(request.ApplyResponse));
			}

			internal sealed partial class TaskPageRequest
			{
				public TaskListPanel Page;
				public int PageIndex;
				/// <summary>
				/// Filled before ApplyResponse is dispatched, which then reads it on the UI thread.
				/// </summary>
				public ToolRepository.TaskListResult Response;

				internal sealed class TaskPageCallback
				{
					public TaskPageRequest Request;
					public TaskListPanel Page;
					public ObservableCollection<TaskDetails> Tasks;
				}
			}
		}

		private sealed class ScrollPanelSetup
		{
			public StackPanel Panel;
			public MainWindow4 Owner;

			public void Initialize()
			{
				// The handler is attached and the loading panel hidden on the UI thread, so this
				// may be called from a worker thread.
				Owner.Dispatcher.Invoke(new Action(AttachHandlers));
			}

			public void AttachHandlers()
			{
				Panel.PreviewMouseDown += new MouseButtonEventHandler(Owner.OnWorksPanelPreviewMouseDown);
				Owner.worksLoadingPanel.Visibility = Visibility.Collapsed;
			}
		}

		private sealed class SelectionFilter
		{
			public MainWindow4 Owner;
			public Guid MaterialId;

			public bool Matches(ListBoxItem item)
			{
				// DataContext must be a LibResouceAwaysResult; any other type throws
				// InvalidCastException.
				return ((LibResouceAwaysResult)item.DataContext).MaterialId == MaterialId;
			}
		}

		private sealed partial class WorksRefresher
		{
			public WorksState Owner;
			public Dictionary<string, object> Parameters;

			/// <summary>
			/// Uses the same paging rule as LoadTasks under a different parameter key, with 5
			/// entries per page and a fixed status filter. The response code is logged before the
			/// response is applied on the UI thread.
			/// </summary>
			public void Refresh()
			{
				string status;
				RefreshState state = new RefreshState();
				state.Parent = this;
				state.Owner = Owner;
				state.PageIndex = 0;
				if (!Owner.IsNextPage)
				{
					state.PageIndex = (int)Parameters[StringDecoder.Decode(-2010404778)] + 1;
				}
				else
				{
					state.PageIndex = (int)Parameters[StringDecoder.Decode(-2010404778)];
				}
				status = StringDecoder.Decode(-2010401152);
				state.Response = RenderingRepository.getTaskList1(state.PageIndex, 5, status, AppState.GetCurrentUser().ID, PathStore.GetPlaceholder());
				Logger.GetInstance().Log(string.Concat(StringDecoder.Decode(-2010404817), state.Response.Code.ToString(), StringDecoder.Decode(-2010404654), status));
				Owner.Owner.Dispatcher.Invoke(new Action(state.ApplyResponse));
			}

			internal sealed partial class RefreshState
			{
				public WorksRefresher Parent;
				public WorksState Owner;
				public int PageIndex;
				public GarnonexResponse<GarnonexResponsePage<GarnonexTask>> Response;
				/// <summary>
				/// A static cache for the ordering key used when applying the response.
				/// </summary>
				private static Func<GarnonexTask, int> SortKey;
			}
		}

		private sealed class OwnerTag
		{
			public MainWindow4 Owner;
			public object Tag;
		}

		[StructLayout(LayoutKind.Auto)]
		private struct ClientTokenLoader : IAsyncStateMachine
		{
			public int State;
			public AsyncVoidMethodBuilder Builder;
			public MainWindow4 Owner;
			public object Sender;
			public EventArgs Args;
			public ClientTokenResult Token;
			private TaskAwaiter<ClientTokenResult> Awaiter;
			private object SavedState;

			/// <summary>
			/// Any failure from the token request or from HandleClientToken is caught by the inner
			/// try. The token state is set to false and logged, so the builder still completes
			/// normally.
			/// </summary>
			void IAsyncStateMachine.MoveNext()
			{
				try
				{
					if (State != -3)
					{
						try
						{
							TaskAwaiter<ClientTokenResult> awaiter;
							if (State == 0)
							{
								awaiter = Awaiter;
								Awaiter = default(TaskAwaiter<ClientTokenResult>);
								State = -1;
							}
							else
							{
								// The loading flag is set and progress is shown at 20 before the
								// request, and only on the first entry, not on resume.
								MainWindow4.isTokenLoading = true;
								Owner.SetLoadingProgress(20);
								// The request sends the current user's token and a value from the
								// loaded settings.
								awaiter = ToolRepository.GetClientToken(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]).GetAwaiter();
								if (!awaiter.IsCompleted)
								{
									State = 0;
									Awaiter = awaiter;
									Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
									return;
								}
							}
							ClientTokenResult result = awaiter.GetResult();
							Token = result;
							Owner.HandleClientToken(Token);
						}
						catch (Exception ex)
						{
							Owner.SetTokenState(false);
							Logger.GetInstance().Log(ex);
						}
					}
				}
				catch (Exception ex)
				{
					State = -2;
					Builder.SetException(ex);
					return;
				}
				State = -2;
				Builder.SetResult();
			}

			[DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				Builder.SetStateMachine(stateMachine);
			}
		}

		private sealed class ItemSelection
		{
			public LibResouceAwaysResult Material;
			public MainWindow4 Owner;

			/// <summary>
			/// Marshals removal of the captured material to the UI thread.
			/// </summary>
			public void Dispatch()
			{
				Owner.Dispatcher.Invoke(new Action(Select));
			}

			public void Select()
			{
				Owner.RemoveSelectedResource(Material.MaterialId);
			}
		}

		/// <summary>
		/// A plain holder for one window's handle, title and class name. As a struct it is copied
		/// on assignment.
		/// </summary>
		public struct WindowInfo
		{
			private IntPtr Handle;
			private string Title;
			private string ClassName;

			public IntPtr GetHandle()
			{
				return Handle;
			}

			public void SetHandle(IntPtr handle)
			{
				Handle = handle;
			}

			public string GetTitle()
			{
				return Title;
			}

			public void SetTitle(string title)
			{
				Title = title;
			}

			public string GetClassName()
			{
				return ClassName;
			}

			public void SetClassName(string className)
			{
				ClassName = className;
			}
		}

		private sealed class ToolFilter
		{
			public MainWindow4 Owner;
			public Tool Tool;

			/// <summary>
			/// Matches tools that share the captured tool's UsingId, for use as a list predicate.
			/// </summary>
			public bool Matches(Tool tool)
			{
				return tool.UsingId == Tool.UsingId;
			}
		}

		private sealed class ItemUpdater
		{
			public ItemHolder Owner;
			public ListState State;
			public int Index;

			/// <summary>
			/// Sets the flag on the item at Index, then reassigns ItemsSource on the primary or
			/// secondary list and calls UpdateLayout so the change is redrawn.
			/// </summary>
			public void SetUpdating()
			{
				State.Items[Index].IsUpdate = true;
				if (State.IsPrimaryList)
				{
					State.Owner.primaryTaskList.ItemsSource = State.Items;
					State.Owner.primaryTaskList.UpdateLayout();
				}
				else
				{
					State.Owner.secondaryTaskList.ItemsSource = State.Items;
					State.Owner.secondaryTaskList.UpdateLayout();
				}
			}

			public void ClearUpdating()
			{
				// Mirror of SetUpdating: clears the flag and refreshes the same list in the same
				// way.
				State.Items[Index].IsUpdate = false;
				if (State.IsPrimaryList)
				{
					State.Owner.primaryTaskList.ItemsSource = State.Items;
					State.Owner.primaryTaskList.UpdateLayout();
				}
				else
				{
					State.Owner.secondaryTaskList.ItemsSource = State.Items;
					State.Owner.secondaryTaskList.UpdateLayout();
				}
			}
		}

		private sealed class TimerHandler
		{
			public string SearchText;
			public MainWindow4 Owner;

			/// <summary>
			/// Runs the search with the captured text. It then stops the timer and nulls the field,
			/// so each timer fires once.
			/// </summary>
			public void OnTick(object sender, EventArgs e)
			{
				Owner.SearchTools(SearchText);
				Owner.searchTimer.Stop();
				Owner.searchTimer = null;
			}
		}

		private sealed class WindowEnumerator
		{
			public IntPtr Found;

			/// <summary>
			/// Called once per window during enumeration. One 256-character buffer is reused for
			/// title and class, so longer text is cut to that capacity.
			/// </summary>
			public bool FindWindowCallback(IntPtr handle, int lParam)
			{
				WindowInfo info = default(WindowInfo);
				StringBuilder buffer = new StringBuilder(256);
				info.SetHandle(handle);
				NativeWindow.GetWindowText(handle, buffer, buffer.Capacity);
				info.SetTitle(buffer.ToString());
				NativeWindow.GetClassName(handle, buffer, buffer.Capacity);
				info.SetClassName(buffer.ToString());
				// Returning true keeps the enumeration going. If several windows share the class,
				// the last one seen is stored.
				if (info.GetClassName() == StringDecoder.Decode(-2010399937))
				{
					Found = handle;
				}
				return true;
			}
		}

		private sealed class UploadStatusUpdater
		{
			public UploadCheckResult Result;
			public MainWindow4 Owner;

			public void Update()
			{
				// int.Parse throws if the data is not a number.
				int count = int.Parse(Result.data);
				if (count <= 0)
				{
					Owner.uploadBadge.Visibility = Visibility.Collapsed;
					Owner.lastUploadCount = 0;
				}
				else
				{
					// The flag flips only when the count changes. For example, going from 3 to 5
					// flips it, while 5 followed by 5 leaves it as is.
					if (Owner.lastUploadCount != count)
					{
						if (!Owner.uploadBadgeFlag)
						{
							Owner.uploadBadgeFlag = true;
						}
						else
						{
							Owner.uploadBadgeFlag = false;
						}
					}
					Owner.lastUploadCount = count;
					Owner.uploadBadge.Visibility = Visibility.Visible;
					// Badge width grows with the digit count: 20 for 1 to 9, 23 for 10 to 99, and
					// 25 with a fixed text instead of the number from 100 up.
					if (count < 10)
					{
						Owner.uploadCountText.Text = count.ToString();
						Owner.uploadCountBorder.Width = 20d;
					}
					else if (count < 100)
					{
						Owner.uploadCountText.Text = count.ToString();
						Owner.uploadCountBorder.Width = 23d;
					}
					else
					{
						Owner.uploadCountText.Text = StringDecoder.Decode(-2010405757);
						Owner.uploadCountBorder.Width = 25d;
					}
				}
			}
		}

		private sealed class FileUpdateContext
		{
			public object Sender;

			public void ReadTag()
			{
				// Only a Button sender has its Tag read; other senders do nothing.
				Button button = Sender as Button;
				if (button != null)
				{
					_ = button.Tag;
				}
			}
		}

		private sealed class SendCompletion
		{
			public Socket Socket;

			public void EndSend(IAsyncResult result)
			{
				// Completes a send started with BeginSend on this socket. EndSend rethrows any
				// send error in this callback.
				Socket.EndSend(result);
			}
		}

		private sealed class PreviewHandler
		{
			public StackPanel Panel;
			public MainWindow4 Owner;

			public void Initialize()
			{
				// The same pattern as ScrollPanelSetup, but for the library panel and its loading
				// indicator.
				Owner.Dispatcher.Invoke(new Action(AttachHandlers));
			}

			public void AttachHandlers()
			{
				Panel.PreviewMouseDown += new MouseButtonEventHandler(Owner.OnLibraryPanelPreviewMouseDown);
				Owner.libraryLoadingPanel.Visibility = Visibility.Collapsed;
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct CommentsLoader : IAsyncStateMachine
		{
			/// <summary>
			/// The same state convention as the other loaders: -1 fresh, 0 awaiting the comments
			/// result, -2 finished.
			/// </summary>
			public int State;
			public AsyncVoidMethodBuilder Builder;
			public object Owner;
			public string Text;
			public CommentsResult Result;
			private TaskAwaiter<CommentsResult> Awaiter;
			private object SavedState;
		}
	}
}
