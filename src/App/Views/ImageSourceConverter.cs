/*
 * One-way value converter that maps a bound value's text to a relative bitmap URI: each of three
 * fixed decoded strings selects its own image, and any other text falls back to a default image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace App.Views
{
    public sealed class ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be non-null because ToString is called on it; string == compares exactly
            // and case-sensitively.
            string text = value.ToString();
            string path = string.Empty;
            if (text == StringDecoder.Decode(-2010412662))
            {
                path = StringDecoder.Decode(-2010383553);
            }
            else if (text == StringDecoder.Decode(-2010409853))
            {
                path = StringDecoder.Decode(-2010383407);
            }
            else if (text == StringDecoder.Decode(-2010411483))
            {
                path = StringDecoder.Decode(-2010383374);
            }
            else
            {
                path = StringDecoder.Decode(-2010383470);
            }
            return new BitmapImage(new Uri(path, UriKind.Relative));
        }

        /// <summary>
        /// Converting back is not supported, so bindings must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
