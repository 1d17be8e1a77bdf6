/*
 * A one-way value converter that maps a status value's string form to a Chinese display label. Any
 * other status gets "中" appended. Converting back is not supported.
 */
using BrineNix.ToolBox.Model.Entity;
using System;
using System.Windows.Data;

namespace App.Views
{
    public sealed class StatusToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching is done on ToString, so enum and string values with these names both
            // convert. For example, "Paused" falls through to the default case and yields
            // "Paused中".
            string state = value.ToString();
            string containerState = string.Empty;
            switch (state)
            {
                case "Idle":
                    containerState = "空闲";
                    break;
                case "Loading":
                    containerState = "创建中";
                    break;
                case "Running":
                    containerState = "运行中";
                    break;
                case "Error":
                    containerState = "错误";
                    break;
                case "Stop":
                    containerState = "已停止";
                    break;
                default:
                    containerState = state + "中";
                    break;
            }
            return containerState;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
