using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;

namespace App.Views
{
    public sealed class PositiveToVisibilityConverter : IValueConverter
    {
        public PositiveToVisibilityConverter()
        {

        }

        #region IValueConverter 成员


        /// <summary>
        /// The value must be a boxed double; an int or null throws on unboxing. Only strictly
        /// positive values show. Zero, negatives and NaN collapse.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            double progress_value = (double)value;
            object progress_status;
            if (progress_value > 0)
            {
                progress_status = Visibility.Visible;
            }
            else
            {
                progress_status = Visibility.Collapsed;
            }
            return progress_status;
        }


        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
