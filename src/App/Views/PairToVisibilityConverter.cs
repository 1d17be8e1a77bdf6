/*
 * Maps a bound version-kind string and a converter parameter to a Visibility, so elements bound
 * with parameter "0" appear only for FWVERSION and those with "1" only for OTAVERSION; any other
 * value collapses both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace App.Views
{
    public sealed class PairToVisibilityConverter : IValueConverter
    {
        #region 版本设置

        /// <summary>
        /// 版本  标签内显示说明
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value collapses the element before the parameter is read.
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            string v = value.ToString();
            string p = parameter.ToString();
            // Comparisons are exact and case-sensitive: "fwversion" or any other text falls
            // through to Collapsed.
            if (v == "FWVERSION" && p == "0")
            {
                return Visibility.Visible;
            }
            else if (v == "FWVERSION" && p == "1")
            {
                return Visibility.Collapsed;
            }
            else if (v == "OTAVERSION" && p == "0")
            {
                return Visibility.Collapsed;
            }
            else if (v == "OTAVERSION" && p == "1")
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// One-way only: binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
