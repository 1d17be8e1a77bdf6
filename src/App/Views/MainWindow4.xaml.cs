/*
 * Starts background list loads for the window's list boxes, handles clicks on category headers and
 * resource images, and keeps the favourite and selected-resource lists in step with the
 * repository. Each Start method fills a small loader object with the target ListBox, its panels, a
 * callback and a back-reference to the window. It then takes a parameter dictionary from
 * GetListParameters and runs the loader's method on a thread-pool task through
 * Task.Factory.StartNew. That dictionary is kept in the ListBox's Tag, so repeated loads on one
 * list share the same paging state unless a reset is asked for. Image clicks do not run their
 * action at once: they show download progress and enqueue the image with an action on
 * MainWindow2.ImageLoadQueue.
 */
using BrineNix.ToolBox.Model.Repository;
using BrineNix.ToolBox.Model.Data;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
    public sealed partial class MainWindow4 : System.Windows.Window
    {
        /// <summary>
        /// Returns as soon as the task is queued, so callers cannot assume the list is filled when
        /// this method returns; any follow-up work has to go through onLoaded as the loader uses
        /// it.
        /// </summary>
        private void StartTaskPageLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isReload, TextBlock statusText, Action onLoaded)
        {
            var loader = new TaskPageLoader();
            loader.taskListBox = listBox;
            loader.emptyPanel = contentPanel;
            loader.loadingPanel = loadingPanel;
            loader.isReload = isReload;
            loader.statusText = statusText;
            loader.onLoaded = onLoaded;
            loader.window = this;
            // The dictionary comes from the list's Tag with 1 as the first value under the decoded
            // key; on a later call for the same list the existing dictionary is reused as is,
            // including any values an earlier load left in it.
            loader.parameters = GetListParameters(loader.taskListBox, StringDecoder.Decode(-2010404778), 1, false);
            // LoadTaskPage runs on a thread-pool thread, so any change it makes to the WPF
            // controls handed over above has to go through the window's Dispatcher.
            Task.Factory.StartNew(new Action(loader.LoadTaskPage));
        }

        private void StartTaskListLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isNextPage, TextBlock pageText, Action onLoaded)
        {
            var loader = new TaskListLoader();
            loader.TaskListBox = listBox;
            loader.TaskPanel = contentPanel;
            loader.IsNextPage = isNextPage;
            loader.PageText = pageText;
            loader.UpdateTaskListAction = onLoaded;
            loader.Owner = this;
            // Same lookup as the task page load: both use the same decoded key with a starting
            // value of 1.
            loader.Parameters = GetListParameters(loader.TaskListBox, StringDecoder.Decode(-2010404778), 1, false);
            Task.Factory.StartNew(new Action(loader.LoadTaskList));
        }

        private void StartResourceListLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isNextPage, TextBlock pageText, Action onLoaded)
        {
            // The UI references go into a separate state object, and the refresher reaches them
            // only through its Owner reference to that state.
            var state = new WorksState();
            state.ResourceList = listBox;
            state.ContentPanel = contentPanel;
            state.IsNextPage = isNextPage;
            state.PageText = pageText;
            state.OnLoaded = onLoaded;
            state.Owner = this;
            // The try block covers only building the refresher, the parameter lookup and the
            // scheduling; an exception thrown inside Refresh on the pool thread ends up in the
            // task, not in this catch.
            try
            {
                var refresher = new WorksRefresher();
                refresher.Owner = state;
                refresher.Parameters = GetListParameters(state.ResourceList, StringDecoder.Decode(-2010404778), 1, false);
                Task.Factory.StartNew(new Action(refresher.Refresh));
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        private void StartFavoriteLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isNextPage, TextBlock pageText, Action onLoaded)
        {
            var loader = new FavoriteLoader();
            loader.ResourceList = listBox;
            loader.ContentPanel = contentPanel;
            loader.StatusPanel = loadingPanel;
            loader.IsNextPage = isNextPage;
            loader.PageText = pageText;
            loader.OnLoaded = onLoaded;
            loader.Owner = this;
            loader.Parameters = GetListParameters(loader.ResourceList, StringDecoder.Decode(-2010404778), 1, false);
            Task.Factory.StartNew(new Action(loader.Load));
        }

        /// <summary>
        /// Unlike the other loaders, this one passes reset through: with reset true, the list's
        /// stored dictionary is replaced by a new one holding 1, so paging state from an earlier
        /// load of this list is dropped.
        /// </summary>
        private void StartLoadWithKey(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isNextPage, bool reset, string key, TextBlock pageText, Action onLoaded)
        {
            var loader = new KeyedLoader();
            loader.ResourceList = listBox;
            loader.ContentPanel = contentPanel;
            loader.StatusPanel = loadingPanel;
            loader.IsNextPage = isNextPage;
            loader.Key = key;
            loader.PageText = pageText;
            loader.OnLoaded = onLoaded;
            loader.Owner = this;
            loader.Parameters = GetListParameters(loader.ResourceList, StringDecoder.Decode(-2010404778), 1, reset);
            Task.Factory.StartNew(new Action(loader.Load));
        }

        private void StartSearchLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, bool isNextPage, TextBlock pageText, Action onLoaded)
        {
            var loader = new SearchLoader();
            loader.ResourceList = listBox;
            loader.ContentPanel = contentPanel;
            loader.StatusPanel = loadingPanel;
            loader.IsNextPage = isNextPage;
            loader.PageText = pageText;
            loader.OnLoaded = onLoaded;
            loader.Owner = this;
            loader.Parameters = GetListParameters(loader.ResourceList, StringDecoder.Decode(-2010404778), 1, false);
            Task.Factory.StartNew(new Action(loader.Load));
        }

        private void StartRecentLoad(ListBox listBox, StackPanel contentPanel, StackPanel pagePanel, bool isNextPage, TextBlock pageText, Action onLoaded)
        {
            var panel = new TaskListPanel();
            panel.TaskList = listBox;
            panel.ContentPanel = contentPanel;
            panel.PagePanel = pagePanel;
            panel.IsNextPage = isNextPage;
            panel.PageText = pageText;
            panel.OnLoaded = onLoaded;
            panel.Owner = this;
            // Uses a different decoded key from the loaders above, so the counters that this
            // list's dictionary holds are separate from theirs.
            panel.Parameters = GetListParameters(panel.TaskList, StringDecoder.Decode(-2010406376), 1, false);
            Task.Factory.StartNew(new Action(panel.LoadTasks));
        }

        private void StartCountedLoad(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, TextBlock countText, Action onLoaded)
        {
            var loader = new CountedLoader();
            loader.ResourceList = listBox;
            loader.ContentPanel = contentPanel;
            loader.StatusPanel = loadingPanel;
            loader.CountText = countText;
            loader.OnLoaded = onLoaded;
            loader.Owner = this;
            // Fixed page size of 8 items for each request made by this loader.
            loader.PageSize = 8;
            loader.Parameters = GetListParameters(loader.ResourceList, StringDecoder.Decode(-2010406200), 1, false);
            Task.Factory.StartNew(new Action(loader.Load));
        }

        private void StartCountedRefresh(ListBox listBox, StackPanel contentPanel, StackPanel loadingPanel, TextBlock countText, Action onLoaded)
        {
            var refresher = new CountedRefresher();
            refresher.ResourceList = listBox;
            refresher.ContentPanel = contentPanel;
            refresher.StatusPanel = loadingPanel;
            refresher.CountText = countText;
            refresher.OnLoaded = onLoaded;
            refresher.Owner = this;
            // Starts at 0 instead of 1, but only when the list has no dictionary yet; if
            // StartCountedLoad already ran on the same list, its dictionary holding 1 is reused
            // and this 0 is ignored.
            refresher.Parameters = GetListParameters(refresher.ResourceList, StringDecoder.Decode(-2010406200), 0, false);
            Task.Factory.StartNew(new Action(refresher.Load));
        }

        private void OnCategoryHeaderClick(object sender, MouseButtonEventArgs e)
        {
            var state = new CategoryHeaderState();
            // Marks the click as handled so that elements further up the tree do not also respond
            // to it.
            e.Handled = true;
            state.Header = (StackPanel)sender;

            ListBox materialList = (ListBox)state.Header.FindName(StringDecoder.Decode(-2010406252));

            // Any state other than Visible, including Hidden, counts as collapsed, so the click
            // expands in that case.
            bool expand = materialList.Visibility != Visibility.Visible;

            materialList.Visibility = expand ? Visibility.Visible : Visibility.Collapsed;

            // Lazily walks the header's direct visual children through state.GetChild; First below
            // throws InvalidOperationException if none of them matches the image predicate.
            IEnumerable<DependencyObject> children = Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(state.Header)).Select(new Func<int, DependencyObject>(state.GetChild));
            // The predicate delegate is created once and cached in a static field shared with
            // MainWindow2.
            if (MainWindow2.ImageFinder == null)
            {
                MainWindow2.ImageFinder = new Func<DependencyObject, bool>(MainWindow2.IsImageChild);
            }
            var image = (Image)children.First(MainWindow2.ImageFinder);

            // Turns the arrow image 90 degrees about its centre when expanded and back to 0 when
            // collapsed; the centre comes from ActualWidth/ActualHeight, so it depends on the
            // image already having been laid out.
            image.RenderTransform = new RotateTransform(expand ? 90 : 0, image.ActualWidth / 2, image.ActualHeight / 2);

            var category = (LibCategoryResult)((StackPanel)sender).Tag;

            state.ContentPanel = (StackPanel)state.Header.FindName(StringDecoder.Decode(-2010406165));

            state.LoadingPanel = (StackPanel)state.Header.FindName(StringDecoder.Decode(-2010406265));

            if (expand)
            {
                // Loaded is set before the load starts, so a second expand while the first load is
                // still running does not start another fetch but takes the restore branch instead.
                if (!category.Loaded)
                {
                    category.Loaded = true;

                    StartCategoryItemsLoad(materialList, state.ContentPanel, state.LoadingPanel, category.CategoryId, null);
                }
                else
                {
                    // Puts back the visibilities saved in each panel's Tag; the unboxing cast
                    // requires that Tag already hold a Visibility value.
                    state.ContentPanel.Visibility = (Visibility)state.ContentPanel.Tag;
                    state.LoadingPanel.Visibility = (Visibility)state.LoadingPanel.Tag;
                }
            }
            else
            {
                // The click handler already runs on the UI thread, so Dispatcher.Invoke runs
                // Collapse at once and synchronously.
                this.Dispatcher.Invoke(new Action(state.Collapse));
            }
        }

        /// <summary>
        /// Hides the clicked element, shows a second panel in its place and loads the category's
        /// next items; hider.Hide is handed over as the callback for when loading ends.
        /// </summary>
        private void OnCategoryMoreMouseDown(object sender, MouseEventArgs e)
        {
            var hider = new PanelHider();
            var header = (StackPanel)sender;
            var statusPanel = (StackPanel)header.FindName(StringDecoder.Decode(-2010406265));
            var listBox = (ListBox)header.FindName(StringDecoder.Decode(-2010406252));
            hider.panel = (StackPanel)header.FindName(StringDecoder.Decode(-2010403500));
            var image = (Image)header.FindName(StringDecoder.Decode(-2010406236));
            header.Visibility = Visibility.Collapsed;
            hider.panel.Visibility = Visibility.Visible;
            // The clicked element itself is passed as the content panel, and the category id is
            // read from the named image's Tag, which must be a Guid.
            StartCategoryItemsLoad(listBox, header, statusPanel, (Guid)image.Tag, new Action(hider.Hide));
        }

        private void StartCategoryItemsLoad(ListBox listBox, StackPanel contentPanel, StackPanel statusPanel, Guid categoryId, Action onLoaded)
        {
            var loader = new InnerResourcesLoader();
            loader.ResourceList = listBox;
            loader.ContentPanel = contentPanel;
            loader.StatusPanel = statusPanel;
            loader.CategoryId = categoryId;
            loader.OnLoaded = onLoaded;
            loader.Owner = this;
            // The first load of a list stores 0; later loads reuse the stored value, so the page
            // requested is always one past it.
            loader.Parameters = GetListParameters(loader.ResourceList, StringDecoder.Decode(-2010406200), 0, false);
            // The (int) cast requires the stored value to be a boxed int. For example, a fresh
            // list stores 0, giving PageIndex 1; if the stored value has become 2, the next
            // request is for page 3.
            loader.PageIndex = (int)loader.Parameters[StringDecoder.Decode(-2010406200)] + 1;
            Task.Factory.StartNew(new Action(loader.LoadInnerResources));
        }

        private void OnResourceImageClick(object sender, MouseButtonEventArgs e)
        {
            var handler = new ResourceClickHandler();
            handler.Owner = this;
            Image im = (Image)sender;

            // Progress is shown straight away, while handler.Execute only runs when the image
            // queue reaches this entry.
            mainWindow.ShowDownloadProgress(im);

            handler.Resource = (LibResouceAwaysResult)im.Tag;

            MainWindow2.ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>(im, new Action(handler.Execute)));
        }

        private void HighlightCategoryItem(Guid rid)
        {
            // ContainerFromIndex returns null for items whose containers have not been generated,
            // for example under virtualization, so such entries stay null in the list and are
            // skipped below.
            var activeItem = Enumerable.Range(0, this.CategoryList.ItemContainerGenerator.Items.Count).Select((index) => (ListBoxItem)this.CategoryList.ItemContainerGenerator.ContainerFromIndex(index)).ToList();

            // Matches by MaterialId and takes only the first match; the item's Content must be a
            // LibResouceAwaysResult.
            ListBoxItem listItem = activeItem.FirstOrDefault(item => item != null && ((LibResouceAwaysResult)item.Content).MaterialId == rid);
            if (listItem == null)
            {
                // An item that is not in the list or not realised as a container is left alone,
                // with no error.
                return;
            }
            // Walks from the ListBoxItem to its first visual child, then to that child's first
            // child, which must be a Grid, and makes the image found by name inside it visible.
            Image image = (Image)((Grid)VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(listItem).First()).First()).FindName(StringDecoder.Decode(-2010406060)); image.Visibility = Visibility.Visible;
        }
        private void HighlightSubCategoryItem(Guid rid)
        {

            // Same lookup as HighlightCategoryItem, but over ResourceList instead of CategoryList.
            var activeItem = Enumerable.Range(0, this.ResourceList.ItemContainerGenerator.Items.Count).Select((index) => (ListBoxItem)this.ResourceList.ItemContainerGenerator.ContainerFromIndex(index)).ToList();

            ListBoxItem listItem = activeItem.FirstOrDefault(item => item != null && ((LibResouceAwaysResult)item.Content).MaterialId == rid);
            if (listItem == null)
            {
                return;
            }
            Image image = (Image)((Grid)VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(listItem).First()).First()).FindName(StringDecoder.Decode(-2010406060)); image.Visibility = Visibility.Visible;
        }

        public void RemoveSelectedResource(Guid id)
        {
            // ItemsSource must be an ObservableCollection, or this cast throws; removing from it
            // updates the bound list directly.
            var selectedResources = (ObservableCollection<LibResouceAwaysResult>)SelectedResourceList.ItemsSource;


            LibResouceAwaysResult al = selectedResources.FirstOrDefault(a => a.MaterialId == id);

            // An id that is not in the list changes nothing, and the count text is not touched.
            if (al == null)
            {
                return;
            }
            // Only the first entry with this id is removed; the count text is then set from what
            // remains.
            selectedResources.Remove(al);
            ItemCountText.Text = selectedResources.Count.ToString();

        }
        public void RefreshFavouritesPage(Guid id)
        {
            var favouriteItems = (ObservableCollection<LibResouceAwaysResult>)this.ResourceList.ItemsSource;
            // The current number of shown items is kept, so the list is reloaded with the same
            // page size instead of falling back to a default size.
            var count = favouriteItems.Count;
            List<LibResouceAwaysResult> matching = favouriteItems.Where(r => r.MaterialId == id).ToList();
            // Nothing happens unless the id is currently shown in the list.
            if (matching.Count > 0)
            {
                // Requests page 1 with a size equal to the current count. For example, with 12
                // shown it asks for up to 12 items, so the list keeps its length if later items
                // can move up.
                PageResult<List<LibResouceAwaysResult>> mpageResult = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, count, PathStore.GetDataDirectory());
                // A negative TotalCount leaves the list, the cache and the count text unchanged;
                // the panel branch below still runs, and since a negative total is never above
                // count it shows the no-more panel.
                if (mpageResult.TotalCount >= 0)
                {
                    // Clearing ItemsSource first makes the ListBox drop its old items before the
                    // new collection is bound.
                    ResourceList.ItemsSource = null;
                    ResourceList.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(mpageResult.Data);
                    if (mpageResult.TotalCount > 0)
                    {
                        // A second request with a page size equal to TotalCount fetches every
                        // item, and those go into the shared cache, while the list above shows
                        // only the first count items.
                        var allFavourites = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, mpageResult.TotalCount, PathStore.GetDataDirectory());
                        ResourceCache.SetLibraryResults(
                            new ObservableCollection<LibResouceAwaysResult>(allFavourites.Data)

                            );
                    }

                    ResourceCache.SetShownCount(count);


                    this.ResultCountText.Text = mpageResult.TotalCount.ToString();
                }

                // With 12 shown and a total of 20, the load-more panel shows; with a total of 12
                // or less, the no-more panel shows. Each Tag gets the same value so the state can
                // be restored from it later.
                if (mpageResult.TotalCount > count)
                {
                    LoadMorePanel.Visibility = Visibility.Visible;
                    LoadMorePanel.Tag = Visibility.Visible;

                    NoMorePanel.Visibility = Visibility.Collapsed;
                    NoMorePanel.Tag = Visibility.Collapsed;
                }
                else
                {
                    LoadMorePanel.Visibility = Visibility.Collapsed;

                    LoadMorePanel.Tag = Visibility.Collapsed;
                    NoMorePanel.Visibility = Visibility.Visible;
                    NoMorePanel.Tag = Visibility.Visible;
                }
            }
        }

        public void AddResource(LibResouceAwaysResult resource)
        {
            var matcher = new MaterialIdMatcher();
            matcher.material = resource;
            var resources = (ObservableCollection<LibResouceAwaysResult>)ResourceList.ItemsSource;
            // Asks for one more item than is shown. For example, with 10 shown the request is for
            // page 1 with 11 items, so the newly added resource can fit.
            var count = resources.Count + 1;
            LibResouceAwaysResult existing = resources.FirstOrDefault(matcher.IsSameMaterial);
            // A resource that is already shown, as judged by matcher.IsSameMaterial, causes no
            // request to the repository.
            if (existing != null)
            {
                return;
            }
            PageResult<List<LibResouceAwaysResult>> pageResult = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, count, PathStore.GetDataDirectory());
            // A negative total leaves the list, the cache and the counts unchanged.
            if (pageResult.TotalCount < 0)
            {
                return;
            }
            ResourceList.ItemsSource = null;
            ResourceList.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(pageResult.Data);
            if (pageResult.TotalCount > 0)
            {
                var all = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, pageResult.TotalCount, PathStore.GetDataDirectory());
                ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(all.Data));
            }
            // The shown count stored is the requested size, one above the old length, even if the
            // data holds fewer items.
            ResourceCache.SetShownCount(count);
            ResultCountText.Text = pageResult.TotalCount.ToString();
        }

        private void DecrementDownloadCount(LibResouceAwaysResult resource)
        {
            var matcher = new LibraryCategoryMatcher();
            matcher.Target = resource;
            matcher.Owner = this;
            // Finds the first-level category and then, at 362, the second-level one; the matcher
            // keeps each result, so MatchesMaterial and RefreshResource act on the category chosen
            // here.
            var firstCategory = SubCategoryList.Items.Cast<LibCategoryResult>().FirstOrDefault(matcher.MatchesFirstCategory);

            if (firstCategory == null)
            {
                return;
            }
            matcher.Category = firstCategory.SubCategories.FirstOrDefault(matcher.MatchesSecondCategory);
            if (matcher.Category == null)
            {
                return;
            }
            // Adds 1 when the resource's ExistFile is true and subtracts 1 otherwise; the result
            // depends only on that flag.
            matcher.Category.DownloadMaterialCount += resource.ExistFile ? 1 : -1;

            matcher.Resource = matcher.Category.Datas.FirstOrDefault(matcher.MatchesMaterial);

            // The refresh runs synchronously through the Dispatcher, so the control update happens
            // on the UI thread.
            Dispatcher.Invoke(new Action(matcher.RefreshResource));
        }

        private void OnResourceImageMouseDown(object sender, MouseButtonEventArgs e)
        {
            var handler = new ImageActionHandler();
            handler.Sender = sender;
            handler.Owner = this;
            // e may be null so that the method can be called from code; a mouse event only goes on
            // when the left button is pressed.
            if (e != null && e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            if (e != null)
            {
                e.Handled = true;
            }
            mainWindow.ShowDownloadProgress((Image)handler.Sender);

            // The image's action runs when the shared queue reaches it, not in this handler.
            MainWindow2.ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image)handler.Sender, new Action(handler.Execute)));
        }

        private void OnResourceImagePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var ownerTag = new OwnerTag();
            ownerTag.Tag = sender;
            ownerTag.Owner = this;
            if (e != null && e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            // The preview handler reaches the sender and the window through ownerTag, and its
            // Image is set before the progress display and the queue entry use it.
            var preview = new PreviewImageHandler();
            preview.Context = ownerTag;
            if (e != null)
            {
                e.Handled = true;
            }
            preview.Image = (Image)ownerTag.Tag;
            mainWindow.ShowDownloadProgress(preview.Image);

            MainWindow2.ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>((Image)ownerTag.Tag, new Action(preview.Execute)));
        }

        /// <summary>
        /// The dictionary is stored in the ListBox's Tag, so its paging state lasts as long as the
        /// control and is shared by every load on that list.
        /// </summary>
        private static Dictionary<string, object> GetListParameters(ListBox listBox, string key, int initialValue, bool reset)
        {
            // key and initialValue are used only when a new dictionary is made; an existing one is
            // returned unchanged even if it lacks this key.
            if (listBox.Tag == null || reset)
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add(key, initialValue);
                listBox.Tag = parameters;
                return parameters;
            }
            // If Tag holds something other than this dictionary type, the as-cast returns null.
            return listBox.Tag as Dictionary<string, object>;
        }
    }
}
