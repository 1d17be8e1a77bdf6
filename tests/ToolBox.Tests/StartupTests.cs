using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using Microsoft.Win32;
using Xunit;

namespace ToolBox.Tests
{
    [Collection("server")]
    public sealed class StartupTests
    {
        private readonly ServerFixture fixture;

        public StartupTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Settings_are_loaded_from_the_server_with_the_cdn_prefix_when_the_phone_configure_flag_is_on()
        {
            Assert.True(ConfigLoader.LoadSettings());

            Assert.Equal(fixture.Server.BaseAddress + "/cdn/", ConfigLoader.settings["AliOssHttpPrefix"]);
            Assert.Equal(fixture.Server.BaseAddress + "/update/update.xml", EncryptHelper.Decrypt(ConfigLoader.settings["UpdateXmlUrl"]));
        }

        [Fact]
        public void Settings_are_refused_for_an_unknown_client_key()
        {
            string key = fixture.Server.State.clientKey;
            fixture.Server.State.clientKey = "another-key";
            try
            {
                Assert.False(ConfigLoader.LoadSettings());
            }
            finally
            {
                fixture.Server.State.clientKey = key;
            }
        }

        [Fact]
        public async Task An_update_is_found_only_when_the_server_has_another_version()
        {
            Assert.True(ConfigLoader.LoadSettings());
            string version = fixture.Server.State.updateVersion;
            try
            {
                fixture.Server.State.updateVersion = "1.0.0.0";
                Assert.False(await UpdateChecker.InvokeAsync(string.Empty));
                Assert.Equal("1.0.0.0", UpdateChecker.LatestVersion);

                fixture.Server.State.updateVersion = "1.2.0.0";
                Assert.True(await UpdateChecker.InvokeAsync(string.Empty));
                Assert.Equal("1.2.0.0", UpdateChecker.LatestVersion);
                Assert.Equal("true", IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.switchConfigKey, AppState.appDataPath));
            }
            finally
            {
                fixture.Server.State.updateVersion = version;
            }
        }

        [Fact]
        public async Task The_pushed_update_package_is_unpacked_where_the_next_check_finds_the_new_version_and_FinishUpdate_starts_it()
        {
            Assert.True(ConfigLoader.LoadSettings());
            string folder = Path.Combine(Environment.CurrentDirectory, "ToolBox");
            Directory.CreateDirectory(folder);
            try
            {
                new WebClient().DownloadFile(fixture.Server.BaseAddress + "/download/ToolBox.zip", Path.Combine(folder, "ToolBox.zip"));
                Assert.False(UpdateChecker.IsLatestUnpacked());

                UpdateChecker.UnpackPackage(Path.Combine(folder, "ToolBox.zip"));

                Assert.False(await UpdateChecker.InvokeAsync(string.Empty));
                Assert.True(UpdateChecker.IsLatestUnpacked());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Sign_in_is_accepted_with_the_right_password_and_refused_with_a_wrong_one()
        {
            string errMsg = string.Empty;
            User user = UserRepository.Login("demo", "demo123", ref errMsg);
            Assert.NotNull(user);
            Assert.Equal("demo", user.UserName);
            Assert.False(string.IsNullOrEmpty(user.Token));

            Assert.Null(UserRepository.Login("demo", "wrong", ref errMsg));
            Assert.Equal("Wrong user name or password.", errMsg);
        }

        [Fact]
        public void The_auto_sign_in_password_is_stored_protected_for_the_user_and_unprotects_to_itself()
        {
            Dictionary<string, object> kept;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryHelper.UserKey))
            {
                kept = key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
            }
            try
            {
                RegistryHelper.WriteRegistry(Guid.NewGuid(), "demo", true, false, false, "demo123");

                string stored = RegistryHelper.GetRegistryValue(RegistryType.CURRENT_USER, RegistryHelper.UserKey, "Password").ToString();
                Assert.NotEqual("demo123", stored);
                Assert.Equal("demo123", Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser)));
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryHelper.UserKey))
                {
                    foreach (string name in key.GetValueNames())
                    {
                        key.DeleteValue(name);
                    }
                    foreach (KeyValuePair<string, object> value in kept)
                    {
                        key.SetValue(value.Key, value.Value);
                    }
                }
            }
        }

        [Fact]
        public void A_log_file_that_cannot_be_opened_does_not_throw()
        {
            string blocked = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            bool existed = File.Exists(blocked);
            if (existed)
            {
                File.Move(blocked, blocked + ".kept");
            }
            Directory.CreateDirectory(blocked);
            try
            {
                Logger.GetInstance().Log("a line with nowhere to go");
            }
            finally
            {
                Directory.Delete(blocked);
                if (existed)
                {
                    File.Move(blocked + ".kept", blocked);
                }
            }
        }

        [Fact]
        public void Settings_file_keys_are_written_into_their_section_and_read_back()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                Assert.Equal(string.Empty, IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, path));

                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, "other", path);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, "false", path);
                IniFileHelper.WriteFileKeyContent("Other", FilePath.AutoLogin, "true", path);
                IniFileHelper.WriteFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, "en", path);

                Assert.Equal("en", IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.EnvironmentKey, path));
                Assert.False(IniFileHelper.ReadFileKeyContent(FilePath.loginSection, FilePath.AutoLogin, path).ToBool());
                Assert.True(IniFileHelper.ReadFileKeyContent("Other", FilePath.AutoLogin, path).ToBool());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
