namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// Names of the settings file's login keys and of shared images.
    /// </summary>
    public static class FilePath
    {
        /// <summary>The settings file's section, the same as StringDecoder id -2010409023.</summary>
        public static string loginSection = "Config";

        /// <summary>The language choice: "other" is Chinese, anything else English.</summary>
        public static string EnvironmentKey = "Environment";

        /// <summary>Set when an update is found (id -2010408962); the start-up then asks in NoticeWindow.</summary>
        public static string switchConfigKey = "SwitchConfig";

        /// <summary>The user name remembered for the sign-in window.</summary>
        public static string SaveUser = "SaveUser";

        /// <summary>Whether the sign-in window remembers the user.</summary>
        public static string SaveEmail = "SaveEmail";

        public static string AutoLogin = "AutoLogin";

        public static string failureIco = "pack://application:,,,/ToolBox;component/Images/failure.png";
    }
}
