/*
 * One-way converter that collapses an element when the bound value's text equals one fixed decoded
 * string and makes it visible for any other value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App.Views
{
    public sealed class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value must be non-null because ToString is called on it; the comparison is exact and
            // case-sensitive.
            string text = value.ToString();
            object result;
            if (text == StringDecoder.Decode(-2010393982))
            {
                result = Visibility.Collapsed;
            }
            else
            {
                result = Visibility.Visible;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
