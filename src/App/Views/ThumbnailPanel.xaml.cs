/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// ThumbnailPanel.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ThumbnailPanel : UserControl
    {
        public ThumbnailPanel()
        {
            InitializeComponent();
        }
    }
}
