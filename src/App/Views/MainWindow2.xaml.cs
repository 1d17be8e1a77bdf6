using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using System.Runtime.InteropServices;


namespace App.Views
{
    public sealed partial class MainWindow2 : Window
    {
        private void ToggleListArrow(object sender, MouseButtonEventArgs e)
        {
            // The sender is the header panel; the arrow is inside it and the list is a sibling
            // under the same parent. First() throws if either is missing.
            StackPanel panel = (StackPanel)sender;
            Image arrow = VisualTreeHelperEx.FindChildren<Image>(panel).First();
            ListBox listBox = VisualTreeHelperEx.FindChildren<ListBox>(panel.Parent).First();
            // The decision comes from the list's visibility before this call changes it. Callers
            // that check the same flag must do so before calling this.
            bool expand = listBox.Visibility != Visibility.Visible;
            listBox.Visibility = expand ? Visibility.Visible : Visibility.Collapsed;
            // Rotates around the image centre: 0 degrees when expanded, -90 when collapsed.
            arrow.RenderTransform = new RotateTransform(expand ? 0 : -90, arrow.ActualWidth / 2d, arrow.ActualHeight / 2d);
        }

        private void ToggleResourcePanels(object sender, MouseButtonEventArgs e)
        {
            // The flag is read before ToggleListArrow flips the list, so !isVisible means the list
            // is about to open. The arrow toggle must stay last.
            StackPanel panel = (StackPanel)sender;
            ListBox listBox = VisualTreeHelperEx.FindChildren<ListBox>(panel.Parent).First();
            bool isVisible = listBox.Visibility == Visibility.Visible;
            if (!isVisible)
            {
                // The panels' Tag holds the visibility the last load decided on, so reopening
                // restores it. Tag must already hold a Visibility, or the unbox throws.
                ResourceMorePanel.Visibility = (Visibility)ResourceMorePanel.Tag;
                ResourceNoMorePanel.Visibility = (Visibility)ResourceNoMorePanel.Tag;
            }
            else
            {
                // Collapsing hides both footers but leaves their Tag unchanged, so a later reopen
                // can restore them.
                ResourceMorePanel.Visibility = Visibility.Collapsed;
                ResourceNoMorePanel.Visibility = Visibility.Collapsed;
            }
            ToggleListArrow(sender, e);
        }

        private void ToggleFavouritesPanels(object sender, MouseButtonEventArgs e)
        {
            StackPanel panel = (StackPanel)sender;
            ListBox listBox = VisualTreeHelperEx.FindChildren<ListBox>(panel.Parent).First();
            bool isVisible = listBox.Visibility == Visibility.Visible;
            if (!isVisible)
            {
                // Same pattern as the resource footers: Tag stores the visibility to restore when
                // the list reopens.
                FavouritesMorePanel.Visibility = (Visibility)FavouritesMorePanel.Tag;
                FavouritesNoMorePanel.Visibility = (Visibility)FavouritesNoMorePanel.Tag;
            }
            else
            {
                FavouritesMorePanel.Visibility = Visibility.Collapsed;
                FavouritesNoMorePanel.Visibility = Visibility.Collapsed;
            }
            ToggleListArrow(sender, e);
        }

        private void ExpandResourceList(object sender, MouseEventArgs e)
        {
            ImageExpandContext context = new ImageExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            // Unsubscribing before the load starts keeps further clicks on this panel from
            // starting a second load while one is running.
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandResourceList);
            ResourceMorePanel.Visibility = Visibility.Collapsed;
            // The "more" footer is swapped for the loading footer until the load finishes.
            ResourceLoadingPanel.Visibility = Visibility.Visible;
            LoadRecommended(ResourceListBox, ResourceMorePanel, ResourceNoMorePanel, null, new Action(context.OnLoaded));
        }

