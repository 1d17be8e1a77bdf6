namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// Names of the settings file's login keys and of shared images.
    /// </summary>
    public static class FilePath
    {
        public static string loginSection = "Login";

        /// <summary>The language choice: "other" is Chinese, anything else English.</summary>
        public static string UserNameKey = "Environment";

        public static string switchConfigKey = "SwitchConfig";

        /// <summary>The user name remembered for the sign-in window.</summary>
        public static string SaveUser = "SaveUser";

        /// <summary>Whether the sign-in window remembers the user.</summary>
        public static string SaveEmail = "SaveEmail";

        public static string AutoLogin = "AutoLogin";

        public static string failureIco = "pack://application:,,,/ToolBox;component/Images/failure.png";
    }
}
