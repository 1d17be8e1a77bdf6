/*
 * Hides a bound element unless its value lies strictly inside 0 to 100, so 42.5 gives Visible and
 * 0 or 100 gives Collapsed; the value must be a boxed double, and ConvertBack always throws.
 */
namespace App.Views
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	public sealed class ProgressVisibilityConverter : IValueConverter
	{
		public ProgressVisibilityConverter()
		{
		}

		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
            double num = (double)value;
			object result;
			if (num > 0.0 && num < 100.0)
			{
				result = Visibility.Visible;
			}
			else
			{
				result = Visibility.Collapsed;
			}
			return result;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