        private void ExpandAllJobs(object sender, MouseEventArgs e)
        {
            AllJobsExpandContext context = new AllJobsExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandAllJobs);
            LoadAllJobs(AllJobsListBox, false, AllJobsRadio, new Action(context.OnLoaded));
        }

        private void ExpandRenderedJobs(object sender, MouseEventArgs e)
        {
            RenderedJobsExpandContext context = new RenderedJobsExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandRenderedJobs);
            LoadRenderedJobs(RenderedJobsListBox, false, RenderedJobsRadio, new Action(context.OnLoaded));
        }

        private void ExpandFoundJobs(object sender, MouseEventArgs e)
        {
            FoundJobsExpandContext context = new FoundJobsExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandFoundJobs);
            FoundJobsMorePanel.Visibility = Visibility.Collapsed;
            FoundJobsLoadingPanel.Visibility = Visibility.Visible;
            LoadFoundJobs(FoundJobsListBox, FoundJobsMorePanel, null, false, false, string.Empty, FoundJobsCountText, new Action(context.OnLoaded));
        }

        private void ExpandRenderingJobs(object sender, MouseEventArgs e)
        {
            RenderingJobsExpandContext context = new RenderingJobsExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandRenderingJobs);
            LoadRenderingJobs(RenderingJobsListBox, RenderingJobsRadio, new Action(context.OnLoaded));
        }

        private void ExpandFavourites(object sender, MouseEventArgs e)
        {
            FavouritesExpandContext context = new FavouritesExpandContext();
            context.Owner = this;
            context.Panel = (StackPanel)sender;
            context.Panel.PreviewMouseDown -= new MouseButtonEventHandler(ExpandFavourites);
            FavouritesMorePanel.Visibility = Visibility.Collapsed;
            FavouritesLoadingPanel.Visibility = Visibility.Visible;
            LoadFavourites(FavouritesListBox, FavouritesMorePanel, FavouritesNoMorePanel, null, new Action(context.OnLoaded));
        }

        private void LoadRecommended(ListBox listBox, StackPanel morePanel, StackPanel lessPanel, TextBlock countText, Action callback)
        {
            RecommendedLoadContext context = new RecommendedLoadContext();
            context.ListBox = listBox;
            context.MorePanel = morePanel;
            context.LessPanel = lessPanel;
            context.CountText = countText;
            context.Callback = callback;
            context.Owner = this;
            // The ListBox Tag stores this list's paging dictionary. It is created only on the
            // first load; later loads reuse the same instance, so page changes made by Load carry
            // over between calls.
            if (context.ListBox.Tag == null)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                // The recommended list starts its counter at 0, not 1 as the job lists do.
                paging.Add(StringDecoder.Decode(-2010406200), 0);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            // Load runs on a task-pool thread. Tag has already been assigned on the calling thread
            // before it starts.
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void ReloadAllJobs(ListBox listBox, bool refresh, RadioButton filterRadio, Action callback)
        {
            AllJobsReloadContext context = new AllJobsReloadContext();
            context.ListBox = listBox;
            context.Refresh = refresh;
            context.FilterRadio = filterRadio;
            context.Callback = callback;
            context.Owner = this;
            if (context.ListBox.Tag == null)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                paging.Add(StringDecoder.Decode(-2010404778), 1);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void LoadAllJobs(ListBox listBox, bool refresh, RadioButton filterRadio, Action callback)
        {
            AllJobsLoadState state = new AllJobsLoadState();
            state.ListBox = listBox;
            state.Refresh = refresh;
            state.FilterRadio = filterRadio;
            state.Callback = callback;
            state.Owner = this;
            // The catch covers only the setup on this thread. An exception thrown inside Load
            // happens on the task and does not reach this handler.
            try
            {
                AllJobsLoadContext context = new AllJobsLoadContext();
                context.State = state;
                if (state.ListBox.Tag == null)
                {
                    Dictionary<string, object> paging = new Dictionary<string, object>();
                    // The job lists start their page counter at 1.
                    paging.Add(StringDecoder.Decode(-2010404778), 1);
                    context.Paging = paging;
                    state.ListBox.Tag = context.Paging;
                }
                else
                {
                    context.Paging = state.ListBox.Tag as Dictionary<string, object>;
                }
                Task.Factory.StartNew(new Action(context.Load));
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        private void LoadRenderingJobs(ListBox listBox, RadioButton filterRadio, Action callback)
        {
            RenderingJobsLoadContext context = new RenderingJobsLoadContext();
            context.ListBox = listBox;
            context.FilterRadio = filterRadio;
            context.Callback = callback;
            context.Owner = this;
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void LoadRenderedJobs(ListBox listBox, bool refresh, RadioButton filterRadio, Action callback)
        {
            RenderedJobsLoadContext context = new RenderedJobsLoadContext();
            context.ListBox = listBox;
            context.FilterRadio = filterRadio;
            context.Callback = callback;
            context.Owner = this;
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void LoadFoundJobs(ListBox listBox, StackPanel collapsedPanel, StackPanel expandedPanel, bool isFiltered, bool reset, string keyword, TextBlock countText, Action callback)
        {
            FoundJobsLoadContext context = new FoundJobsLoadContext();
            context.ListBox = listBox;
            context.CollapsedPanel = collapsedPanel;
            context.IsFiltered = isFiltered;
            context.Keyword = keyword;
            context.CountText = countText;
            context.Callback = callback;
            context.Owner = this;
            // A reset, or an empty Tag, replaces the paging dictionary, so the search restarts
            // from the first page. Otherwise the stored page is continued.
            bool reuse = context.ListBox.Tag != null && !reset;
            if (!reuse)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                paging.Add(StringDecoder.Decode(-2010404778), 1);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void LoadFavourites(ListBox listBox, StackPanel morePanel, StackPanel lessPanel, TextBlock countText, Action callback)
        {
            FavouritesLoadContext context = new FavouritesLoadContext();
            context.ListBox = listBox;
            context.MorePanel = morePanel;
            context.LessPanel = lessPanel;
            context.CountText = countText;
            context.Callback = callback;
            context.Owner = this;
            // Favourites are fetched eight at a time.
            context.PageSize = 8;
            if (context.ListBox.Tag == null)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                // Unlike the cached favourites and category lists, this counter starts at 1.
                paging.Add(StringDecoder.Decode(-2010406200), 1);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void LoadCachedFavourites(ListBox listBox, StackPanel morePanel, StackPanel lessPanel, TextBlock countText, Action callback)
        {
            CachedFavouritesLoadContext context = new CachedFavouritesLoadContext();
            context.ListBox = listBox;
            context.MorePanel = morePanel;
            context.LessPanel = lessPanel;
            context.CountText = countText;
            context.Callback = callback;
            context.Owner = this;
            if (context.ListBox.Tag == null)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                paging.Add(StringDecoder.Decode(-2010406200), 0);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void ToggleCategoryItems(object sender, MouseButtonEventArgs e)
        {
            CategoryToggleContext context = new CategoryToggleContext();
            // Marks the click handled so it does not bubble to handlers on enclosing elements.
            e.Handled = true;
            context.Panel = (StackPanel)sender;
            // The named elements are looked up in the namescope reachable from this panel, so the
            // panel template must define them.
            ListBox listBox = (ListBox)context.Panel.FindName(StringDecoder.Decode(-2010406252));
            bool expand = listBox.Visibility != Visibility.Visible;
            listBox.Visibility = expand ? Visibility.Visible : Visibility.Collapsed;
            IEnumerable<DependencyObject> children = Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(context.Panel)).Select(new Func<int, DependencyObject>(context.GetChild));
            // The predicate delegate is created once and kept in ImageFinder for later clicks.
            if (ImageFinder == null)
            {
                ImageFinder = new Func<DependencyObject, bool>(IsImageChild);
            }
            Image arrow = (Image)children.First(ImageFinder);
            // Category arrows turn 90 degrees when opened and return to 0 when closed. This is a
            // different scheme from ToggleListArrow.
            arrow.RenderTransform = new RotateTransform(expand ? 90 : 0, arrow.ActualWidth / 2d, arrow.ActualHeight / 2d);
            // The panel's Tag must be the LibCategoryResult it represents.
            LibCategoryResult category = (LibCategoryResult)((StackPanel)sender).Tag;
            context.MorePanel = (StackPanel)context.Panel.FindName(StringDecoder.Decode(-2010406165));
            context.LessPanel = (StackPanel)context.Panel.FindName(StringDecoder.Decode(-2010406265));
            if (expand)
            {
                // Loaded is set before the load starts, so only the first expansion fetches items.
                // Later expansions only restore the footers from their Tag.
                if (!category.Loaded)
                {
                    category.Loaded = true;
                    LoadCategoryItems(listBox, context.MorePanel, context.LessPanel, category.CategoryId, null);
                }
                else
                {
                    context.MorePanel.Visibility = (Visibility)context.MorePanel.Tag;
                    context.LessPanel.Visibility = (Visibility)context.LessPanel.Tag;
                }
            }
            else
            {
                this.Dispatcher.Invoke(new Action(context.CollapsePanels));
            }
        }

        private void ShowCollectionItems(object sender, MouseEventArgs e)
        {
            StackPanel panel;
            ItemsToggleContext context = new ItemsToggleContext();
            panel = (StackPanel)sender;
            // The sender is the "more" panel itself. It is hidden and handed to LoadCategoryItems
            // as its morePanel.
            StackPanel lessPanel = (StackPanel)panel.FindName(StringDecoder.Decode(-2010406265));
            ListBox listBox = (ListBox)panel.FindName(StringDecoder.Decode(-2010406252));
            context.ExpandedPanel = (StackPanel)panel.FindName(StringDecoder.Decode(-2010403500));
            Image icon = (Image)panel.FindName(StringDecoder.Decode(-2010406236));
            panel.Visibility = Visibility.Collapsed;
            context.ExpandedPanel.Visibility = Visibility.Visible;
            // The category id is read from the icon's Tag, which must hold a Guid.
            LoadCategoryItems(listBox, panel, lessPanel, (Guid)icon.Tag, new Action(context.OnLoaded));
        }

        private void LoadCategoryItems(ListBox listBox, StackPanel morePanel, StackPanel lessPanel, Guid categoryId, Action callback)
        {
            CategoryItemsLoadContext context = new CategoryItemsLoadContext();
            context.ListBox = listBox;
            context.MorePanel = morePanel;
            context.LessPanel = lessPanel;
            context.CategoryId = categoryId;
            context.Callback = callback;
            context.Owner = this;
            // The category list also keeps its paging in Tag, starting at 0.
            if (context.ListBox.Tag == null)
            {
                Dictionary<string, object> paging = new Dictionary<string, object>();
                paging.Add(StringDecoder.Decode(-2010406200), 0);
                context.Paging = paging;
                context.ListBox.Tag = context.Paging;
            }
            else
            {
                context.Paging = context.ListBox.Tag as Dictionary<string, object>;
            }
            // The next page is the stored counter plus one. For example, a first load with 0
            // stored requests page 1, and stored 2 requests page 3.
            context.NextPage = (int)context.Paging[StringDecoder.Decode(-2010406200)] + 1;
            Task.Factory.StartNew(new Action(context.Load));
        }

        private void OnImageClick(object sender, MouseButtonEventArgs e)
        {
            Image image;
            ImageClickContext context = new ImageClickContext();
            context.Owner = this;
            image = (Image)sender;
            // Progress is shown at once. The download itself is queued in ImageLoadQueue together
            // with the image it belongs to, and runs when that queue is processed.
            ShowDownloadProgress(image);
            context.Resource = (LibResouceAwaysResult)image.Tag;
            ImageLoadQueue.Enqueue(Tuple.Create<Image, Action>(image, new Action(context.Download)));
        }

        private void ShowItemImage(Guid materialId)
        {
            ItemHighlightContext context = new ItemHighlightContext();
            context.MaterialId = materialId;
            context.Owner = this;
            // Every index in the list is visited and its container is collected.
            List<ListBoxItem> items = Enumerable.Range(0, ResourceListBox.ItemContainerGenerator.Items.Count).Select(new Func<int, ListBoxItem>(GetResourceListItem)).ToList();
            ListBoxItem item = items.FirstOrDefault(new Func<ListBoxItem, bool>(context.Matches));
            if (item != null)
            {
                // This follows the item template's visual tree: item, then its first child, then
                // that child's first child, which must be a Grid. Changing the template breaks
                // this cast.
                Grid grid = (Grid)VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(item).First()).First();
                Image image = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
                image.Visibility = Visibility.Visible;
            }
        }

        private void ShowFavouritesItemImage(Guid materialId)
        {
            FavouritesHighlightContext context = new FavouritesHighlightContext();
            context.MaterialId = materialId;
            context.Owner = this;
            List<ListBoxItem> items = Enumerable.Range(0, FavouritesListBox.ItemContainerGenerator.Items.Count).Select(new Func<int, ListBoxItem>(GetFavouritesListItem)).ToList();
            ListBoxItem item = items.FirstOrDefault(new Func<ListBoxItem, bool>(context.Matches));
            if (item != null)
            {
                // Relies on the same template shape as the resource list.
                Grid grid = (Grid)VisualTreeHelperEx.GetChildren(VisualTreeHelperEx.GetChildren(item).First()).First();
                Image image = (Image)grid.FindName(StringDecoder.Decode(-2010406060));
                image.Visibility = Visibility.Visible;
            }
        }

        public void RemoveDownloadedItem(Guid materialId)
        {
            RemoveContext context = new RemoveContext();
            context.MaterialId = materialId;
            // ItemsSource must be an ObservableCollection, so removing an item updates the list
            // directly.
            ObservableCollection<LibResouceAwaysResult> results = (ObservableCollection<LibResouceAwaysResult>)DownloadedListBox.ItemsSource;
            LibResouceAwaysResult item = results.FirstOrDefault(new Func<LibResouceAwaysResult, bool>(context.Matches));
            // An id that is not in the list changes nothing, including the count text.
            if (item != null)
            {
                results.Remove(item);
                DownloadedCountText.Text = results.Count.ToString();
            }
        }

        public void RefreshFavouritesPage(Guid materialId)
        {
            FavouritesPageContext context = new FavouritesPageContext();
            context.MaterialId = materialId;
            ObservableCollection<LibResouceAwaysResult> results = (ObservableCollection<LibResouceAwaysResult>)FavouritesListBox.ItemsSource;
            // The number already shown is kept so that the list can be requeried with the same
            // length. For example, 8 shown gives page 1 of size 8.
            int count = results.Count();
            List<LibResouceAwaysResult> matches = results.Where(new Func<LibResouceAwaysResult, bool>(context.Matches)).ToList();
            // The list is requeried only if the material is currently shown.
            if (matches.Count > 0)
            {
                PageResult<List<LibResouceAwaysResult>> page = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, count, PathStore.GetDataDirectory());
                // A negative TotalCount leaves the list, cache and count text unchanged.
                if (page.TotalCount >= 0)
                {
                    // ItemsSource is cleared before the new collection is assigned.
                    FavouritesListBox.ItemsSource = null;
                    FavouritesListBox.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(page.Data);
                    if (page.TotalCount > 0)
                    {
                        // A second query with size TotalCount fills the cache with every
                        // favourite, not just the shown page. For example, with 8 shown and 20 in
                        // total, the list shows 8 and the cache holds 20.
                        PageResult<List<LibResouceAwaysResult>> all = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, page.TotalCount, PathStore.GetDataDirectory());
                        ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(all.Data));
                    }
                    else
                    {
                        ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(page.Data));
                    }
                    ResourceCache.SetShownCount(count);
                    FavouritesCountText.Text = page.TotalCount.ToString();
                }
                // The footers are set from TotalCount even when the update above was skipped. Each
                // Tag mirrors its Visibility so that ToggleFavouritesPanels can restore it.
                if (page.TotalCount > count)
                {
                    FavouritesMorePanel.Visibility = Visibility.Visible;
                    FavouritesMorePanel.Tag = Visibility.Visible;
                    FavouritesNoMorePanel.Visibility = Visibility.Collapsed;
                    FavouritesNoMorePanel.Tag = Visibility.Collapsed;
                }
                else
                {
                    FavouritesMorePanel.Visibility = Visibility.Collapsed;
                    FavouritesMorePanel.Tag = Visibility.Collapsed;
                    FavouritesNoMorePanel.Visibility = Visibility.Visible;
                    FavouritesNoMorePanel.Tag = Visibility.Visible;
                }
            }
        }

        public void AppendResource(LibResouceAwaysResult resource)
        {
            AppendContext context = new AppendContext();
            context.Resource = resource;
            ObservableCollection<LibResouceAwaysResult> results = (ObservableCollection<LibResouceAwaysResult>)FavouritesListBox.ItemsSource;
            // One slot is added so that the new favourite fits without pushing out a shown one.
            // For example, 8 shown means page 1 is requested with size 9.
            int count = results.Count() + 1;
            LibResouceAwaysResult existing = results.FirstOrDefault(new Func<LibResouceAwaysResult, bool>(context.Matches));
            // A resource that is already listed causes no requery.
            if (existing == null)
            {
                PageResult<List<LibResouceAwaysResult>> page = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, count, PathStore.GetDataDirectory());
                if (page.TotalCount >= 0)
                {
                    FavouritesListBox.ItemsSource = null;
                    FavouritesListBox.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(page.Data);
                    if (page.TotalCount > 0)
                    {
                        PageResult<List<LibResouceAwaysResult>> all = LibResouce.GetShouchang(AppState.GetCurrentUser().ID, 1, page.TotalCount, PathStore.GetDataDirectory());
                        ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(all.Data));
                    }
                    // The count stored as shown is the enlarged size. The footers are not updated
                    // here.
                    ResourceCache.SetShownCount(count);
                    FavouritesCountText.Text = page.TotalCount.ToString();
                }
            }
        }
    }
}
