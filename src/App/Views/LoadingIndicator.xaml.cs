/*
 * A user control with no behaviour of its own; it only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class LoadingIndicator : UserControl
    {
        public LoadingIndicator()
        {
            this.InitializeComponent();
        }
    }   
}
