using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace App.Views
{
    /// <summary>The "about" page shown on the right of the main window: the program's version, and a line for developer accounts.</summary>
    public sealed class AdminView : UserControl
    {
        public AdminView(bool isDeveloper)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(Line("Main_About", string.Empty, 18));
            panel.Children.Add(Line("Admin_Version", " " + Assembly.GetExecutingAssembly().GetName().Version, 12));
            if (isDeveloper)
            {
                panel.Children.Add(Line("Admin_Developer", string.Empty, 12));
            }
            Content = panel;
        }

        /// <summary>The language text under key, then suffix.</summary>
        private static TextBlock Line(string key, string suffix, double size)
        {
            Run text = new Run();
            text.SetResourceReference(Run.TextProperty, key);
            TextBlock line = new TextBlock { FontSize = size, Margin = new Thickness(0, 0, 0, 8) };
            line.Inlines.Add(text);
            line.Inlines.Add(suffix);
            return line;
        }
    }
}
