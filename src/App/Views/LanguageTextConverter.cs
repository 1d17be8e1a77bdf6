using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace App.Views
{
    public sealed class LanguageTextConverter : IValueConverter
    {
        public LanguageTextConverter()
        {

        }


        /// <summary>
        /// Expects a List&lt;string&gt; with at least two entries: index 0 when
        /// MainWindow4.isRenderOutputTab is true, index 1 otherwise. Any other value leaves texts
        /// null, and the indexing throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            string text = string.Empty;
         
            List<string> texts = value as List<string>;

            if (MainWindow4.isRenderOutputTab==true)
            {
                text = texts[0].ToString();
            }
            else
            {
                text = texts[1].ToString();
            }
          
            return text;
        }
        public BitmapImage ToBitmapImage(Bitmap bmp)
        {
            Bitmap bmp1 = new Bitmap(bmp.Width, bmp.Height);
            for (int i = 0; i < bmp.Width; i++)
            {
                for (int j = 0; j < bmp.Height; j++)
                {
                    System.Drawing.Color pixel = bmp.GetPixel(i, j);
                    // The three-argument FromArgb sets alpha to 255, so every copied pixel is
                    // fully opaque and any transparency in the source is dropped.
                    System.Drawing.Color newColor = System.Drawing.Color.FromArgb(pixel.R, pixel.G, pixel.B);
                    bmp1.SetPixel(i, j, newColor);
                }
            }

            MemoryStream ms = new MemoryStream();
            bmp1.Save(ms, ImageFormat.Bmp);
            bmp1.Dispose();
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // The image decodes from a new stream over a byte copy of the saved BMP.
            image.StreamSource = new MemoryStream(ms.ToArray());
            image.EndInit();
            return image;
        }
        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
