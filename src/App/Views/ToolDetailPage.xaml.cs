/*
 * Shows one tool's details and its files, and downloads chosen files in parallel into a per-tool
 * folder under a data root read from an ini file. LoadFileList fetches the file list from
 * FileRepository, and FillFileList, run on the UI thread, sets toolFilesList. StartDownload then
 * runs DownloadAll on a pool thread; it calls DownloadFileItem for each entry and picks the end
 * view from shared counters. UI handlers and background work share fileResult, toolFilesList,
 * appDataPath, finishedCount, _isDownloadFinish and FileRepository.isStop. A load must complete
 * before a download, since it sets appDataPath and toolFilesList.
 */
using GalaSoft.MvvmLight.Messaging;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace App.Views
{
    /// <summary>
    ///ToolDetailPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ToolDetailPage : Page
    {
        public FileDetails SelectedFile = null;

        private ToolDetails toolDetail;
        private string _iniFilePath;
        /// <summary>
        /// Replaced by each successful LoadFileList call; the sort buttons, the list views and the
        /// file selection window all read its list.
        /// </summary>
        private FileResult fileResult = new FileResult();
        /// <summary>
        /// Data root read from the ini file in LoadFileList. DownloadAll builds the tool folder
        /// from it, so it stays empty until a load has read it.
        /// </summary>
        private string appDataPath = string.Empty;
        /// <summary>
        /// Each flag starts true, so the first click of its sort button sorts ascending and every
        /// later click flips the direction.
        /// </summary>
        private bool nameSort = true;
        private bool monthSort = true;
        private bool sizeSort = true;
        /// <summary>
        /// Files the next download fetches: the whole server list after FillFileList, or the user's
        /// pick after OnFilesSelected. DownloadFileItem reads it by index from worker threads
        /// during a download.
        /// </summary>
        private List<FileDetails> toolFilesList = new List<FileDetails>();
        /// <summary>
        /// Allows one automatic restart in DownloadAll: false lets one partial failure start the
        /// download again, true stops it. StopDownload sets it so a paused run is not restarted.
        /// </summary>
        private bool _isDownloadFinish = false;
        /// <summary>
        /// Files unpacked in the current run. Worker threads raise it with Interlocked, StartBusy
        /// resets it, and it drives the progress bar.
        /// </summary>
        private int finishedCount;
        /// <summary>
        /// The tool and ini path are stored before ShowToolDetails runs, because it reads the tool
        /// back through GetToolDetails.
        /// </summary>
        public ToolDetailPage(ToolDetails d, FileDetails _fd, string _iniPath)
        {
            InitializeComponent();
            SetToolDetails(d);
            SelectedFile = _fd;
            SetIniFilePath(_iniPath);
            ShowToolDetails(d);
        }

        public ToolDetails GetToolDetails()
        {
            return toolDetail;
        }

        public void SetToolDetails(ToolDetails d)
        {
            toolDetail = d;
        }

        public string GetIniFilePath()
        {
            return _iniFilePath;
        }

        public void SetIniFilePath(string d)
        {
            _iniFilePath = d;
        }

        /// <summary>
        /// 返回工具列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonTop_Click(object sender, RoutedEventArgs e)
        {
            // Sends an empty string under the returnToolList key; whatever recipient is registered
            // for that key performs the return.
            Messenger.Default.Send(string.Empty, MessageKeys.returnToolList);
        }

        private async void install_Click(object sender, RoutedEventArgs e)
        {
            // Reset so this run may restart once after a partial failure. LoadFileList is awaited
            // first so toolFilesList and appDataPath are current before StartDownload reads them.
            _isDownloadFinish = false;
            await LoadFileList();
            StartDownload();
        }

        public void OpenInBrowser(string url)
        {
            // Process.Start with a URL hands it to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start(url);
        }

        private void remove_Click(object sender, RoutedEventArgs e)
        {
            Button _b = sender as Button;
            object _o = _b.DataContext;
            // The address comes from a decrypted setting: one fragment is removed, then the tool
            // ID and a suffix are appended.
            string downLoadHandlerServerAddress = EncryptHelper.Decrypt(ConfigLoader.settings[StringDecoder.Decode(-2010393727)]);
            string _newWebSerAdd = downLoadHandlerServerAddress.Replace(StringDecoder.Decode(-2010407594), string.Empty) + this.GetToolDetails().ID + StringDecoder.Decode(-2010393697);
            OpenInBrowser(_newWebSerAdd);
        }

        private void toolCategory_Click(object sender, RoutedEventArgs e)
        {
            string downLoadHandlerServerAddress = EncryptHelper.Decrypt(ConfigLoader.settings[StringDecoder.Decode(-2010393727)]);

            // The category label is lowercased, and one specific value is swapped for another
            // before it goes into the address.
            string category = CategoryButton.Content.ToString().ToLower();
            if (category == StringDecoder.Decode(-2010385113))
            {
                category = StringDecoder.Decode(-2010385112);
            }

            string _newWebSerAdd = downLoadHandlerServerAddress.Replace(StringDecoder.Decode(-2010407594), string.Empty) + category + StringDecoder.Decode(-2010408035);

            OpenInBrowser(_newWebSerAdd);

            // Marking the event handled stops the routed click from bubbling to parent elements.
            e.Handled = true;
        }

        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            await LoadFileList();
        }

        private async void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            // Switches back to the details layout first, then fetches the list again.
            ShowDetails();
            await LoadFileList();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            List<FileDetails> _temp = new List<FileDetails>();
            // Sorts a copy by name. fileResult.list keeps server order, which SetFileListVisible
            // and the retry views show again.
            if (nameSort)
            {
                _temp = fileResult.list.OrderBy(k => k.name).ToList();
                nameSort = false;
            }
            else
            {
                _temp = fileResult.list.OrderByDescending(k => k.name).ToList();
                nameSort = true;
            }
            // Clearing ItemsSource before assigning it makes the ListBox rebuild from the new
            // list.
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = _temp;
            FileListBox.UpdateLayout();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            List<FileDetails> _temp = new List<FileDetails>();
            // The monthSort flag drives this button, which orders by size.
            if (monthSort)
            {
                _temp = fileResult.list.OrderBy(k => k.size).ToList();
                monthSort = false;

            }
            else
            {
                _temp = fileResult.list.OrderByDescending(k => k.size).ToList();
                monthSort = true;
            }
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = _temp;
            FileListBox.UpdateLayout();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            List<FileDetails> _temp = new List<FileDetails>();
            // The sizeSort flag drives this button, which orders by Value.
            if (sizeSort)
            {
                _temp = fileResult.list.OrderBy(k => k.Value).ToList();
                sizeSort = false;
            }
            else
            {
                _temp = fileResult.list.OrderByDescending(k => k.Value).ToList();
                sizeSort = true;
            }
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = _temp;
            FileListBox.UpdateLayout();
        }

        private void ShowDetails()
        {
            // Dispatcher.Invoke runs the view switch on the UI thread and waits for it, so worker
            // threads and the fault continuation can call this.
            this.Dispatcher.Invoke(new Action(SetDetailsVisible));
        }

        private void ShowFileList()
        {
            this.Dispatcher.Invoke(new Action(SetFileListVisible));
        }

        /// <summary>
        /// Reads the data root from the ini file, asks the server for the tool's files, then fills
        /// the list on the UI thread. Any exception is logged and swallowed, and fields keep
        /// whatever was set before the failure.
        /// </summary>
        private async Task LoadFileList()
        {
            try
            {
                appDataPath = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010407218), GetIniFilePath());
                // The tool folder is the data root joined by a fixed fragment to the tool ID;
                // DownloadAll builds the same path.
                string toolFolder = appDataPath + StringDecoder.Decode(-2010408475) + GetToolDetails().ID.ToString();
                fileResult = await FileRepository.GetFileList(AppState.GetCurrentUser().Token, StringDecoder.Decode(-2010412662), GetToolDetails().ID.ToString(), ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                // Invoke blocks until FillFileList has run, so toolFilesList is already set when
                // the awaiting caller resumes.
                this.Dispatcher.Invoke(new Action(() => FillFileList(toolFolder)));
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);
            }
        }

        private void StartDownload()
        {
            try
            {
                // DownloadAll is async, so StartNew yields a Task<Task>. Unwrap exposes the inner
                // task so the continuation sees faults from the whole download, not just its
                // start. The continuation runs only on a fault: it logs the root exception, shows
                // the details layout and offers Continue.
                Task.Factory.StartNew<Task>(DownloadAll).Unwrap().ContinueWith(t =>
                {
                    Logger.GetInstance().Log(t.Exception.GetBaseException());
                    ShowDetails();
                    this.Dispatcher.Invoke(new Action(ShowContinueButton));
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                // Only errors raised while scheduling land here; errors inside DownloadAll reach
                // the continuation instead.
                Logger.GetInstance().Log(ex);
            }
        }

        private void ShowStars(int count)
        {
            BitmapImage fullStar = new BitmapImage(new Uri(StringDecoder.Decode(-2010385092), UriKind.Absolute));
            BitmapImage emptyStar = new BitmapImage(new Uri(StringDecoder.Decode(-2010384911), UriKind.Absolute));
            // Counts outside 0 to 5 leave the star images unchanged.
            if (count < 0 || count > 5)
            {
                return;
            }
            Image[] stars = { Star1Image, Star2Image, Star3Image, Star4Image, Star5Image };
            for (int i = 0; i < stars.Length; i++)
            {
                // Example: a count of 3 fills the first three images and leaves the last two
                // empty.
                stars[i].Source = i < count ? fullStar : emptyStar;
            }
        }

        public void ShowToolDetails(ToolDetails d)
        {
            ToolIcon.Source = d.Ico;
            AuthorText.Text = d.Author;
            NameText.Text = d.Name;
            CategoryButton.Content = d.Category;
            string star;
            string username = string.Empty;
            // Is_original picks the layout. 1 hides the user name and both badges. 2 and 3 show
            // the user name, plus the private or the public badge only when the language name
            // matches one value. Other values change no visibility and leave username empty.
            switch (d.Is_original)
            {
                case 1:
                    username = string.Empty;
                    UsernameLabel.Visibility = Visibility.Collapsed;
                    UsernameHeader.Visibility = Visibility.Collapsed;
                    UsernameText.Visibility = Visibility.Collapsed;
                    PrivateBadge.Visibility = Visibility.Collapsed;
                    PublicBadge.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    username = GetToolDetails().Username;
                    UsernameLabel.Visibility = Visibility.Visible;
                    UsernameHeader.Visibility = Visibility.Visible;
                    UsernameText.Visibility = Visibility.Visible;
                    PrivateBadge.Visibility = LanguageManager.GetLanguageName() == StringDecoder.Decode(-2010409888) ? Visibility.Visible : Visibility.Collapsed;
                    PublicBadge.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    username = GetToolDetails().Username;
                    UsernameLabel.Visibility = Visibility.Visible;
                    UsernameHeader.Visibility = Visibility.Visible;
                    UsernameText.Visibility = Visibility.Visible;
                    PrivateBadge.Visibility = Visibility.Collapsed;
                    PublicBadge.Visibility = LanguageManager.GetLanguageName() == StringDecoder.Decode(-2010409888) ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
            // Author is set again from the stored tool, which is d itself when called from the
            // constructor.
            AuthorText.Text = GetToolDetails().Author;
            UsernameText.Text = username;
            star = GetToolDetails().Star;
            // An empty rating falls back to a fixed default before it is displayed and parsed.
            if (string.IsNullOrEmpty(star))
            {
                star = StringDecoder.Decode(-2010391479);
            }
            StarText.Text = StringDecoder.Decode(-2010384981) + star + StringDecoder.Decode(-2010395220);
            // Only the first character becomes the star count; for example, a rating of "4.5"
            // gives 4 full stars. int.Parse throws if that character is not a digit.
            star = star.Substring(0, 1);
            ShowStars(int.Parse(star));
            UsageCountText.Text = GetToolDetails().Total_using.ToString();
            LikeCountText.Text = GetToolDetails().Zan.ToString();
            UpdateTimeText.Text = GetToolDetails().Update_time.ToString(StringDecoder.Decode(-2010407535));
            SummaryText.Text = GetToolDetails().Summary;
            CommentCountText.Text = GetToolDetails().Comment_num.ToString();
        }

        /// <summary>A file's report mark opens ReportWindow for that file.</summary>
        private void OnReportFileClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opens a modal window owned by this page's window and loads it with the clicked
            // element's data context.
            ReportWindow report = new ReportWindow();
            report.Owner = Window.GetWindow(this);
            report.LoadFileDetails((FileDetails)((FrameworkElement)sender).DataContext);
            report.ShowDialog();
        }

        private void PauseDownloadButton_Click(object sender, RoutedEventArgs e)
        {
            // StopDownload only sets flags; running downloads notice the change by checking
            // FileRepository.isStop.
            this.Dispatcher.Invoke(new Action(StopDownload));
        }

        private void SetDetailsVisible()
        {
            StatsGrid.Visibility = Visibility.Visible;
            SummaryGrid.Visibility = Visibility.Visible;
            ActionGrid.Visibility = Visibility.Visible;
            FileListGrid.Visibility = Visibility.Collapsed;
            ReloadButton.Visibility = Visibility.Collapsed;
            NoFilesNotice.Visibility = Visibility.Collapsed;
        }

        private void SetFileListVisible()
        {
            StatsGrid.Visibility = Visibility.Collapsed;
            SummaryGrid.Visibility = Visibility.Collapsed;
            ActionGrid.Visibility = Visibility.Collapsed;
            FileListGrid.Visibility = Visibility.Visible;
            // Shows fileResult.list in server order, dropping any sort applied by the header
            // buttons.
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = fileResult.list;
            FileListBox.UpdateLayout();
        }

        /// <summary>
        /// Runs on a pool thread. It asks the server for download addresses for all listed files in
        /// one call, then runs DownloadFileItem in parallel and chooses the end state from hasData,
        /// errorCount and reportSucceeded. An empty toolFilesList shows the empty view.
        /// </summary>
        private async Task DownloadAll()
        {
            bool hasData = false;
            int errorCount = 0;
            bool reportSucceeded = false;
            // Same folder as in LoadFileList, built from the appDataPath of the last load.
            string toolFolder = appDataPath + StringDecoder.Decode(-2010408475) + GetToolDetails().ID.ToString();
            if (toolFilesList.Count > 0)
            {
                this.Dispatcher.Invoke(new Action(StartBusy));
                // Clears the stop flag left by an earlier pause before any file starts.
                FileRepository.isStop = false;
                ShowFileList();
                List<string> fileIds = new List<string>();
                foreach (FileDetails file in toolFilesList)
                {
                    fileIds.Add(file.file_id);
                }
                // One request covers every file ID; the reply maps each file_id to an address,
                // which DownloadFileItem looks up.
                DownloadDataResult downloadResult = await FileRepository.DownloadCheckData(AppState.GetCurrentUser().Token, fileIds.ToArray(), ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
                ParallelOptions parallelOptions = new ParallelOptions();
                // int.Parse throws if this setting is not a number, which faults the task and
                // reaches the continuation in StartDownload.
                parallelOptions.MaxDegreeOfParallelism = int.Parse(ConfigLoader.settings[StringDecoder.Decode(-2010385178)]);
                // Parallel.For blocks until every iteration finishes or the loop is stopped. The
                // three flags are locals captured by the lambda and passed by ref, so all
                // iterations update the same variables.
                Parallel.For(0, toolFilesList.Count, parallelOptions, (index, loopState) => DownloadFileItem(index, loopState, downloadResult, toolFolder, ref hasData, ref errorCount, ref reportSucceeded));
                ShowDetails();
                this.Dispatcher.Invoke(new Action(ShowRedownloadButton));
                // Example: 5 files, each with an address and unpacked, gives errorCount 0 and
                // hasData true, so a success message. Which message appears depends on whether any
                // file replaced an existing copy.
                if (errorCount == 0 && hasData)
                {
                    this.Dispatcher.Invoke(new Action(HidePauseDownloadButton));
                    if (reportSucceeded)
                    {
                        MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010385162), null);
                    }
                    else
                    {
                        MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010385273), null);
                    }
                }
                else if (!_isDownloadFinish && hasData)
                {
                    _isDownloadFinish = true;
                    StartDownload();
                }
                else if (!hasData)
                {
                    this.Dispatcher.Invoke(new Action(ShowRetryView));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(ShowContinueButton));
                }
            }
            else
            {
                this.Dispatcher.Invoke(new Action(ShowEmptyView));
            }
        }

        private void StartBusy()
        {
            // Resets the counter and progress bar so the percentage starts over for this run.
            finishedCount = 0;
            DownloadProgressBar.Value = 0;
            PauseDownloadButton.Content = StringDecoder.Decode(-2010404742);
            PauseDownloadButton.IsEnabled = true;
            PauseDownloadButton.Visibility = Visibility.Visible;
        }

        private void ShowRedownloadButton()
        {
            RedownloadButton.Visibility = Visibility.Visible;
            ContinueButton.Visibility = Visibility.Collapsed;
            StartButton.Visibility = Visibility.Collapsed;
        }

        private void HidePauseDownloadButton()
        {
            PauseDownloadButton.Visibility = Visibility.Collapsed;
        }

        private void ShowRetryView()
        {
            PauseDownloadButton.Visibility = Visibility.Collapsed;
            RedownloadButton.Visibility = Visibility.Visible;
            ContinueButton.Visibility = Visibility.Collapsed;
            StartButton.Visibility = Visibility.Collapsed;
            FileListGrid.Visibility = Visibility.Visible;
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = fileResult.list;
            FileListBox.UpdateLayout();
            ReloadButton.Visibility = Visibility.Visible;
            NoFilesNotice.Visibility = Visibility.Visible;
        }

        private void ShowContinueButton()
        {
            RedownloadButton.Visibility = Visibility.Collapsed;
            ContinueButton.Visibility = Visibility.Visible;
            PauseDownloadButton.Visibility = Visibility.Collapsed;
        }

        private void ShowEmptyView()
        {
            PauseDownloadButton.Visibility = Visibility.Collapsed;
            RedownloadButton.Visibility = Visibility.Visible;
            ContinueButton.Visibility = Visibility.Collapsed;
            StartButton.Visibility = Visibility.Collapsed;
            FileListGrid.Visibility = Visibility.Visible;
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = fileResult.list;
            FileListBox.UpdateLayout();
            ReloadButton.Visibility = Visibility.Visible;
            NoFilesNotice.Visibility = Visibility.Visible;
        }

        private void StopDownload()
        {
            // Setting _isDownloadFinish keeps DownloadAll from restarting after the pause. isStop
            // is read through the FileRepository type, so every DownloadFileItem iteration sees
            // it.
            _isDownloadFinish = true;
            FileRepository.isStop = true;
            PauseDownloadButton.IsEnabled = false;
            PauseDownloadButton.Content = StringDecoder.Decode(-2010383769);
        }

        /// <summary>
        /// 下载工具: the user ticks the files to download (FileSelectionWindow), which are then downloaded.
        /// </summary>
        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // The handler is registered through a static method only while the dialog is open, and
            // removed once ShowDialog returns.
            FileSelectionWindow window = new FileSelectionWindow();
            window.Owner = Window.GetWindow(this);
            window.Files(fileResult.list);
            FileSelectionWindow.AddSelectionCompletedHandler(OnFilesSelected);
            window.ShowDialog();
            FileSelectionWindow.RemoveSelectionCompletedHandler(OnFilesSelected);
        }

        private void OnFilesSelected(object sender, FileDetailsEventArgs e)
        {
            // A cancelled or empty selection leaves toolFilesList unchanged and starts nothing.
            if (e.Succeeded && e.Files.Count > 0)
            {
                _isDownloadFinish = false;
                toolFilesList = e.Files;
                StartDownload();
            }
        }

        /// <summary>
        /// Shows the tool's files from the server's reply; they are the files to download. A tool whose files
        /// are all in its folder (toolFolder) offers to download them again instead.
        /// </summary>
        private void FillFileList(string toolFolder)
        {
            toolFilesList = fileResult.list;
            FileListBox.ItemsSource = null;
            FileListBox.ItemsSource = toolFilesList;
            // All returns true on an empty list, hence the Count check: no files counts as not
            // downloaded. Example: two files with only one present in the folder shows Start.
            bool downloaded = toolFilesList.Count > 0 && toolFilesList.All(file => File.Exists(Path.Combine(toolFolder, file.name)));
            StartButton.Visibility = downloaded ? Visibility.Collapsed : Visibility.Visible;
            RedownloadButton.Visibility = downloaded ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Downloads the file at index from its address in downloadResult and unpacks it into the tool's folder
        /// (toolFolder). hasData: some file had an address; errorCount: the files without an address, failed or
        /// stopped; reportSucceeded: a file replaced an older copy (the tool was updated).
        /// </summary>
        private void DownloadFileItem(int index, ParallelLoopState loopState, DownloadDataResult downloadResult, string toolFolder, ref bool hasData, ref int errorCount, ref bool reportSucceeded)
        {
            FileDetails file = toolFilesList[index];
            string url = null;
            // With no reply data, or no address for this file_id, the file counts as an error and
            // returns before hasData is set.
            if (downloadResult.data == null || !downloadResult.data.TryGetValue(file.file_id, out url))
            {
                Interlocked.Increment(ref errorCount);
                return;
            }
            hasData = true;
            try
            {
                Directory.CreateDirectory(toolFolder);
                // The archive is named by file_id inside the tool folder, so parallel files do not
                // share a path.
                string zipPath = Path.Combine(toolFolder, file.file_id + ".zip");
                // Checked before the download, so existed means a copy was already there from an
                // earlier run.
                bool existed = File.Exists(Path.Combine(toolFolder, file.name));
                // isStop is checked before and after the transfer, so a pause during it still
                // prevents unpacking. loopState.Stop keeps further iterations from starting.
                if (!FileRepository.isStop)
                {
                    FileRepository.FileDownload(url, zipPath);
                }
                if (FileRepository.isStop)
                {
                    Interlocked.Increment(ref errorCount);
                    loopState.Stop();
                    return;
                }
                // A null filter extracts every entry into the tool folder; the archive is deleted
                // afterwards.
                new FastZip().ExtractZip(zipPath, toolFolder, null);
                File.Delete(zipPath);
                if (existed)
                {
                    reportSucceeded = true;
                }
                // Interlocked gives each finished file its own count; for example, the 3rd of 4
                // files sets the bar to 75.
                int finished = Interlocked.Increment(ref finishedCount);
                this.Dispatcher.Invoke(new Action(() => DownloadProgressBar.Value = finished * 100.0 / toolFilesList.Count));
            }
            catch (Exception ex)
            {
                // Any download, file or unpack error counts as a failure and is logged, so the
                // other iterations continue.
                Interlocked.Increment(ref errorCount);
                Logger.GetInstance().Log(ex);
            }
        }
    }
}
