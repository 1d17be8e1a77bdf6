using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Entity;

namespace App.Views
{
    /// <summary>
    /// The dialog in the main window that chooses how the transfer tool connects: the is_TCP value passed to
    /// Script/nwhaidown.exe ("0" the accelerated UDP transfer, "1" TCP), kept in the settings file.
    /// </summary>
    public sealed class ConnectionModePanel : ContentControl
    {
        /// <summary>Shows the choice over the owner window; OK keeps it and closes the dialog.</summary>
        public void ShowChoice(object owner)
        {
            MainWindow2 window = (MainWindow2)owner;
            TextBlock title = new TextBlock { FontSize = 16, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) };
            title.SetResourceReference(TextBlock.TextProperty, "Transfer_Mode");
            RadioButton udp = new RadioButton { IsChecked = publicSaveClass.is_TCP != "1", Margin = new Thickness(0, 4, 0, 4) };
            udp.SetResourceReference(ContentProperty, "Transfer_Udp");
            RadioButton tcp = new RadioButton { IsChecked = publicSaveClass.is_TCP == "1", Margin = new Thickness(0, 4, 0, 4) };
            tcp.SetResourceReference(ContentProperty, "Transfer_Tcp");
            Button ok = new Button { HorizontalAlignment = HorizontalAlignment.Right, Padding = new Thickness(12, 2, 12, 2), Margin = new Thickness(0, 8, 0, 0) };
            ok.SetResourceReference(ContentProperty, "Transfer_Ok");
            ok.Click += (sender, e) =>
            {
                publicSaveClass.is_TCP = tcp.IsChecked == true ? "1" : "0";
                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010396186), publicSaveClass.is_TCP, AppState.appDataPath);
                Visibility = Visibility.Collapsed;
                window.OverlayRectangle.Visibility = Visibility.Collapsed;
                window.RootGrid.Visibility = Visibility.Collapsed;
            };
            StackPanel dialog = new StackPanel();
            dialog.Children.Add(title);
            dialog.Children.Add(udp);
            dialog.Children.Add(tcp);
            dialog.Children.Add(ok);
            Content = new Border { Background = Brushes.White, Width = 300, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Padding = new Thickness(16), Child = dialog };
        }
    }
}
