using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Effects;

namespace App.Views
{
    public sealed class TagToVisibilityConverter : IValueConverter
    {
        public TagToVisibilityConverter()
        {

        }


        /// <summary>
        /// The value must be a ListBox whose Tag parses as an int, and the parameter must also
        /// parse as an int; otherwise it throws. The result is visible only when Tag is strictly
        /// greater. For example, Tag 3 with parameter 2 shows, and 2 with 2 collapses.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            int renderDetail = int.Parse(((System.Windows.Controls.ListBox)value).Tag.ToString());
            int renderStep = int.Parse(parameter.ToString());

            object visibility = (renderDetail > renderStep ? Visibility.Visible : Visibility.Collapsed);

            return visibility;

        }


        public object ConvertBack(object value, Type targetType, object parameter,CultureInfo culture)
        {
            throw new NotSupportedException();
        }




    }
}
