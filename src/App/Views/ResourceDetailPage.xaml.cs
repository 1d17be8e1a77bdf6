/*
 * Page for one library resource, with preview, download, collect and feedback actions. Its
 * collected state follows the cached library results, where any entry with the same MaterialId
 * counts as collected. The constructor stores its arguments, hides the download icon for local or
 * external items and sets the collect icons. Collecting or uncollecting updates the page flag and
 * ResourceItem, persists the change through LibResouce.SetShouchange with code 1 or 2, then hands
 * off to the main window. The download work itself is delegated to the OnDownload callback, which
 * the owner assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class ResourceDetailPage : Page
    {
        /// <summary>
        /// UpdateCollectState runs here, so a non-empty cache can override the isCollected argument
        /// before the preview is set.
        /// </summary>
        public ResourceDetailPage(string imagePath, StackPanel listPanel, bool isLocal, Guid materialId, Image coverImage, bool isPrimary, bool showDetail, bool isExternal, bool isCollected, MainWindow2 manager, LibResouceAwaysResult resourceItem)
        {
            InitializeComponent();
            ListPanel = listPanel;
            CoverImage = coverImage;
            ImagePath = imagePath;
            IsLocal = isLocal;
            MaterialId = materialId;
            IsPrimary = isPrimary;
            ShowDetail = showDetail;
            IsExternal = isExternal;
            IsCollected = isCollected;
            Manager = manager;
            ResourceItem = resourceItem;
            if (IsLocal || IsExternal)
            {
                DownloadIcon.Visibility = Visibility.Collapsed;
            }
            UpdateCollectState();
            PreviewImage.ImagePath = ImagePath;
        }

        public StackPanel ListPanel { get; set; }

        public Image CoverImage { get; set; }

        public string ImagePath { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsLocal { get; set; }

        public Guid MaterialId { get; set; }

        public bool ShowDetail { get; set; }

        /// <summary>
        /// Assigned by the owner; OnDownloadMouseDown invokes it directly.
        /// </summary>
        public Action OnDownload { get; set; }

        public bool IsExternal { get; set; }

        public bool IsCollected { get; set; }

        public MainWindow2 Manager { get; set; }

        public LibResouceAwaysResult ResourceItem { get; set; }

        private void OnPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnDownloadMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled keeps ancestor mouse handlers from also reacting.
            // IsPrimary is set and the icon hidden before the callback runs.
            e.Handled = true;
            IsPrimary = true;
            DownloadIcon.Visibility = Visibility.Collapsed;
            OnDownload.Invoke();
        }

        private void OnCollectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsCollected = true;
            ResourceItem.IsCollected = true;
            // Code 1 records the collect for the current user and this material; the same item
            // object is then passed to the main window.
            LibResouce.SetShouchange(AppState.GetCurrentUser().ID, MaterialId, 1);
            Manager.AppendResource(ResourceItem);
            UpdateCollectState();
        }

        private void OnUncollectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsCollected = false;
            ResourceItem.IsCollected = false;
            // Code 2 records the removal; the main window then refreshes its favourites page for
            // this MaterialId.
            LibResouce.SetShouchange(AppState.GetCurrentUser().ID, MaterialId, 2);
            Manager.RefreshFavouritesPage(MaterialId);
            UpdateCollectState();
        }

        private void UpdateCollectState()
        {
            CollectIcon.Visibility = Visibility.Collapsed;
            UncollectIcon.Visibility = Visibility.Collapsed;
            // A non-empty cache decides the flag: a matching MaterialId means collected, and no
            // match means not. With an empty cache, the flag from the constructor or a collect
            // handler stands.
            if (ResourceCache.GetLibraryResults().Count() > 0)
            {
                List<LibResouceAwaysResult> results = ResourceCache.GetLibraryResults().ToList();
                List<LibResouceAwaysResult> matches = results.FindAll(item => item.MaterialId == MaterialId);
                if (matches != null && matches.Count() > 0)
                {
                    IsCollected = true;
                }
                else
                {
                    IsCollected = false;
                }
            }
            // Exactly one of the two icons ends up visible.
            if (IsCollected)
            {
                UncollectIcon.Visibility = Visibility.Visible;
                CollectIcon.Visibility = Visibility.Collapsed;
            }
            else
            {
                CollectIcon.Visibility = Visibility.Visible;
                UncollectIcon.Visibility = Visibility.Collapsed;
            }
        }

        private void OnFeedbackMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Non-modal feedback window, owned by and centred on the main application window. It
            // is given this page, the feedback icon and several ResourceItem fields before it is
            // shown.
            FeedbackWindow window = new FeedbackWindow();
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.SetResourceName(ResourceItem.LargeCoverPathUrl);
            window.ShowActivated = true;
            window.SetSubmitted(ResourceItem.ExistFile);
            window.SetStatusImage(FeedbackIcon);
            window.SetMaterialId(ResourceItem.MaterialId);
            window.SetLoading(true);
            window.SetRetryPending(ResourceItem.IsCollected);
            window.SetSelectedResource(this);
            window.SetResourceResult(ResourceItem);
            window.Show();
        }
    }
}
