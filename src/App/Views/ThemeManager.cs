using System;
using System.Linq;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// Puts the texts of one language (Language/&lt;name&gt;.xaml) into the application's resources.
    /// </summary>
    public static class ThemeManager
    {
        private static string themeName;

        public static string GetThemeName()
        {
            return themeName;
        }

        public static void SetThemeName(string name)
        {
            ResourceDictionary language = new ResourceDictionary { Source = new Uri("/ToolBox;component/Language/" + name + ".xaml", UriKind.Relative) };
            ResourceDictionary previous = Application.Current.Resources.MergedDictionaries
                .FirstOrDefault(d => d.Source != null && d.Source.OriginalString.StartsWith("/ToolBox;component/Language/"));
            if (previous != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(previous);
            }
            Application.Current.Resources.MergedDictionaries.Add(language);
            themeName = name;
        }
    }
}
