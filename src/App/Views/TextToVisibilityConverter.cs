/*
 * Hides the bound element when the value's text is "WIFI" in any letter case and shows it
 * otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace App.Views
{
    public sealed class TextToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be non-null; ToUpper uses the current culture, so "wifi" and "WiFi" both
            // match.
            string v = value.ToString();
            if (v.ToUpper() == "WIFI")
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
