using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using ICSharpCode.SharpZipLib.Zip;

namespace App.Views
{
    /// <summary>
    /// The parts of MainWindow2 that MainWindow2.ServerAndPanels.cs uses: the local command server for the
    /// 3ds Max plug-in (TCP 6036), the resource download queue, the library load and the job-list callbacks.
    /// </summary>
    public sealed partial class MainWindow2
    {
        private volatile bool isImageBusy;
        private bool libraryLoadRunning;

        /// <summary>The library's category tree (categoryList), loaded when the library first opens.</summary>
        private List<LibCategoryResult> libraryCategories = new List<LibCategoryResult>();

        /// <summary>Newest job first.</summary>
        private static int GetTaskSortKey(GarnonexTask t)
        {
            return t.id;
        }

        private static bool IsListBoxElement(DependencyObject d)
        {
            return d is ListBox;
        }

        private static bool IsImageElement(DependencyObject d)
        {
            return d is Image;
        }

        // The job lists reloaded from the server replace the local list, so it needs no forced redraw any more.
        private void OnAllJobsLoaded()
        {
            taskListDirty = false;
        }

        private void OnAllJobsReloaded()
        {
            taskListDirty = false;
        }

        // The loaders fill these lists and their counts themselves.
        private void OnRenderedJobsLoaded()
        {
        }

        private void OnRenderingJobsLoaded()
        {
        }

        private void OnImageQueueItemDone()
        {
            this.trayTipText.Text = this.FindResource("Main_Downloaded").ToString();
        }

        /// <summary>The main panel's first data: OnWindowLoaded, which opens the panel, has already loaded the job lists and the balance.</summary>
        private void LoadInitialData(object state)
        {
        }

        /// <summary>
        /// Loads the user's whole favourites list for the library page (the detail page pages through it) and, until it is
        /// loaded, the category tree; ShowLibraryPage opens the page.
        /// </summary>
        private void LoadLibraryData()
        {
            this.libraryLoadRunning = true;
            LoadFavouritesCache(null);
            if (libraryCategories.Count == 0)
                libraryCategories = LibResouce.GetCategories(AppState.GetCurrentUser().ID, PathStore.GetDataDirectory());
            this.FinishLibraryLoad();
        }

        private void ShowLibrary()
        {
            ResourceCache.SetLibraryResults(new ObservableCollection<LibResouceAwaysResult>(libraryResources));
            this.failedPanel.Visibility = isLibraryLoaded ? Visibility.Collapsed : Visibility.Visible;
            this.emptyPanel.Visibility = isLibraryLoaded && libraryResources.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            // the first page from the favourites just loaded (until then an empty list, which AppendResource fills too);
            // the "more" panel's loader (LoadFavourites) goes on from page 2
            if ((this.FavouritesListBox.ItemsSource == null || this.FavouritesListBox.Tag == null) && libraryResources.Count > 0)
                this.LoadCachedFavourites(this.FavouritesListBox, this.FavouritesMorePanel, this.FavouritesNoMorePanel, this.FavouritesCountText, null);
            else if (this.FavouritesListBox.ItemsSource == null)
                this.FavouritesListBox.ItemsSource = new ObservableCollection<LibResouceAwaysResult>();
            if (!this.categoryList.HasItems)
                this.categoryList.ItemsSource = libraryCategories;
            // the page's other sections: the first page of the recommended materials ("more" pages on), the favourites in the data folder
            if (this.ResourceListBox.Tag == null)
                this.LoadRecommended(this.ResourceListBox, this.ResourceMorePanel, this.ResourceNoMorePanel, null, null);
            this.DownloadedListBox.ItemsSource = new ObservableCollection<LibResouceAwaysResult>(libraryResources.Where(m => m.ExistFile));
            this.DownloadedCountText.Text = libraryResources.Count(m => m.ExistFile).ToString();
        }

        /// <summary>Accepts the plug-in's connections on the command server's socket.</summary>
        private sealed class ClientSession
        {
            public Socket Socket;
            public MainWindow2 Window;

            public void Run()
            {
                while (true)
                {
                    Socket client;
                    try
                    {
                        client = Socket.Accept();
                    }
                    catch (Exception ex)
                    {
                        Logger.GetInstance().Log(ex);
                        return;
                    }
                    lock (socketLock)
                        Window.socketsByKey[client.RemoteEndPoint.ToString()] = client;
                    Window.BeginReceive(client);
                }
            }
        }

