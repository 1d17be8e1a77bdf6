using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// MainWindow2's shell: the members and the closures that MainWindow2.cs, MainWindow2.Menus.cs and
    /// MainWindow2.Transfers.cs use.
    /// </summary>
    public sealed partial class MainWindow2
    {
        /// <summary>Refreshes the sign-in token every settings[TokenRefreshSeconds] seconds (OnTokenRefreshTick).</summary>
        private DispatcherTimer tokenTimer = new DispatcherTimer();

        /// <summary>A token request is running.</summary>
        private bool isRequestingToken;

        /// <summary>The item last pressed in a list.</summary>
        private object pressedItem;

        /// <summary>Loads the tool kit and the advert banner once the window is up.</summary>
        private void LoadToolKitAndAdvert()
        {
            LoadToolKits(null);
            LoadBannerAdvert();
        }

        /// <summary>The drag cursors' thumbnails are never cancelled (GetThumbnailImageAbort).</summary>
        private bool ImageThumbnailAbort()
        {
            return false;
        }

        private bool ResourceThumbnailAbort()
        {
            return false;
        }

        /// <summary>Shows the first advert the server has in the banner.</summary>
        private async Task LoadBannerAdvert()
        {
            try
            {
                AdverImageResult adverts = await UserRepository.GetAdverImage(ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                if (adverts != null && adverts.status && adverts.Data != null && adverts.Data.Count > 0)
                {
                    AdverImageData advert = StringHelper.FirstItem(adverts.Data);
                    await Dispatcher.BeginInvoke(new Action(delegate
                    {
                        bannerCarousel.Source = advert.pictureUrl;
                        bannerCarousel.Tag = advert.url;
                        bannerCarousel.ToolTip = advert.ad_name;
                    }));
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        /// <summary>Loads the user's tool kit from the server into the tool lists, then hides the loading cover.</summary>
        private async void LoadToolKits(object state)
        {
            try
            {
                ToolKits kits = await ToolRepository.GetAllTool(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                if (kits != null && kits.status)
                {
                    ToolKits = kits;
                    notices = kits.Notices ?? new List<Notice>();
                    await Dispatcher.BeginInvoke(new Action(ShowToolKits));
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
            isLoadingTools = false;
            await Dispatcher.BeginInvoke(new Action(delegate { headerGrid.Visibility = Visibility.Collapsed; }));
        }

        private void ShowToolKits()
        {
            KitToolsList.ItemsSource = GetKitTools();
            RecommendedToolsList.ItemsSource = GetRecommends();
            DeveloperToolsList.ItemsSource = GetDevelopers();
            ToolHistoryList.ItemsSource = ToolKits.Histories;
        }

        /// <summary>Opens the tool's own page (its details from the server, and its files) on the right of the window.</summary>
        private async void ShowToolDetail(Tool tool)
        {
            try
            {
                ToolDetails details = await ToolRepository.GetToolDetail(AppState.GetCurrentUser().Token, tool.TID, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                if (details.ID == Guid.Empty)
                    details = new ToolDetails { ID = Guid.Parse(tool.TID), Name = tool.Name, Ico = tool.Ico, Category = string.Empty };
                ListBorder.Visibility = Visibility.Visible;
                ErrorBorder.Visibility = Visibility.Collapsed;
                Width = 710.0;
                ContentFrame.Content = new ToolDetailPage(details, null, AppState.appDataPath);
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        /// <summary>Searches the tools for what was typed into the search box, once typing pauses.</summary>
        private sealed class SearchContext
        {
            public string Typed;

            public MainWindow2 Main;

            public async void OnTypingPaused(object sender, EventArgs e)
            {
                Main.toolSearchTimer.Stop();
                Main.toolSearchTimer = null;
                if (string.IsNullOrWhiteSpace(Typed))
                {
                    Main.KitToolsList.ItemsSource = Main.GetKitTools();
                    return;
                }
                try
                {
                    ToolSearch found = await ToolRepository.GetSearchTools(AppState.GetCurrentUser().Token, Typed, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                    Main.KitToolsList.ItemsSource = found != null && found.status ? found.Tools : new List<Tool>();
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().Log(ex);
                }
            }
        }

        /// <summary>Lists the render jobs whose name holds what was typed into the job search box (jobSearchBox) in the job list under it, once typing pauses.</summary>
        private sealed class FilterContext
        {
            public string Typed;

            public MainWindow2 Main;

            public void OnTypingPaused(object sender, EventArgs e)
            {
                Main.jobSearchTimer.Stop();
                Main.jobSearchTimer = null;
                Main.FoundJobsListBox.ItemsSource = null;
                Main.LoadFoundJobs(Main.FoundJobsListBox, Main.FoundJobsMorePanel, Main.FoundJobsLoadingPanel, false, true, Typed, Main.FoundJobsCountText, null);
            }
        }

        /// <summary>The network is back: ask for a fresh sign-in token.</summary>
        private sealed class TokenRequestContext
        {
            public MainWindow2 Main;

            public int ClickState;

            public async Task RequestToken()
            {
                try
                {
                    ClientTokenResult token = await Task.Run(() => UserRepository.GetSsoToken(AppState.GetCurrentUser().UserName, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]));
                    await Main.Dispatcher.BeginInvoke(new Action(delegate { Main.ApplyClientToken(token); }));
                }
                catch (Exception ex)
                {
                    Main.isRequestingToken = false;
                    Logger.GetInstance().Log(ex);
                }
            }
        }

        /// <summary>Every IntervalSeconds seconds: have the job lists reloaded.</summary>
        private sealed class RefreshContext
        {
            public int IntervalSeconds;

            public MainWindow2 Main;

            public void OnReloadTick(object sender, EventArgs e)
            {
                RefreshRequested = true;
            }
        }

        /// <summary>A restarted job renders again.</summary>
        private sealed class ResultContext
        {
            public GarnonexTask Job;

            public void MarkRendering()
            {
                Job.taskStatus = 5;
            }
        }
    }
}
