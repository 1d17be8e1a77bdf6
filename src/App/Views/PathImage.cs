using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace App.Views
{
    /// <summary>
    /// Shows the image at a path or address (Source): the guide's slides, a tool's icon.
    /// </summary>
    public class PathImage : UserControl
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(PathImage), new PropertyMetadata(null, OnSourceChanged));

        private readonly Image image = new Image();

        public PathImage()
        {
            Content = image;
        }

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string path = (string)e.NewValue;
            ((PathImage)d).image.Source = string.IsNullOrEmpty(path) ? null : new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
        }
    }
}
