/*
 * Runs the material library side of the main window: it sends one-word commands to a connected
 * plug-in through SendToPlugIn, handles clicks on material tiles, keeps the per-subcategory
 * download counts in the category list up to date, docks the window at the top edge of the screen,
 * and starts the reload and notice timers. Tile handlers read the tile's LibResouceAwaysResult
 * from the Image or ImageViewer Tag and build a small state object that points back to this
 * window. They then pass that object's callback to ImageLoadQueue, to a background Task or to the
 * Dispatcher. Shared state includes categoryList, isDocked, currentTop, the two DispatcherTimer
 * fields and poolCallback.
 */
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace App.Views
{
	public sealed partial class MainWindow2 : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
	{
		/// <summary>
		/// Plain wrapper over currentTop. HideWindow saves the window's Top here just before
		/// sliding it off-screen.
		/// </summary>
		public double CurrentTop
		{
			get
			{
				return currentTop;
			}
			set
			{
				currentTop = value;
			}
		}

		#region Functions
		private string QueryHostValue(string key)
		{
			// the plug-in answers through SocketChannel.MessageReceived: this gives the question sent, or empty when no plug-in is connected
			string question = "get " + key;
			return SendToPlugIn(question) ? question : string.Empty;
		}

		/// <summary>
		/// Each host helper prefixes a fixed verb. For example, text "abc" becomes the command
		/// "text abc". The bool returned by SendToPlugIn is dropped, so these callers never learn
		/// that no plug-in is connected.
		/// </summary>
		public void SendHostText(string text)
		{
			SendToPlugIn("text " + text);
		}

		public void SendHostReady()
		{
			SendToPlugIn("ready");
		}

		private void SendHostShowPage()
		{
			SendToPlugIn("show");
		}

		private void SendHostHidePage()
		{
			SendToPlugIn("hide");
		}

		private void SendHostRefresh()
		{
			SendToPlugIn("refresh");
		}

		private void SendHostSave()
		{
			SendToPlugIn("save");
		}

		private void SendHostLoadData()
		{
			SendToPlugIn("load");
		}

		private void SendHostStart()
		{
			SendToPlugIn("start");
		}

		/// <summary>
		/// The message and notice variants append the argument after one space as is, so an
		/// argument containing spaces becomes the rest of the command line.
		/// </summary>
		private void SendHostMessage(string message)
		{
			SendToPlugIn("message " + message);
		}

		private void SendHostNotice(string notice)
		{
			SendToPlugIn("notice " + notice);
		}

		private void SendHostStop()
		{
			SendToPlugIn("stop");
		}

		private void SendHostReset()
		{
			SendToPlugIn("reset");
		}

		private void SendHostClose()
		{
			SendToPlugIn("close");
		}

		#endregion

		#region Methods
		/// <summary>
		/// Finds the top-level category by resource.CategoryId among categoryList.Items, then the
		/// subcategory by SubCategoryId. It returns quietly if either is missing, before touching
		/// any count. Otherwise it lowers the count and finds the listed entry through
		/// MatchesTileResource.
		/// </summary>
		private void DecrementDownloadCount(LibResouceAwaysResult resource)
		{
			LibCategoryResult parentCategory = categoryList.Items.Cast<LibCategoryResult>().FirstOrDefault((LibCategoryResult x) => x.CategoryId == resource.CategoryId);
			CategoryClickState state = new CategoryClickState();
			state.TileResource = resource;
			state.Main = this;
			if (parentCategory == null)
			{
				return;
			}
			state.SubCategory = parentCategory.SubCategories.FirstOrDefault((LibCategoryResult x) => x.CategoryId == state.TileResource.SubCategoryId);
			if (state.SubCategory == null)
			{
				return;
			}
			state.SubCategory.DownloadMaterialCount--;
			state.Listed = state.SubCategory.Datas.FirstOrDefault(new Func<LibResouceAwaysResult, bool>(state.MatchesTileResource));
			// Dispatcher.Invoke runs MarkNotDownloaded synchronously on the window's thread, so
			// this method returns only after it finishes.
			this.Dispatcher.Invoke(new Action(state.MarkNotDownloaded));
		}

		/// <summary>
		/// Acts when clickArgs is null (a call from code) or the left button is down. Marking the
		/// event handled keeps enclosing elements from reacting to the same click. Progress is
		/// shown first, then the image and its OnDownloaded callback are queued together as one
		/// pair.
		/// </summary>
		private void EnqueueImageClick(object clickedImage, MouseButtonEventArgs clickArgs)
		{
			ImageClickState state = new ImageClickState();
			state.ClickedImage = clickedImage;
			state.Main = this;
			if (clickArgs == null || clickArgs.LeftButton == MouseButtonState.Pressed)
			{
				if (clickArgs != null)
				{
					clickArgs.Handled = true;
				}
				this.ShowDownloadProgress((Image)clickedImage);
				ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image)clickedImage, new Action(state.OnDownloaded)));
			}
		}

		/// <summary>
		/// Same flow as EnqueueImageClick, but the click context is wrapped in an ImageClickTask,
		/// and that task's OnDownloaded is queued.
		/// </summary>
		private void EnqueueMaterialClick(object clickedImage, MouseButtonEventArgs clickArgs)
		{
			MaterialClickContext clickContext = new MaterialClickContext();
			clickContext.ClickedImage = clickedImage;
			clickContext.Main = this;
			if (clickArgs == null || clickArgs.LeftButton == MouseButtonState.Pressed)
			{
				ImageClickTask task = new ImageClickTask();
				task.Clicked = clickContext;
				if (clickArgs != null)
				{
					clickArgs.Handled = true;
				}
				task.TileImage = (Image)clickContext.ClickedImage;
				this.ShowDownloadProgress(task.TileImage);
				ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image)clickContext.ClickedImage, new Action(task.OnDownloaded)));
			}
		}

		/// <summary>
		/// Changes the subcategory count by +1 or -1 and then writes the new MaterialCountShow
		/// straight into the count TextBlock of the matching row. It goes back to the tree because
		/// the row text is set here rather than refreshed by binding. It returns early only when
		/// the category or subcategory data is missing.
		/// </summary>
		private void UpdateCategoryBadge(LibResouceAwaysResult resource, bool downloaded)
		{
			LibCategoryResult parentCategory = categoryList.Items.Cast<LibCategoryResult>().FirstOrDefault((LibCategoryResult x) => x.CategoryId == resource.CategoryId);
			if (parentCategory == null)
			{
				return;
			}
			LibCategoryResult subCategory
				= parentCategory.SubCategories.FirstOrDefault((LibCategoryResult x) => x.CategoryId == resource.SubCategoryId);
			if (subCategory == null)
			{
				return;
			}
			if (downloaded)
			{
				subCategory.DownloadMaterialCount++;
			}
			else
			{
				subCategory.DownloadMaterialCount--;
			}
			// Builds one container per index so the category row can be matched by reference
			// equality of its DataContext with parentCategory. ContainerFromIndex gives null for
			// rows that have no generated container.
			List<ListBoxItem> source = (from i in Enumerable.Range(0, this.categoryList.ItemContainerGenerator.Items.Count)
										select (ListBoxItem)this.categoryList.ItemContainerGenerator.ContainerFromIndex(i))
				.ToList<ListBoxItem>();
			ListBoxItem categoryItem = source.FirstOrDefault((ListBoxItem i) => (LibCategoryResult)i.DataContext == parentCategory);

			// Depends on the category item template. The nested subcategory ListBox is the first
			// ListBox under the first child of the row's first child, and First throws
			// InvalidOperationException if that shape changes.
			ListBox listBox = VisualTreeHelperEx.FindChildren<ListBox>(VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(categoryItem).First()).First()).First();
			List<ListBoxItem> subCategoryItems = (from i in Enumerable.Range(0, listBox.ItemContainerGenerator.Items.Count)
										 select (ListBoxItem)listBox.ItemContainerGenerator.ContainerFromIndex(i)).ToList<ListBoxItem>();
			ListBoxItem listBoxItem = subCategoryItems.FirstOrDefault((ListBoxItem i) => (LibCategoryResult)i.DataContext == subCategory);

			// Also template-bound: the count TextBlock is looked up by name inside the StackPanel
			// that is the first child of the row's first child.
			TextBlock materialCountText = (TextBlock)((StackPanel)VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(listBoxItem).First()).First()).FindName(StringDecoder.Decode(-2010406180));
			materialCountText.Text = subCategory.MaterialCountShow;
		}

		/// <summary>
		/// Same pattern as EnqueueImageClick, with ImageTapState supplying the callback.
		/// </summary>
		private void EnqueueImageTap(object clickedImage, MouseButtonEventArgs clickArgs)
		{
			ImageTapState state = new ImageTapState();
			state.ClickedImage = clickedImage;
			state.Main = this;
			if (clickArgs == null || clickArgs.LeftButton == MouseButtonState.Pressed)
			{
				if (clickArgs != null)
				{
					clickArgs.Handled = true;
				}
				this.ShowDownloadProgress((Image)clickedImage);
				ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image)clickedImage, new Action(state.OnDownloaded)));
			}
		}

		/// <summary>
		/// Shows progress, takes the resource from image.Tag, and finds the progress bar among the
		/// descendants of the tile panel's parent and the progress panel by name. Mode 2 first
		/// deletes the material's folder recursively on this thread. For example, MaterialId 42
		/// maps to Path.Combine(dataDirectory, "42"). If that fails, it shows an error, restores
		/// the tile and returns without running DeleteFolder or the Done callback.
		/// </summary>
		private void ClearCachedMaterial(Image image, Action action, int i)
		{
			FolderDeleteState state = new FolderDeleteState();
			state.Done = action;
			state.Mode = i;
			state.Main = this;
			this.ShowDownloadProgress(image);
			state.TileResource = (LibResouceAwaysResult)image.Tag;
			state.Progress = VisualTreeHelperEx.FindChildren<ProgressBar>(((StackPanel)image.Parent).Parent).FirstOrDefault();
			state.ProgressPanel = (StackPanel)image.FindName(StringDecoder.Decode(-2010403658));
			if (state.Mode == 2)
			{
				try
				{
					Directory.Delete(Path.Combine(PathStore.GetDataDirectory(), state.TileResource.MaterialId.ToString()), true);
				}
				catch
				{
					MessageDialog.Show(MessageKind.Error, StringDecoder.Decode(-2010403487), null);
					state.Progress.Visibility = Visibility.Collapsed;
					state.ProgressPanel.Visibility = Visibility.Collapsed;
					image.Visibility = Visibility.Visible;
					return;
				}
			}
			try
			{
				// Both modes end here. The empty catch covers only scheduling the task; exceptions
				// thrown inside DeleteFolder surface on the task, not in this method.
				Task.Factory.StartNew(new Action(state.DeleteFolder));
			}
			catch { }
		}

		/// <summary>
		/// Clears IsCollected on the tile's resource before anything else, collects the same
		/// progress bar and panel as ClearCachedMaterial, then runs HideProgress on a background
		/// task.
		/// </summary>
		private void StartDownloadTask(Image image, Action action, int i)
		{
			DownloadContext state = new DownloadContext();
			state.Done = action;
			state.Main = this;
			this.ShowDownloadProgress(image);
			LibResouceAwaysResult libResouceAwaysResult = (LibResouceAwaysResult)image.Tag;
			libResouceAwaysResult.IsCollected = false;
			state.Progress = VisualTreeHelperEx.FindChildren<ProgressBar>(((StackPanel)image.Parent).Parent).FirstOrDefault();
			state.ProgressPanel = (StackPanel)image.FindName(StringDecoder.Decode(-2010403658));
			try
			{
				Task.Factory.StartNew(new Action(state.HideProgress));
			}
			catch { }
		}

		/// <summary>
		/// Acts only on a left-button press and marks it handled before asking. The answer is read
		/// from MessageDialog.Confirmed after Show returns. On confirmation it runs mode 1 of
		/// ClearCachedMaterial, which skips the synchronous folder delete.
		/// </summary>
		private void HandleDownloadClick(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			DownloadClickState state = new DownloadClickState();
			state.Main = this;
			e.Handled = true;
			MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010403556), null);
			if (!MessageDialog.Confirmed)
			{
				return;
			}
			Image image = (Image)sender;
			state.TileResource = (LibResouceAwaysResult)image.Tag;
			this.ClearCachedMaterial(image, new Action(state.OnDeleted), 1);
		}

		/// <summary>
		/// Same confirmation and mode 1 path as HandleDownloadClick, with RetryClickState.OnDeleted
		/// as the completion callback.
		/// </summary>
		private void HandleRetryClick(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			RetryClickState state = new RetryClickState();
			state.Main = this;
			e.Handled = true;
			MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010403556), null);
			if (!MessageDialog.Confirmed)
			{
				return;
			}
			Image image = (Image)sender;
			state.TileResource = (LibResouceAwaysResult)image.Tag;
			this.ClearCachedMaterial(image, new Action(state.OnDeleted), 1);
		}

		/// <summary>
		/// Uses mode 2, so the material folder is removed synchronously before the background step.
		/// The image is also kept in the state for use by OnDeleted.
		/// </summary>
		private void HandleCancelClick(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			CancelClickState state = new CancelClickState();
			state.Main = this;
			e.Handled = true;
			MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010403556), null);
			if (!MessageDialog.Confirmed)
			{
				return;
			}
			state.TileImage = (Image)sender;
			state.TileResource = (LibResouceAwaysResult)state.TileImage.Tag;
			this.ClearCachedMaterial(state.TileImage, new Action(state.OnDeleted), 2);
		}

		/// <summary>
		/// Clears the local IsCollected flag before calling LibResouce.SetShouchange with the
		/// current user's ID, the material ID and 2. The favourites refresh then runs synchronously
		/// on the UI thread.
		/// </summary>
		private void HandleCollectionRemove(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			CollectionRemoveState state = new CollectionRemoveState();
			state.Main = this;
			e.Handled = true;
			MessageDialog.Show(MessageKind.Question, StringDecoder.Decode(-2010403556), null);
			if (!MessageDialog.Confirmed)
			{
				return;
			}
			Image image = (Image)sender;
			state.TileResource = (LibResouceAwaysResult)image.Tag;
			state.TileResource.IsCollected = false;
			LibResouce.SetShouchange(AppState.GetCurrentUser().ID, state.TileResource.MaterialId, 2);
			this.Dispatcher.Invoke(new Action(state.RefreshFavourites));
		}

		/// <summary>
		/// The sender is an ImageViewer whose parent Grid holds the progress panel and the download
		/// image, both found by name. The page gets the large cover URL, file state, IDs and
		/// favourite flag. Its OnDownload callback queues a download through the state object. The
		/// view switches to ListBorder, hides ErrorBorder and sets the window width to 710 before
		/// showing the page in ContentFrame.
		/// </summary>
		private void OpenMaterialDetail(object sender, MouseButtonEventArgs e)
		{
			DetailOpenState state = new DetailOpenState();
			state.Main = this;
			e.Handled = true;
			ImageViewer viewer = (ImageViewer)sender;
			Grid grid = (Grid)viewer.Parent;
			StackPanel panel = (StackPanel)grid.FindName(StringDecoder.Decode(-2010403658));
			state.DownloadImage = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
			LibResouceAwaysResult item = (LibResouceAwaysResult)viewer.Tag;
			ResourceDetailPage page = new ResourceDetailPage(item.LargeCoverPathUrl, panel, item.ExistFile, item.MaterialId, state.DownloadImage, false, true, false, item.IsCollected, this, item);
			page.OnDownload = new Action(state.QueueDownload);
			ListBorder.Visibility = Visibility.Visible;
			ErrorBorder.Visibility = Visibility.Collapsed;
			this.Width = 710d;
			ContentFrame.Content = page;
		}

		/// <summary>
		/// Identical to OpenMaterialDetail except that PreviewOpenState supplies the download
		/// callback.
		/// </summary>
		private void OpenMaterialPreview(object sender, MouseButtonEventArgs e)
		{
			PreviewOpenState state = new PreviewOpenState();
			state.Main = this;
			e.Handled = true;
			ImageViewer viewer = (ImageViewer)sender;
			Grid grid = (Grid)viewer.Parent;
			StackPanel panel = (StackPanel)grid.FindName(StringDecoder.Decode(-2010403658));
			state.DownloadImage = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
			LibResouceAwaysResult item = (LibResouceAwaysResult)viewer.Tag;
			ResourceDetailPage page = new ResourceDetailPage(item.LargeCoverPathUrl, panel, item.ExistFile, item.MaterialId, state.DownloadImage, false, true, false, item.IsCollected, this, item);
			page.OnDownload = new Action(state.QueueDownload);
			ListBorder.Visibility = Visibility.Visible;
			ErrorBorder.Visibility = Visibility.Collapsed;
			this.Width = 710d;
			ContentFrame.Content = page;
		}

		/// <summary>
		/// Identical to OpenMaterialDetail except that InfoOpenState supplies the download
		/// callback.
		/// </summary>
		private void OpenMaterialInfo(object sender, MouseButtonEventArgs e)
		{
			InfoOpenState state = new InfoOpenState();
			state.Main = this;
			e.Handled = true;
			ImageViewer viewer = (ImageViewer)sender;
			Grid grid = (Grid)viewer.Parent;
			StackPanel panel = (StackPanel)grid.FindName(StringDecoder.Decode(-2010403658));
			state.DownloadImage = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
			LibResouceAwaysResult item = (LibResouceAwaysResult)viewer.Tag;
			ResourceDetailPage page = new ResourceDetailPage(item.LargeCoverPathUrl, panel, item.ExistFile, item.MaterialId, state.DownloadImage, false, true, false, item.IsCollected, this, item);
			page.OnDownload = new Action(state.QueueDownload);
			ListBorder.Visibility = Visibility.Visible;
			ErrorBorder.Visibility = Visibility.Collapsed;
			this.Width = 710d;
			ContentFrame.Content = page;
		}

		/// <summary>
		/// Differs from the other openers in passing true as the third bool to ResourceDetailPage.
		/// OnDownload goes straight to OnFullDetailClosed, with no state object.
		/// </summary>
		private void OpenMaterialDetailFull(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			ImageViewer viewer = (ImageViewer)sender;
			Grid grid = (Grid)viewer.Parent;
			StackPanel panel = (StackPanel)grid.FindName(StringDecoder.Decode(-2010403658));
			Image cover = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
			LibResouceAwaysResult item = (LibResouceAwaysResult)viewer.Tag;
			ResourceDetailPage page = new ResourceDetailPage(item.LargeCoverPathUrl, panel, item.ExistFile, item.MaterialId, cover, false, true, true, item.IsCollected, this, item);
			page.OnDownload = new Action(OnFullDetailClosed);
			ListBorder.Visibility = Visibility.Visible;
			ErrorBorder.Visibility = Visibility.Collapsed;
			this.Width = 710d;
			ContentFrame.Content = page;
		}

		/// <summary>
		/// Stores the current cursor position in activeSession through HostMessenger.GetCursorPos,
		/// then hides jobMenuGrid.
		/// </summary>
		private void CloseOverlay(object sender, MouseButtonEventArgs e)
		{
			HostMessenger.GetCursorPos(out activeSession);
			jobMenuGrid.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Undocks on mouse entry: moves the window to Top -5, drops Topmost and clears isDocked.
		/// The isDocked guard keeps repeated events from moving it again.
		/// </summary>
		private void RevealWindow(object sender, MouseEventArgs e)
		{
			if (isDocked)
			{
				Top = -5d;
				Topmost = false;
				isDocked = false;
			}
		}

		/// <summary>
		/// Docks only when not already docked and the window sits within 20 pixels of the screen
		/// top, negative values included. It moves the window up so that 1 pixel stays visible;
		/// with ActualHeight 600, Top becomes -599. Topmost keeps that sliver above other windows.
		/// </summary>
		private void HideWindow(object sender, MouseEventArgs e)
		{
			if (!isDocked && Top <= 20d)
			{
				CurrentTop = Top;
				Top = -this.ActualHeight + 1d;
				Topmost = true;
				isDocked = true;
			}
		}

		/// <summary>
		/// Wraps the GetKitTools result in its default collection view and applies it on the UI
		/// thread through ShowTools. Any exception is logged through Logger and not rethrown.
		/// </summary>
		private void LoadMaterialsView()
		{
			try
			{
				RefreshState state = new RefreshState();
				state.Main = this;
				state.ToolsView = CollectionViewSource.GetDefaultView(this.GetKitTools());
				this.Dispatcher.Invoke(new Action(state.ShowTools));
			}
			catch (Exception ex)
			{
				Logger.GetInstance().Log(ex);
			}
		}

		/// <summary>
		/// Swaps visibility between the clicked image and a sibling found by name in the same
		/// StackPanel. ShowAltImageOverlay does the reverse swap with a different sibling name.
		/// </summary>
		public void ShowImageOverlay(object sender, MouseButtonEventArgs e)
		{
			Image image = (Image)sender;
			Image other = (Image)((StackPanel)image.Parent).FindName(StringDecoder.Decode(-2010394037));
			image.Visibility = Visibility.Collapsed;
			other.Visibility = Visibility.Visible;
		}

		public void ShowAltImageOverlay(object sender, MouseButtonEventArgs e)
		{
			Image image = (Image)sender;
			Image other = (Image)((StackPanel)image.Parent).FindName(StringDecoder.Decode(-2010394011));
			other.Visibility = Visibility.Visible;
			image.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Navigates only when the TextBlock's Tag has non-blank text, passing true as the second
		/// argument to NavigateTo.
		/// </summary>
		private void OpenTagLink(object sender, MouseButtonEventArgs e)
		{
			TextBlock textBlock = sender as TextBlock;
			if (textBlock.Tag != null && !string.IsNullOrWhiteSpace(textBlock.Tag.ToString()))
			{
				NavigateTo(textBlock.Tag.ToString(), true);
			}
		}

		/// <summary>
		/// Animates a named element's property from 0 to -32 over a duration parsed from a decoded
		/// string, and calls OnLayoutTimerTick when it completes. Begin(this) uses the window's
		/// name scope, so the target name must be registered in this window.
		/// </summary>
		private void StartScrollAnimation()
		{
			DoubleAnimation animation = new DoubleAnimation();
			animation.From = 0d;
			animation.To = -32d;
			animation.Duration = new Duration(TimeSpan.Parse(StringDecoder.Decode(-2010394052)));
			animation.Completed += new EventHandler(OnLayoutTimerTick);
			Storyboard.SetTargetName(animation, StringDecoder.Decode(-2010393920));
			Storyboard.SetTargetProperty(animation, new PropertyPath(StringDecoder.Decode(-2010393903), new object[0]));
			new Storyboard { Children = { animation } }.Begin(this);
		}

		/// <summary>
		/// Rotates through the notices: returns the name and url of the entry after the one named
		/// name, wrapping to the first. With names A, B, C: "B" gives C, "C" gives A, and an
		/// unknown "Z" gives A. A null or empty list gives null and an empty url.
		/// </summary>
		private string GetNextNoticeName(string name, out string url)
		{
			if (GetNotices() == null || GetNotices().Count == 0)
			{
				url = string.Empty;
				return null;
			}
			Notice current = null;
			foreach (Notice notice in GetNotices())
			{
				if (name == notice.Ad_Name)
				{
					current = notice;
					break;
				}
			}
			if (current == null)
			{
				url = GetNotices().First().url;
				return GetNotices().First().Ad_Name;
			}
			int index = GetNotices().IndexOf(current);
			if (index < GetNotices().Count - 1)
			{
				url = GetNotices()[index + 1].url;
				return GetNotices()[index + 1].Ad_Name;
			}
			url = GetNotices().First().url;
			return GetNotices().First().Ad_Name;
		}

		/// <summary>
		/// int.Parse throws FormatException when the configured value is not an integer, even if
		/// the timer already exists. The timer is built only once and ticks every 10 seconds; the
		/// parsed seconds go to the state object for OnReloadTick.
		/// </summary>
		private void StartRefreshTimer()
		{
			TimerState state = new TimerState();
			state.Main = this;
			state.IntervalSeconds = int.Parse(ConfigLoader.settings[StringDecoder.Decode(-2010393879)]);
			if (carouselTimer == null)
			{
				carouselTimer = new DispatcherTimer();
				carouselTimer.Tick += new EventHandler(state.OnReloadTick);
				carouselTimer.Interval = TimeSpan.FromMilliseconds(10000d);
				carouselTimer.Start();
			}
		}

		/// <summary>
		/// Caches the delegate for the static LoadFavouritesCache on first use. Every call queues
		/// it on the thread pool again, with a null state argument.
		/// </summary>
		public void QueueBackgroundWork()
		{
			if (poolCallback == null)
			{
				poolCallback = new WaitCallback(MainWindow2.LoadFavouritesCache);
			}
			ThreadPool.QueueUserWorkItem(poolCallback);
		}

		/// <summary>
		/// The null check creates the timer once, so repeated calls neither add another Tick
		/// handler nor restart it. OnNoticeTick runs every 3 seconds.
		/// </summary>
		private void StartNoticeTicker()
		{
			if (noticeTickerTimer == null)
			{
				noticeTickerTimer = new DispatcherTimer();
				noticeTickerTimer.Tick += new EventHandler(OnNoticeTick);
				noticeTickerTimer.Interval = TimeSpan.FromMilliseconds(3000d);
				noticeTickerTimer.Start();
			}
		}

		/// <summary>
		/// An empty INI value means no setting exists yet. It is treated as false and a default
		/// value is written back, so later runs find a value. Otherwise StringExtention.ToBool
		/// decides.
		/// </summary>
		private void LoadAutoStartSetting()
		{
			string value = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409911), AppState.appDataPath);
			if (value == string.Empty)
			{
				autoStartEnabled = false;
				IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010409911), StringDecoder.Decode(-2010393982), AppState.appDataPath);
			}
			else
			{
				autoStartEnabled = StringExtention.ToBool(value);
			}
			if (autoStartEnabled)
			{
				// StartNew with a Func<Task> yields a Task<Task>. The outer task completes once
				// AddAutoStart returns its task, not when that inner task finishes.
				Task.Factory.StartNew<Task>(new Func<Task>(AddAutoStart));
			}
			else
			{
				Task.Factory.StartNew(new Action(RemoveAutoStart));
			}
		}

		/// <summary>
		/// The reverse of the detail openers: it hides ListBorder and shows ErrorBorder at width
		/// 710. It then shows the recommended tools grid over the coupon summary and swaps the
		/// cancel and restore buttons.
		/// </summary>
		private void ShowRecommendedToolsPage(object sender, RoutedEventArgs e)
		{
			ListBorder.Visibility = Visibility.Collapsed;
			ErrorBorder.Visibility = Visibility.Visible;
			this.Width = 710d;
			recommendedToolsGrid.Visibility = Visibility.Visible;
			couponSummaryGrid.Visibility = Visibility.Collapsed;
			cancelButton.Visibility = Visibility.Visible;
			restoreButton.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Same layout switch for the history grid. The plug-in "load" command is sent from a
		/// background task, so this handler does not wait on SendToPlugIn.
		/// </summary>
		private void ShowToolHistoryPage(object sender, RoutedEventArgs e)
		{
			ListBorder.Visibility = Visibility.Collapsed;
			ErrorBorder.Visibility = Visibility.Visible;
			this.Width = 710d;
			cancelButton.Visibility = Visibility.Visible;
			restoreButton.Visibility = Visibility.Collapsed;
			toolHistoryGrid.Visibility = Visibility.Visible;
			couponSummaryGrid.Visibility = Visibility.Collapsed;
			Task.Factory.StartNew(new Action(SendHostLoadData));
		}

		/// <summary>
		/// Sends the plug-in "start" command from a background task.
		/// </summary>
		private void RunStartupTask(object sender, RoutedEventArgs e)
		{
			Task.Factory.StartNew(new Action(SendHostStart));
		}

		#endregion
	}
}
