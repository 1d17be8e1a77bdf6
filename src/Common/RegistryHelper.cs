using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace BrineNix.ToolBox.Common
{
    public enum RegistryType
    {
        CURRENT_USER
    }

    /// <summary>
    /// The signed-in user's values under HKEY_CURRENT_USER\Software\ToolBox.
    /// </summary>
    public static class RegistryHelper
    {
        public const string UserKey = @"Software\ToolBox";

        public static object GetRegistryValue(RegistryType type, string path, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                return key?.GetValue(name);
            }
        }

        /// <summary>Stores who signed in, whether to remember and auto-sign-in them, whether they signed out, and the password to remember (none when null), protected for the current Windows user (DPAPI, base64).</summary>
        public static void WriteRegistry(Guid userId, string userName, bool autoLogin, bool remember, bool signedOut, string password)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UserKey))
            {
                key.SetValue("UserId", userId.ToString());
                key.SetValue("UserName", userName ?? string.Empty);
                key.SetValue("AutoLogin", autoLogin.ToString());
                key.SetValue("Remember", remember.ToString());
                key.SetValue("SignedOut", signedOut.ToString());
                if (password != null)
                {
                    key.SetValue("Password", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser)));
                }
                else if (!remember)
                {
                    key.DeleteValue("Password", false);
                }
            }
        }

        /// <summary>Stores where the program is installed, for the 3ds Max plug-in (the CG tools path setter) to find it.</summary>
        public static void WriteCGToolsPathSetterRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(UserKey))
            {
                key.SetValue("InstallPath", AppDomain.CurrentDomain.BaseDirectory);
            }
        }
    }
}
