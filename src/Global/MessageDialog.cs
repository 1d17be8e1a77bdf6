using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

/// <summary>
/// The program's message box: a caption, a message, an optional icon (an image address; other values such as "0" show none), OK (and Cancel for a question).
/// <see cref="Confirmed"/> tells whether the last box was closed with OK.
/// </summary>
public static class MessageDialog
{
    public static bool Confirmed;

    public static void Show(MessageKind kind, string message)
    {
        Show(kind, message, null, null, null);
    }

    public static void Show(MessageKind kind, string message, string icon)
    {
        Show(kind, message, null, null, icon);
    }

    public static void Show(MessageKind kind, string message, string captionKey, string caption, string icon)
    {
        Confirmed = false;
        if (!Environment.UserInteractive)
        {
            // no desktop to show a box on: the message goes to the log
            Logger.GetInstance().Log(kind + ": " + message);
            return;
        }
        Confirmed = ShowWindow(kind, message, caption, icon);
    }

    private static bool ShowWindow(MessageKind kind, string message, string caption, string icon)
    {
        if (!Application.Current.Dispatcher.CheckAccess())
        {
            // the workers (uploads, downloads) report through the window thread
            return Application.Current.Dispatcher.Invoke(() => ShowWindow(kind, message, caption, icon));
        }
        Window window = new Window
        {
            Title = string.IsNullOrEmpty(caption) ? kind.ToString() : caption,
            SizeToContent = SizeToContent.WidthAndHeight,
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            ResizeMode = ResizeMode.NoResize,
            Topmost = true,
            MinWidth = 320
        };
        StackPanel body = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(16) };
        if (Uri.IsWellFormedUriString(icon, UriKind.Absolute))
        {
            body.Children.Add(new Image { Source = new BitmapImage(new Uri(icon, UriKind.RelativeOrAbsolute)), Width = 32, Height = 32, Margin = new Thickness(0, 0, 12, 0) });
        }
        body.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 420, VerticalAlignment = VerticalAlignment.Center });
        StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(16, 0, 16, 16) };
        Button ok = new Button { Content = "OK", MinWidth = 72, IsDefault = true };
        ok.Click += (s, e) => window.DialogResult = true;
        buttons.Children.Add(ok);
        if (kind == MessageKind.Question)
        {
            buttons.Children.Add(new Button { Content = "Cancel", MinWidth = 72, IsCancel = true, Margin = new Thickness(8, 0, 0, 0) });
        }
        StackPanel root = new StackPanel();
        root.Children.Add(body);
        root.Children.Add(buttons);
        window.Content = root;
        return window.ShowDialog() == true;
    }
}
