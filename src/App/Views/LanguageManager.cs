using System;
using System.Linq;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// Puts the texts of one language (Language/&lt;name&gt;.xaml) into the application's resources.
    /// </summary>
    public static class LanguageManager
    {
        private static string languageName;

        public static string GetLanguageName()
        {
            return languageName;
        }

        public static void SetLanguageName(string name)
        {
            ResourceDictionary language = new ResourceDictionary { Source = new Uri("/ToolBox;component/Language/" + name + ".xaml", UriKind.Relative) };
            ResourceDictionary previous = Application.Current.Resources.MergedDictionaries
                .FirstOrDefault(d => d.Source != null && d.Source.OriginalString.StartsWith("/ToolBox;component/Language/"));
            if (previous != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(previous);
            }
            Application.Current.Resources.MergedDictionaries.Add(language);
            languageName = name;
        }
    }
}
