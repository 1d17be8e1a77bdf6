/*
 * Maps a button state string to the play-virtual-tour icon. The value's text selects one of three
 * relative image paths, and each call wraps that path in a new BitmapImage. Conversion works in
 * one direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace App.Views
{
    public sealed class IconPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = value.ToString();
            var path = string.Empty;
            // Matching is exact and case-sensitive, so any other state leaves path empty.
            switch (state)
            {
                case "normal":
                    path = "Images/button/play_virtual_tour-up_24x16.png";
                    break;

                case "focus":
                    path = "Images/button/play_virtual_tour-down_24x16.png";
                    break;

                case "disable":
                    path = "Images/button/play_virtual_tour-disable_24x16.png";
                    break;
            }

            object image = new BitmapImage(new Uri(path, UriKind.Relative));

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
