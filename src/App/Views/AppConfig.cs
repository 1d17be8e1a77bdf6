using System;
using System.Configuration;

namespace App.Views
{
    /// <summary>Settings read from the application's configuration file (App.config).</summary>
    public static class AppConfig
    {
        /// <summary>appSettings "Is_developer" is "true": the about page shows the developer's view.</summary>
        public static bool Is_developer => "true".Equals(ConfigurationManager.AppSettings["Is_developer"], StringComparison.OrdinalIgnoreCase);
    }
}
