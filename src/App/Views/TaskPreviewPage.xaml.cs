/*
 * Shows a rendering task's details and preview, either as one final-render image or as a real-time
 * mosaic built from per-tile grab images. The constructor fills the text fields and picks which
 * preview view is visible from isOpen. It then starts a background thread chosen by
 * downloadStatus: 25 builds the mosaic once, and 5 rebuilds it every 8 seconds until the page
 * unloads, starting again when the page is loaded. Each thread downloads the tile images,
 * ComposeGridImage stitches them into a JPEG stream sized by the tiles count, and the result is
 * handed to imageHost on the UI thread through Dispatcher.Invoke.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Image = System.Drawing.Image;
namespace App.Views
{
    using BrineNix.ToolBox.Model.Data;

    using BrineNix.ToolBox.Model.Repository;

    /// <summary>
    /// TaskPreviewPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class TaskPreviewPage : Page
    {
        /// <summary>
        /// Field for the polling thread; the loop exits once this field points at a different
        /// thread, so replacing it retires any older loop.
        /// </summary>
        private Thread thread = null;
        private Thread thread1 = null;
        /// <summary>
        /// Defaults to an empty task so the field is non-null even when the constructor receives
        /// null.
        /// </summary>
        private GarnonexTask _task =new GarnonexTask();
        /// <summary>
        /// Read by the polling loop on each pass; cleared on Unloaded and set again on Loaded.
        /// </summary>
        public bool autoRefresh = true;
        public TaskPreviewPage(GarnonexTask task, int downloadStatus)
        {
            InitializeComponent();
            previewImage.PreviewImage.Stretch = System.Windows.Media.Stretch.Fill;
            if (task != null)
            {
                _task = task;
                _taskID = task.id;

                // The tile count comes from the repository record for this task, and falls back to
                // 16 when none is found, which ComposeGridImage turns into a 4x4 grid.
                var renderingTask = RenderingRepository.gettaskbyid(task.id.ToString());
                if (renderingTask != null)
                {
                    tiles = renderingTask.Tiles;
                }
                else
                {
                    tiles = 16;
                }

                // When isOpen is 1, both radio buttons are shown with final selected and the final
                // image is loaded; otherwise only the real-time view is offered.
                if (task.isOpen == 1)
                {
                    this.finalRadio.Visibility = Visibility.Visible;
                    this.realTimeRadio.Visibility = Visibility.Visible;
                    this.finalRadio.IsChecked = true;
                    this.realTimeRadio.IsChecked = false;
                    imageHost.Visibility = Visibility.Collapsed;
                    previewImage.Visibility = Visibility.Visible;
                    // Type 2 asks for the final image, and only the first URL of the first group
                    // is displayed.
                    var response = RenderingRepository.loadTaskProcessImg(_taskID, 2, BrineNix.ToolBox.Model.Entity.publicSaveClass.platform);
                    if (response != null && response.Data != null && response.Data.grabInfo != null)
                    {
                        var imageurl = response.Data.grabInfo[0][0].absolutegrabUrl;
                        previewImage.ImagePath = imageurl;
                    }
                }
                else
                {
                    this.finalRadio.Visibility = Visibility.Collapsed;
                    this.realTimeRadio.Visibility = Visibility.Visible;
                    this.realTimeRadio.IsChecked = true;
                    imageHost.Visibility = Visibility.Visible;
                    previewImage.Visibility = Visibility.Collapsed;
                }
                //将时间戳转换为当地时区的时间
                #region 时间戳
                double lTime = Convert.ToDouble(task.submitDate);
                // submitDate is read as milliseconds after the Unix epoch, with the epoch taken in
                // local time; for example 86400000 gives one day after it.
                System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                DateTime newTime = startTime.AddMilliseconds(lTime);
                this.submitTimeText.Text = StringDecoder.Decode(-2010402316) + newTime.ToString(); 
                #endregion

                double completedTime = 0;
                // For opened tasks the completion date comes from the sub-task list: the second
                // entry when there is more than one, otherwise the first.
                if (task.isOpen == 1)
                {
                    if (task.respRenderingTaskList != null && task.respRenderingTaskList.Count > 0)
                    {
                        //判断渲染任务是否多任务
                        if (task.respRenderingTaskList.Count > 1)
                        {
                            //任务已经被点击播放，任务显示的完成时间应是任务明细中第二个子任务的完成时间
                            completedTime = Convert.ToDouble(task.respRenderingTaskList[1].completedDate);
                        }
                        else
                        {
                            //未被点击播放任务显示的完成时间应是任务明细中第一个子任务的完成时间
                            completedTime = Convert.ToDouble(task.respRenderingTaskList[0].completedDate);
                        }

                        // The completion time is shown only when the first sub-task has status 25
                        // and the second, if present, has status 25 too.
                        if (task.respRenderingTaskList[0].taskStatus == 25 && (task.respRenderingTaskList.Count < 2 || task.respRenderingTaskList[1].taskStatus == 25))
                        {
                            //将时间戳换为当日时区时间
                            DateTime endTimenew = startTime.AddMilliseconds(completedTime);
                            this.completedTimeText.Text = StringDecoder.Decode(-2010402429) + endTimenew.ToString();
                        }
                        
                    }
                }
                else
                {
                    completedTime = Convert.ToDouble(task.completedDate);
                    if (task.taskStatus == 25) {
                        //任务状态已经渲染失败，任务显示的完成时间应是子任务的完成时间
                        DateTime endTimenew = startTime.AddMilliseconds(completedTime);
                        this.completedTimeText.Text = StringDecoder.Decode(-2010402429) + endTimenew.ToString();
                    }
                }
                this.taskAliasText.Text = task.taskAlias;
                this.sceneNameText.Text = task.SceneName;

                // Status 25 loads the mosaic once, 5 starts polling, and any other value starts no
                // thread.
                if (downloadStatus == 25)
                {
                    thread1 = new Thread(LoadingRealTimeImage1);
                    thread1.Name = StringDecoder.Decode(-2010402414);
                    thread1.IsBackground = true;
                    thread1.Priority = ThreadPriority.BelowNormal;
                    thread1.Start(); 
                }
                else if (downloadStatus == 5)
                {
                    thread = new Thread(LoadingRealTimeImage);
                    thread.Name = StringDecoder.Decode(-2010402387);
                    thread.IsBackground = true;
                    thread.Priority = ThreadPriority.BelowNormal;
                    thread.Start(); 
                    // 页面卸载后停止刷新，再次显示时重新开始
                    Unloaded += delegate { autoRefresh = false; };
                    Loaded += delegate
                    {
                        if (!autoRefresh)
                        {
                            autoRefresh = true;
                            // A fresh thread is started under the same name; because the field now
                            // holds it, an older loop still sleeping fails the current-thread
                            // check and ends.
                            thread = new Thread(LoadingRealTimeImage) { Name = thread.Name, IsBackground = true, Priority = ThreadPriority.BelowNormal };
                            thread.Start();
                        }
                    };
                }
            }
        }

        /// <summary>
        /// 获取小图
        /// </summary>
        private bool LoadingImageSmall2()
        {
            // Type 5 asks for the tile grab images; the groups are flattened in order, so list
            // position decides each tile's grid cell.
            var response = RenderingRepository.loadTaskProcessImg(_taskID, 5, BrineNix.ToolBox.Model.Entity.publicSaveClass.platform);
            if (response != null && response.Data != null && response.Data.grabInfo != null)
            {
                var arrList = response.Data.grabInfo.SelectMany(l => l).ToList();
                // A null stream means no tile image could be downloaded, so the view falls back to
                // an empty image.
                Stream stream = (MemoryStream)ComposeGridImage(arrList);
                if (stream != null)
                {
                    this.Dispatcher.Invoke(
                        new Action(
                            delegate
                            {
                                // With BitmapCacheOption.None the frame decodes from the stream
                                // when it is needed, so the stream is not closed here.
                                this.imageHost.zoomImage.Source = BitmapFrame.Create(stream,BitmapCreateOptions.None, BitmapCacheOption.None);
                                Logger.GetInstance().Log(string.Concat("0005-The picture in the RealTime tile has loaded successfully-taskId:", this._taskID, "-localTaskId:", this._localTaskId, "-ProjectName:", this.taskAliasText.Text));
                            }));
                }
                else
                {
                    //获取小图资料图
                    this.Dispatcher.Invoke(new Action(LaodingImage));
                }
                // True whenever the response carried grab info, even if no tile loaded, so polling
                // continues; false ends the loop.
                return true;
            }
            return false;
        }
        private void LoadingRealTimeImage()
        {
            // Stops when autoRefresh is cleared, when a newer thread has replaced this one, or
            // when a fetch returns nothing; waits 8 seconds between fetches.
            while (autoRefresh && thread == Thread.CurrentThread && LoadingImageSmall2())
            {
                Thread.Sleep(8000);
            }
        }
        private void LoadingRealTimeImage1()
        {
            // Same fetch and compose as LoadingImageSmall2, run once, with default BitmapFrame
            // options.
            var response = RenderingRepository.loadTaskProcessImg(_taskID, 5, BrineNix.ToolBox.Model.Entity.publicSaveClass.platform);
            if (response != null && response.Data != null && response.Data.grabInfo != null)
            {
                var arrList = response.Data.grabInfo.SelectMany(l => l).ToList();
                Stream stream = (MemoryStream)ComposeGridImage(arrList);
                if (stream != null)
                {
                    this.Dispatcher.Invoke(
                        new Action(
                            delegate
                            {
                                this.imageHost.zoomImage.Source = BitmapFrame.Create(stream);
                                Logger.GetInstance().Log(string.Concat("0005-The picture in the RealTime tile has loaded successfully-taskId:", this._taskID, "-localTaskId:", this._localTaskId, "-ProjectName:", this.taskAliasText.Text));
                            }));
                }
                else
                {
                    //获取小图资料图
                    this.Dispatcher.Invoke(new Action(LaodingImage));
                }
            }
        }
        /// <summary>
        /// 加载小图资料图
        /// </summary>
        private void LaodingImage()
        {
            // Clearing the source and then assigning a BitmapImage with no source leaves the view
            // blank.
            this.imageHost.zoomImage.Source = null;
            this.imageHost.zoomImage.Source = new BitmapImage();
        }
        public BitmapSource ToBitmapSource(Bitmap target)
        {
            // GetHbitmap creates a GDI handle that the garbage collector does not release, so
            // DeleteObject frees it once WPF has made its own BitmapSource.
            IntPtr hBitmap = target.GetHbitmap();
            BitmapSource result = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            return result;
        }

       /// <summary>
       /// Expected values are 1, 4 or 9; any other value gives a 4x4 grid.
       /// </summary>
       public int tiles { get; set; }
       public static object syncLock = new object();
        /// <summary>
        /// 资料图马赛克
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public object ComposeGridImage(List<grabInfoDetail> list)
        {
            // Maps the tile count to cells per side: 1 gives 1, 4 gives 2, 9 gives 3, anything
            // else 4.
            var number = 4;
            if (tiles == 1)
            {
                number = 1;
            }
            else if (tiles == 4)
            {
                number = 2;
            }
            else if (tiles == 9)
            {
                number = 3;
            }

            // Downloads every URL one after another on the calling thread; a failed download
            // becomes a tagged fallback image or null.
            Image[] images = list.Select(l => GetImage(l.absolutegrabUrl)).ToArray();

            // The first image that downloaded sets the canvas size, and every tile is cut from its
            // own image with the rectangle of its cell.
            Image image = images.FirstOrDefault(l => l != null);
            int width, height, realWidth, realHeight;
            if (image != null)
            {
                width = image.Width;
                height = image.Height;
                // Example: a 1000x750 image with 4 per side gives 250x187 cells, and modY is 2.
                realWidth = width / number;
                realHeight = height / number;
                int modY = height % number;
                int modX = width % number;
                Bitmap bitmap = new Bitmap(width, height);
                Graphics graphics = Graphics.FromImage(bitmap);
                int index = 0;

                while (index < images.Length)
                {
                    if (images[index] == null)
                    {
                        index++;
                        continue;
                    }
                    // Row-major placement: index 5 with 4 per side lands in column 1, row 1.
                    // Source and destination rectangles are the same, so each image supplies only
                    // its own cell's region, shifted by one pixel.
                    int i = index % number;
                    int j = index / number;
                    Rectangle rectangle = new Rectangle();
                    rectangle.X = realWidth * i + 1;
                    rectangle.Width = realWidth;
                    rectangle.Y = realHeight * j + 1;
                    // The bottom row also takes the rows' leftover height, so the cells reach the
                    // canvas bottom.
                    rectangle.Height = realHeight + (j == number - 1 ? modY : 0);
                    graphics.DrawImage(images[index], rectangle, rectangle, GraphicsUnit.Pixel);

                    // Only fallback images from GetImage carry a Tag; its text is drawn in orange
                    // 40 pixels right of the cell's left edge and 55 pixels above its bottom.
                    if (images[index].Tag != null && images[index].Tag.ToString() != string.Empty)
                    {
                        var font = new Font(StringDecoder.Decode(-2010402374), 10, System.Drawing.FontStyle.Regular);
                        var brush = new System.Drawing.SolidBrush(System.Drawing.Color.Orange);
                        using (font)
                        using (brush)
                        {
                            float x = rectangle.X + 40;
                            float y = rectangle.Y + rectangle.Height - 55;
                      
                            Rectangle rectangleString = new Rectangle(0, 0, 250, 50);
                            string text = images[index].Tag.ToString();
                            graphics.DrawString(text, font, brush,x,y);
                        }
                    }
                    index++;
                }
                graphics.Save();
                MemoryStream stream = new MemoryStream();
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The stream is rewound so the reader starts at the first byte; the caller owns it
                // from here.
                stream.Position = 0;
                graphics.Dispose();
                bitmap.Dispose();
                // The downloaded images are disposed once drawn; null slots are skipped.
                foreach (Image img in images)
                {
                    img?.Dispose();
                }
                return stream;
            }
            // Null when every download failed, including the fallbacks.
            return null;
        }

        private static Image GetImage(string url)
        {
            Image image = null;
            try
            {
                // On any download or decode error, a fixed fallback image is fetched and tagged so
                // ComposeGridImage labels it; if that fails as well, null is returned.
                image = Image.FromStream(new MemoryStream(new WebClient().DownloadData(url)));
                return image;
            }
            catch (Exception)
            {
                //加载资料图
                try
                {
                    image = Image.FromStream(new MemoryStream(new WebClient().DownloadData(StringDecoder.Decode(-2010401273))));
                }
                catch (Exception)
                {
                    return null;
                }
                image.Tag = StringDecoder.Decode(-2010401240);
                return image;
            }
        }
        /// <summary>
        /// Set from the task in the constructor and used for every repository call on this page.
        /// </summary>
        private int _taskID { get; set; }
        public int GetTaskId()
        {
            return _taskID;
        }
        public void SetTaskId(int value)
        {
            _taskID = value;
        }
        /// <summary>
        /// Only set through SetTaskKey and only used in the log messages.
        /// </summary>
        private string _localTaskId { get; set; }
        public string GetTaskKey()
        {
            return _localTaskId;
        }
        public void SetTaskKey(string value)
        {
            _localTaskId = value;
        }


        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);
        /// <summary>
        /// Fetches the final image again each time this option is checked.
        /// </summary>
        private void rbtn_FinalRendering_Checked(object sender, RoutedEventArgs e)
        {
            this.previewImage.Visibility = Visibility.Visible;
            this.imageHost.Visibility = Visibility.Collapsed;
            var response = RenderingRepository.loadTaskProcessImg(_taskID, 2, BrineNix.ToolBox.Model.Entity.publicSaveClass.platform);
            if (response != null && response.Data != null && response.Data.grabInfo != null)
            {
                string path1 = response.Data.grabInfo[0][0].absolutegrabUrl;
                this.previewImage.ImagePath = path1;
            }
        }
        /// <summary>
        /// Only swaps visibility; the mosaic and any polling thread keep running as before.
        /// </summary>
        private void rbtn_RealTime_Checked(object sender, RoutedEventArgs e)
        {
            this.imageHost.Visibility = Visibility.Visible;
            this.previewImage.Visibility = Visibility.Collapsed;
        }
        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            // Sends an empty string under the returnToolList key; navigation is left to the
            // message's receivers.
            Messenger.Default.Send<string>(string.Empty, MessageKeys.returnToolList);
        }
    }
}
