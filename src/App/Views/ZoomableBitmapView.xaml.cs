/*
 * Image viewer control that zooms with the mouse wheel and pans by dragging, using the
 * zoomTransform scale and panTransform offset. Images arrive through the IImageSource dependency
 * property. Its callback reloads URI-based images with OnLoad caching and shows other images as
 * given. rendermouseDown is shared by the button-down and mouse-move handlers, so a drag must
 * start with a press on the image. ConvertToBitmapImage turns a System.Drawing bitmap into an
 * opaque BitmapImage.
 */
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace App.Views
{
    /// <summary>
    /// ZoomableBitmapView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ZoomableBitmapView : UserControl
    {
        /// <summary>
        /// 鼠标按下位置
        /// </summary>
        private Point rendermouseDown;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ZoomableBitmapView()
        {
            this.InitializeComponent();
        }

        #region 图片源

        /// <summary>
        /// 图片源
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
    DependencyProperty.Register(StringDecoder.Decode(-2010413673), typeof(BitmapImage), typeof(ZoomableBitmapView),
    new PropertyMetadata(new BitmapImage(), IImageSourceChanged));

        /// <summary>
        /// 图片源
        /// </summary>
        public BitmapImage IImageSource
        {
            get { return (BitmapImage)this.GetValue(ImageSourceProperty); }
            set { this.SetValue(ImageSourceProperty, value); }
        }
        #endregion

        #region  图片源改变回调函数

        /// <summary>
        /// 图片源改变回调函数
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            BitmapImage newImageUrl = (BitmapImage)e.NewValue;
            // The property is registered on ZoomableBitmapView, so d is always this control.
            ZoomableBitmapView fiImage = d as ZoomableBitmapView;
            // Images with no UriSource, such as those built from a stream, are shown as given
            // without reloading.
            if (newImageUrl.UriSource == null)
            {
                fiImage.zoomImage.Source = newImageUrl;
                return;
            }
            BitmapImage bImage = new BitmapImage();
            bImage.BeginInit();
            bImage.UriSource = newImageUrl.UriSource;
            // OnLoad decodes the whole image during EndInit and keeps it in memory, so the source
            // is not read again afterwards.
            bImage.CacheOption = BitmapCacheOption.OnLoad;
            bImage.EndInit();
            fiImage.zoomImage.Source = bImage;
        }
        #endregion

        #region 同步锁
        /// <summary>
        /// 同步锁
        /// </summary>
        public static object SyncRoot = new object();
        #endregion

        #region 创建图片
        /// <summary>
        /// 创建图片
        /// </summary>
        /// <param name="IImgBitmap"></param>
        /// <returns></returns>
        public BitmapImage ConvertToBitmapImage(System.Drawing.Bitmap IImgBitmap)
        {
            System.Drawing.Bitmap tempBmp = new System.Drawing.Bitmap(IImgBitmap.Width, IImgBitmap.Height);
            // Copies the image pixel by pixel, costing Width × Height GetPixel and SetPixel calls
            // (one million each for 1000×1000).
            for (int i = 0; i < IImgBitmap.Width; i++)
                for (int j = 0; j < IImgBitmap.Height; j++)
                {
                    System.Drawing.Color tempColor = IImgBitmap.GetPixel(i, j);
                    // The three-argument FromArgb sets alpha to 255, so every pixel in the copy is
                    // fully opaque.
                    System.Drawing.Color newColor = System.Drawing.Color.FromArgb(tempColor.R, tempColor.G, tempColor.B);
                    tempBmp.SetPixel(i, j, newColor);
                }

            System.IO.MemoryStream tempMS = new System.IO.MemoryStream();
            tempBmp.Save(tempMS, System.Drawing.Imaging.ImageFormat.Bmp);
            tempBmp.Dispose();
            BitmapImage retImage = new BitmapImage();
            retImage.BeginInit();

            // BitmapImage reads from its own copy of the encoded BMP bytes rather than from
            // tempMS.
            retImage.StreamSource = new System.IO.MemoryStream(tempMS.ToArray());
            retImage.EndInit();
            return retImage;
        }
        #endregion

        #region 鼠标滚轮事件
        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IImage_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point rick_point = e.GetPosition(zoomImage);
            //滚轮的大小设置放大,这里注意下，滚轮Delta方向大小不固定的，一般是120.
            double zoomfix = zoomTransform.ScaleX * (e.Delta > 0 ? 1.2 : (1 / 1.2));
            // Scale is clamped at 1, so zooming out never shrinks the image below its natural
            // size; for example, 1 / 1.2 = 0.833 becomes 1.
            zoomfix = System.Math.Max(zoomfix, 1);
            zoomTransform.ScaleX = (zoomfix);
            zoomTransform.ScaleY = (zoomfix);
            // Back at scale 1, the pan offset is cleared so the image returns to its original
            // position.
            if (zoomfix == 1)
            {
                panTransform.X = 0;
                panTransform.Y = 0;
            }
            else
            {
                // The cursor position is read again after the scale change, and the difference
                // between the two readings is added to the pan offset.
                Point rick_point2 = e.GetPosition(zoomImage);
                panTransform.X += rick_point2.X - rick_point.X;
                panTransform.Y += rick_point2.Y - rick_point.Y;
            }
        }
        #endregion

        #region 鼠标按下事件
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The point is taken relative to canvasGrid, which is not itself scaled, so drag
            // distances are in untransformed units.
            rendermouseDown = e.GetPosition(canvasGrid);
        }
        #endregion

        #region 鼠标移动事件
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point rick_point = e.GetPosition(canvasGrid);
            // The drag distance is divided by the current scale. At ScaleX 2, a 10-unit drag adds
            // 5 to X.
            panTransform.X += (rick_point.X - rendermouseDown.X) / zoomTransform.ScaleX;
            panTransform.Y += (rick_point.Y - rendermouseDown.Y) / zoomTransform.ScaleY;
            // The reference point moves with each event, so every MouseMove adds only the movement
            // since the previous one.
            rendermouseDown = rick_point;
        }
        #endregion
    }
}
