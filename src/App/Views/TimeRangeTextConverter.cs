/*
 * Builds a three-line binding summary from four bound values: phone number, binding time, due date
 * (a DateTime) and a fourth value. When the fourth value's text is "绑定手机号", the converter returns
 * null. Labels are Chinese when LanguageManager.GetLanguageName() returns "zh-CN", and English
 * otherwise.
 */
using BrineNix.ToolBox.Model.Entity;
using System;
using System.Windows.Data;

namespace App.Views
{
    public sealed class TimeRangeTextConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If any source is still unset, null is returned before the due date is cast to
            // DateTime, which leaves the target empty.
            if (value[0] == System.Windows.DependencyProperty.UnsetValue ||
                value[1] == System.Windows.DependencyProperty.UnsetValue ||
                value[2] == System.Windows.DependencyProperty.UnsetValue ||
                value[3] == System.Windows.DependencyProperty.UnsetValue) { return null; }

            if (value[3].ToString() == "绑定手机号") { return null; }

            DateTime time = (DateTime)value[2];
            if (LanguageManager.GetLanguageName() == "zh-CN")
            {
                // The lines are separated by "\r". Only the due date is formatted, as yyyy-MM-dd;
                // the number and binding time use their own ToString.
                return "手机号：" + value[0] + "\r绑定时间：" + value[1] + "\r到期时间：" + time.ToString("yyyy-MM-dd");
            }
            else
            {
                return "PhoneNumber：" + value[0] + "\rBinding Time：" + value[1] + "\rDue Time：" + time.ToString("yyyy-MM-dd");
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the pieces of the text split on spaces as the source values.
            string v = (string)value;
            string[] vs = v.Split(' ');
            return vs;
        }
    }
}
