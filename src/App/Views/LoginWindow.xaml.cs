using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// Signs the user in against the server, remembering the user and auto sign-in as the settings file and registry say.
    /// </summary>
    public sealed partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills in the remembered user (kept for auto sign-in too), and signs in at once when auto sign-in is on and the user did not sign out.
        /// Until the start-up calls it (after the update check), the window takes no sign-in.
        /// </summary>
        public void OnLoaded()
        {
            LoginButton.IsEnabled = true;
            bool remember = IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.SaveEmail, AppState.appDataPath).ToBool();
            bool autoLogin = IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, AppState.appDataPath).ToBool();
            RememberCheckBox.IsChecked = remember;
            AutoLoginCheckBox.IsChecked = autoLogin;
            if (remember || autoLogin)
            {
                UserNameBox.Text = IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.SaveUser, AppState.appDataPath);
            }
            object password = RegistryHelper.GetRegistryValue(RegistryType.CURRENT_USER, RegistryHelper.UserKey, "Password");
            bool signedOut = RegistryHelper.GetRegistryValue(RegistryType.CURRENT_USER, RegistryHelper.UserKey, "SignedOut").ToBool();
            if (autoLogin && !signedOut && password != null && UserNameBox.Text != string.Empty)
            {
                try
                {
                    PasswordBox.Password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(password.ToString()), null, DataProtectionScope.CurrentUser));
                }
                catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
                {
                    // kept in plain text before it was protected; the sign-in stores it protected
                    PasswordBox.Password = password.ToString();
                }
                SignIn();
            }
        }

        /// <summary>
        /// Fades the window in.
        /// </summary>
        public void PlayLoginAnimation()
        {
            BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(400)));
        }

        private void OnLoginClick(object sender, RoutedEventArgs e)
        {
            SignIn();
        }

        private async void SignIn()
        {
            string userName = UserNameBox.Text.Trim();
            string password = PasswordBox.Password;
            if (userName == string.Empty || password == string.Empty)
            {
                ErrorText.Text = FindResource("Login_EmptyField").ToString();
                return;
            }
            LoginButton.IsEnabled = false;
            string errMsg = string.Empty;
            User user = await Task.Run(() => UserRepository.Login(userName, password, ref errMsg));
            LoginButton.IsEnabled = true;
            if (user == null)
            {
                ErrorText.Text = FindResource("Login_Refused") + errMsg;
                return;
            }
            user.Password = password;
            bool remember = RememberCheckBox.IsChecked == true;
            bool autoLogin = AutoLoginCheckBox.IsChecked == true;
            IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.SaveUser, remember || autoLogin ? userName : string.Empty, AppState.appDataPath);
            IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.SaveEmail, remember.ToString().ToLower(), AppState.appDataPath);
            IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, autoLogin.ToString().ToLower(), AppState.appDataPath);
            RegistryHelper.WriteRegistry(user.ID, userName, autoLogin, remember, false, autoLogin ? password : null);
            AppState.SetCurrentUser(user);
            new MainWindow2().Show();
            if (string.IsNullOrEmpty(user.Phone) && !publicSaveClass.InputPhoneNumberIsOpen)
            {
                new BindPhoneWindow().Show();
            }
            Close();
        }
    }
}
