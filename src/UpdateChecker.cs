/*
 * Checks a remote XML document for a newer version and installs a downloaded package. InvokeAsync
 * picks an encrypted update address (from settings, switched by an ini flag, or passed in),
 * downloads the XML, and compares its version with this assembly's and with any package already on
 * disk. It leaves the results in the static UpdateAvailable and LatestVersion fields. Invoke and
 * IsLatestUnpacked read LatestVersion, so they rely on InvokeAsync having run first; UnpackPackage
 * copies an extracted package into the folder where the check looks for it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using BrineNix.ToolBox.Common;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 检查更新
/// </summary>
public sealed class UpdateChecker
{
    #region 公开属性

    /// <summary>
    /// Overwritten by each InvokeAsync that gets a successful response; bool.TryParse sets it to
    /// false when the flag element's text is not a boolean.
    /// </summary>
    public static bool UpdateAvailable = false;

    /// <summary>
    /// Cleared at the start of each InvokeAsync and set only when the remote document carries a
    /// version, so it stays empty after a non-success response.
    /// </summary>
    public static string LatestVersion = string.Empty;

    #endregion

    private static string updateUrl = string.Empty;

    /// <summary>
    /// 读取服务器上的版本信息并判断是否需要更新
    /// </summary>
    /// <param name="overrideUrl">加密的更新地址,为空时使用配置中的地址</param>
    /// <returns>返回true表示有新版本</returns>
    public static async Task<bool> InvokeAsync(string overrideUrl)
    {
        LatestVersion = string.Empty;
        bool updated = false;
        // The ini flag is read with bool.Parse, so any text other than true or false (in any case)
        // throws FormatException out of this method.
        string configValue = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408295), AppState.appDataPath);
        updateUrl = EncryptHelper.Decrypt(ConfigLoader.settings[StringDecoder.Decode(-2010408278)]);
        if (!string.IsNullOrWhiteSpace(configValue) && bool.Parse(configValue))
        {
            updateUrl = EncryptHelper.Decrypt(ConfigLoader.settings[StringDecoder.Decode(-2010408122)]);
        }
        // The address is chosen by precedence: the default setting, replaced by the other setting
        // when the ini flag is true, replaced in turn by a non-blank overrideUrl. Whichever wins
        // is decrypted before use.
        if (!string.IsNullOrWhiteSpace(overrideUrl))
        {
            updateUrl = EncryptHelper.Decrypt(overrideUrl);
        }
        Logger.GetInstance().Log(StringDecoder.Decode(-2010408783) + updateUrl);

        Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        using HttpClient httpClient = new HttpClient();
        using HttpResponseMessage response = await httpClient.GetAsync(updateUrl);
        // A non-success status skips everything and returns false with LatestVersion still empty;
        // network errors, malformed XML or a missing element throw instead.
        if (response.IsSuccessStatusCode)
        {
            using Stream contentStream = await response.Content.ReadAsStreamAsync();
            using StreamReader streamReader = new StreamReader(contentStream, Encoding.GetEncoding(StringDecoder.Decode(-2010408632)));
            string xmlText = streamReader.ReadToEnd();
            streamReader.Close();
            contentStream.Close();

            XDocument xmlDocument = XDocument.Parse(xmlText, LoadOptions.None);
            XElement rootElement = xmlDocument.Element(StringDecoder.Decode(-2010408111));
            string remoteVersion = rootElement.Element(StringDecoder.Decode(-2010408096)).Value;
            bool.TryParse(rootElement.Element(StringDecoder.Decode(-2010408612)).Value, out UpdateAvailable);
            if (!string.IsNullOrEmpty(remoteVersion))
            {
                // System.Version compares component by component and treats unset components as
                // -1, so a remote "1.2.0" (Revision -1) differs from assembly version 1.2.0.0.
                Version version = Version.Parse(remoteVersion);
                if (UpdateAvailable)
                {
                    // Flagged update: a message is shown when there is no package on disk, or when
                    // the package's version is blank or equals the current one. In every case the
                    // ini key is written and true is returned.
                    if (version != currentVersion)
                    {
                        string packagePath = Environment.CurrentDirectory + StringDecoder.Decode(-2010408158);
                        if (File.Exists(packagePath))
                        {
                            string fileVersion = FileVersionInfo.GetVersionInfo(packagePath).FileVersion;
                            if (string.IsNullOrWhiteSpace(fileVersion) || Version.Parse(fileVersion) == currentVersion)
                            {
                                MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010408585), null);
                            }
                        }
                        else
                        {
                            MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010408585), null);
                        }
                        IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408962), StringDecoder.Decode(-2010409079), AppState.appDataPath);
                        updated = true;
                    }
                }
                else
                {
                    // Not flagged: a package whose version equals the remote one is deleted, and a
                    // failed delete is only logged. A package of some third version still marks an
                    // update.
                    if (version != currentVersion)
                    {
                        string packagePath = Environment.CurrentDirectory + StringDecoder.Decode(-2010408158);
                        if (File.Exists(packagePath))
                        {
                            string fileVersion = FileVersionInfo.GetVersionInfo(packagePath).FileVersion;
                            if (!string.IsNullOrWhiteSpace(fileVersion) && Version.Parse(fileVersion) == version)
                            {
                                try
                                {
                                    File.Delete(packagePath);
                                }
                                catch (Exception ex)
                                {
                                    Logger.GetInstance().Log(ex);
                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(fileVersion) && Version.Parse(fileVersion) != currentVersion)
                            {
                                IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408962), StringDecoder.Decode(-2010409079), AppState.appDataPath);
                                updated = true;
                            }
                        }
                    }
                }
                // Version.ToString prints only the components that were set, so "1.2.0" stays
                // "1.2.0".
                LatestVersion = version.ToString();
            }
        }
        return updated;
    }

    /// <summary>
    /// Opens the window that downloads the new version (until it closes), unless the check found that version unpacked already: then starts it and ends this one.
    /// </summary>
    public static void Invoke()
    {
        // IsLatestUnpacked compares strings, so the package's file version must read exactly as
        // LatestVersion. Environment.Exit ends the process, so in that case the window below is
        // never shown.
        if (IsLatestUnpacked())
        {
            Process.Start(Environment.CurrentDirectory + StringDecoder.Decode(-2010408158));
            Environment.Exit(0);
        }
        new App.Views.UpdateProgressWindow().ShowDialog();
    }

    /// <summary>Whether the program where the check looks for the new package (Decode(-2010408158)) is the version the check found (LatestVersion).</summary>
    public static bool IsLatestUnpacked()
    {
        string packagePath = Environment.CurrentDirectory + StringDecoder.Decode(-2010408158);
        return File.Exists(packagePath) && FileVersionInfo.GetVersionInfo(packagePath).FileVersion == LatestVersion;
    }

    /// <summary>
    /// Unpacks the downloaded package into unZipPath and puts the program folder it holds (unZipTmpPath) where the check looks for the new package.
    /// </summary>
    public static void UnpackPackage(string zipPath, string unZipPath, string unZipTmpPath)
    {
        string folder = Path.GetDirectoryName(Environment.CurrentDirectory + StringDecoder.Decode(-2010408158));
        new FastZip().ExtractZip(zipPath, unZipPath, null);
        foreach (string file in Directory.GetFiles(unZipTmpPath, "*", SearchOption.AllDirectories))
        {
            // The path below unZipTmpPath is kept: with unZipTmpPath C:\t\ToolBox, the file
            // C:\t\ToolBox\bin\a.dll goes to folder\bin\a.dll and replaces any existing copy.
            string target = folder + file.Substring(unZipTmpPath.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
        // Deleting unZipPath also removes unZipTmpPath when it lies inside it, as in the overload
        // below; the zip file itself is left in place.
        Directory.Delete(unZipPath, true);
    }

    /// <summary>Unpacks a package downloaded into the update folder (the pushed update's) as the start-up update is unpacked, in a temporary folder beside it.</summary>
    public static void UnpackPackage(string zipPath)
    {
        // The temporary folder sits beside the zip, and only its ToolBox subfolder is copied, so
        // the archive must hold its files under a top-level ToolBox folder.
        string unZipPath = Path.Combine(Path.GetDirectoryName(zipPath), "ToolBox_temp");
        UnpackPackage(zipPath, unZipPath, Path.Combine(unZipPath, "ToolBox"));
    }

    /// <summary>The main window is up: check again and open the download window when a new version is out.</summary>
    public async void NotifyStarted()
    {
        try
        {
            // An async void method cannot be awaited by its caller, so exceptions from InvokeAsync
            // or Invoke must be caught here; otherwise they would be rethrown on the captured
            // synchronization context.
            if (await InvokeAsync(string.Empty))
            {
                Invoke();
            }
        }
        catch (Exception ex)
        {
            Logger.GetInstance().Log(ex);
        }
    }
}
