/*
 * Shows an image that can be zoomed with the mouse wheel and dragged with the left button. Setting
 * ImagePath loads the file into PreviewImage. The wheel and drag handlers then change the shared
 * ZoomTransform scale and PanTransform offset. dragStart carries the last pointer position from
 * the button press through each move. A helper also rebuilds a System.Drawing bitmap as a WPF
 * BitmapImage.
 */
namespace App.Views
{
    using System.Windows.Markup;

    using System;
    using System.IO;

    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// 360度展示.
    /// </summary>
    public sealed partial class ZoomableImageView : UserControl
    {
        /// <summary>
        /// 鼠标按下坐标，用于拖动图片.
        /// </summary>
        private System.Windows.Point dragStart;

        /// <summary>
        /// 初始化控件.
        /// </summary>
        public ZoomableImageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 360度图片路径依赖属性.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register(StringDecoder.Decode(-2010413624), typeof(string), typeof(ZoomableImageView), new PropertyMetadata(string.Empty, OnImagePathChanged));

        public static object SyncRoot = new object();

        /// <summary>
        /// 360度图片路径.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return (string)GetValue(ImagePathProperty);
            }

            set
            {
                SetValue(ImagePathProperty, value);
            }
        }

        /// <summary>
        /// 360度图片路径变化处理.
        /// </summary>
        /// <param name="d">依赖属性.</param>
        /// <param name="e">消息参数.</param>
        private static void OnImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null or blank paths are ignored, so the image already shown stays in place.
            if (e.NewValue == null || string.IsNullOrWhiteSpace(e.NewValue.ToString()))
            {
                return;
            }

            var path = e.NewValue.ToString();
            var view = d as ZoomableImageView;

            var image = new BitmapImage();
            image.BeginInit();
            // The path must form an absolute URI, such as a full file path, and OnLoad reads the
            // whole image during EndInit rather than on demand.
            image.UriSource = new Uri(path, UriKind.Absolute);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();

            view.PreviewImage.Source = image;
        }

        /// <summary>
        /// 解析Bitmap图片.
        /// </summary>
        /// <param name="source">图片.</param>
        public BitmapImage ConvertToBitmapImage(Bitmap source)
        {
            var copy = new Bitmap(source.Width, source.Height);
            // Each pixel is copied with only its red, green and blue channels, so the copy is
            // fully opaque.
            for (var x = 0; x < source.Width; x++)
            {
                for (var y = 0; y < source.Height; y++)
                {
                    var pixel = source.GetPixel(x, y);
                    var color = System.Drawing.Color.FromArgb(pixel.R,pixel.G,pixel.B);
                    copy.SetPixel(x, y, color);
                }
            }

            // The copy is encoded as BMP, and its bytes reach the BitmapImage through a fresh
            // stream.
            var stream = new MemoryStream();
            copy.Save(stream, ImageFormat.Bmp);
            copy.Dispose();
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(stream.ToArray());
            image.EndInit();

            return image;
        }

        /// <summary>
        /// 鼠标滚轮事件，用于放大缩小图片.
        /// </summary>
        private void OnPreviewImageMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var before = e.GetPosition(PreviewImage);
            // Scrolling up multiplies the scale by 1.2 and scrolling down divides it by 1.2, but
            // it never goes below 1: at 1.2 a step down gives 1, and at 1 it gives about 0.83,
            // which is clamped back to 1.
            var scale = ZoomTransform.ScaleX * (e.Delta > 0 ? 1.2 : 1/1.2);
            scale = Math.Max(scale, 1);
            ZoomTransform.ScaleX = scale;
            ZoomTransform.ScaleY = scale;

            // At the minimum scale the pan is cleared, so the image returns to its unshifted
            // position.
            if (scale == 1)
            {
                PanTransform.X = 0;
                PanTransform.Y = 0;
                return;
            }

            // The pointer is read again after rescaling and the shift is added to the pan, which
            // keeps the point under the cursor in place while zooming.
            var after = e.GetPosition(PreviewImage);
            PanTransform.X += after.X - before.X;
            PanTransform.Y += after.Y - before.Y;
        }

        /// <summary>
        /// 鼠标左键按下.
        /// </summary>
        private void OnPreviewImageMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded here so the first move measures from the press point.
            dragStart = e.GetPosition(ViewerGrid);
        }

        /// <summary>
        /// 鼠标移动事件，用于拖动图片.
        /// </summary>
        private void OnPreviewImageMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton !=System.Windows.Input.MouseButtonState.Pressed)
            {
                return;
            }
            
            var current = e.GetPosition(ViewerGrid);
            // Pointer movement is divided by the scale, so at scale 2 a 10-pixel drag pans by 5.
            PanTransform.X += (current.X - dragStart.X) / ZoomTransform.ScaleX;
            PanTransform.Y += (current.Y - dragStart.Y) / ZoomTransform.ScaleY;

            // Resetting the start makes each move add only its own increment.
            dragStart = current;
        }
    }
}
