using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

/// <summary>
/// Shows a library material's picture from its address (ImagePath); Picture is the picture shown.
/// </summary>
public class ImageViewer : UserControl
{
    public static readonly DependencyProperty ImagePathProperty =
        DependencyProperty.Register("ImagePath", typeof(string), typeof(ImageViewer), new PropertyMetadata(null, OnImagePathChanged));

    private readonly Image image = new Image();

    public ImageViewer()
    {
        Content = image;
    }

    public string ImagePath
    {
        get { return (string)GetValue(ImagePathProperty); }
        set { SetValue(ImagePathProperty, value); }
    }

    public object Picture
    {
        get { return image.Source; }
    }

    private static void OnImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        string path = (string)e.NewValue;
        ((ImageViewer)d).image.Source = string.IsNullOrEmpty(path) ? null : new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
    }
}