        /// <summary>
        /// One message of the plug-in: a command name and its arguments separated by spaces (UTF-8), e.g. "gettask 12".
        /// The command's answer goes back (nothing when it is empty); a closed connection is forgotten.
        /// </summary>
        private sealed class ReceiveState
        {
            public byte[] Buffer;
            public Socket Socket;
            public MainWindow2 Window;

            public void OnReceived(IAsyncResult ar)
            {
                int count = 0;
                try
                {
                    count = Socket.EndReceive(ar);
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().Log(ex);
                }
                if (count <= 0)
                {
                    lock (socketLock)
                        foreach (string key in Window.socketsByKey.Where(pair => pair.Value == Socket).Select(pair => pair.Key).ToList())
                            Window.socketsByKey.Remove(key);
                    Socket.Close();
                    return;
                }
                string[] words = Encoding.UTF8.GetString(Buffer, 0, count).Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Func<string[], string> command;
                string reply = words.Length > 0 && hostCommandFormats.TryGetValue(words[0], out command) ? command(words.Skip(1).ToArray()) : string.Empty;
                Window.SendText(Socket, reply);
                Window.BeginReceive(Socket);
            }
        }

        private sealed class SendState
        {
            public Socket Socket;

            public void OnSent(IAsyncResult ar)
            {
                try
                {
                    Socket.EndSend(ar);
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().Log(ex);
                }
            }
        }

        /// <summary>After a job handed over by the plug-in is queued: the window tells so (the upload watcher uploads it).</summary>
        private sealed class TaskSubmitState
        {
            public string[] Arguments;

            public void Execute(object state)
            {
                ShowMessageOnUi(Arguments[0]);
            }
        }

        private sealed class TreeHitState
        {
            public FrameworkElement Element;

            public DependencyObject GetChildAt(int index)
            {
                return VisualTreeHelper.GetChild(Element.Parent, index);
            }

            public DependencyObject GetOwnChildAt(int index)
            {
                return VisualTreeHelper.GetChild(Element, index);
            }
        }

        private sealed class ImageQueueState
        {
            public Tuple<Image, Action> Item;
            public MainWindow2 Window;

            public void Process()
            {
                Window.DownloadResource(Item.Item1, Item.Item2);
            }
        }

        /// <summary>
        /// Fetches a library material (its zip, FileUrl) and unzips it into the data folder's MaterialId folder,
        /// showing the progress on its tile; then the tile's callback runs and the queue takes the next material.
        /// </summary>
        private sealed class ResourceDownloadState
        {
            public StackPanel BarPanel;
            public Action Callback;
            public Image Image;
            public ProgressBar ProgressBar;
            public LibResouceAwaysResult Resource;
            public MainWindow2 Window;

            public void RunExisting()
            {
                Window.Dispatcher.Invoke(new Action(() => Finish(true)));
            }

            public void RunDownload()
            {
                string folder = Path.Combine(PathStore.GetDataDirectory(), Resource.MaterialId.ToString());
                string zip = folder + ".zip";
                bool done = false;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadProgressChanged += (s, e) => Window.Dispatcher.BeginInvoke(new Action(() => ProgressBar.Value = e.ProgressPercentage));
                        client.DownloadFileTaskAsync(Resource.FileUrl, zip).Wait();
                    }
                    new FastZip().ExtractZip(zip, folder, null);
                    done = true;
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().Log(ex);
                    if (Directory.Exists(folder))
                        Directory.Delete(folder, true);
                }
                if (File.Exists(zip))
                    File.Delete(zip);
                Window.Dispatcher.Invoke(new Action(() => Finish(done)));
            }

            private void Finish(bool done)
            {
                ProgressBar.Visibility = Visibility.Collapsed;
                BarPanel.Visibility = Visibility.Collapsed;
                Image.Visibility = Visibility.Visible;
                Resource.ExistFile = done;
                if (done)
                    Callback?.Invoke();
                else
                    MessageDialog.Show(MessageKind.Error, Window.FindResource("Main_DownloadFailed").ToString());
                Window.isImageBusy = false;
            }
        }
    }
}
