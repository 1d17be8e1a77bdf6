using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;

#pragma warning disable CS1591
#pragma warning disable CS1572
#pragma warning disable CS3008
#pragma warning disable CS3016
#pragma warning disable CS0618
#pragma warning disable CS0162
#pragma warning disable CS0168
#pragma warning disable CS0219
#pragma warning disable CS0169
#pragma warning disable CS0414
#pragma warning disable CS0108
#pragma warning disable CS0109
#pragma warning disable CS0279
#pragma warning disable CS0067
#pragma warning disable CS0649

namespace App.Views
{
    public sealed partial class RenderDetailsWindow : Window
    {
        /// <summary>
        /// Fills the grid for renderId. count is shown exactly as passed, not counted from the
        /// rows. If the repository returns null or null data, the grid stays empty and both labels
        /// keep their markup text.
        /// </summary>
        public RenderDetailsWindow(string renderId, int count)
        {
            this.InitializeComponent();
            this.dataGrid.ItemsSource = null;
            RenderData<List<RenderDetails>> entity = RenderingRepository.getrenderdata(renderId);
            if (!(entity == null || entity.data == null))
            {
                this.dataGrid.ItemsSource = entity.data;
                this.durationLabel.Text = entity.RenderDurationString;
                this.countLabel.Text = count.ToString();
            }
            // Manual placement is what lets Left and Top take effect. The window opens 300 units
            // left of the saved main-window position.
            base.WindowStartupLocation = WindowStartupLocation.Manual;
            base.Left = MainWindowPosition.SavedLeft() - 300.0;
            base.Top = MainWindowPosition.SavedTop();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
