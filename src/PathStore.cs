using System;
using System.IO;
using System.Text;
using BrineNix.ToolBox.Common;

/// <summary>
/// Keeps the data and cache directory paths as UTF-8 text files beside the executable. Every read
/// and write holds syncRoot.
/// </summary>
public sealed class PathStore
{
    static object syncRoot = new object();

    static string driveRoot = Computer.GetDriver();

    static string dataDirectoryFile = AppDomain.CurrentDomain.BaseDirectory + StringDecoder.Decode(-2010407637);

    static string cacheDirectoryFile = AppDomain.CurrentDomain.BaseDirectory + StringDecoder.Decode(-2010407622);

    static string defaultDataDirectory = driveRoot + StringDecoder.Decode(-2010407479);

    static string defaultCacheDirectory = driveRoot + StringDecoder.Decode(-2010407461);

    /// <summary>
    /// Falls back to the default directory and rewrites the file when the file is missing, is
    /// empty, or names a directory that no longer exists. The default directory is created before
    /// it is returned.
    /// </summary>
    public static string GetDataDirectory()
    {
        lock (syncRoot)
        {
            if (!File.Exists(dataDirectoryFile))
            {
                FileStream fs1 = new FileStream(dataDirectoryFile, FileMode.Create, FileAccess.ReadWrite);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(defaultDataDirectory);
                fs1.Write(bytes, 0, bytes.Length);
                fs1.Close();
                fs1.Dispose();
                if (!Directory.Exists(defaultDataDirectory))
                    Directory.CreateDirectory(defaultDataDirectory);
                return defaultDataDirectory;
            }

            FileStream fs = new FileStream(dataDirectoryFile, FileMode.Open);
            byte[] bytes1 = new byte[fs.Length];
            fs.Read(bytes1, 0, bytes1.Length);
            string path = Encoding.UTF8.GetString(bytes1);
            if (!(!string.IsNullOrEmpty(path) && Directory.Exists(path)))
            {
                fs.Seek(0, SeekOrigin.Begin);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(defaultDataDirectory);
                // Truncating to the new length stops a shorter default from leaving the tail of
                // the old path in the file.
                fs.SetLength(bytes.Length);
                fs.Write(bytes, 0, bytes.Length);
                if (!Directory.Exists(defaultDataDirectory))
                    Directory.CreateDirectory(defaultDataDirectory);
                path = defaultDataDirectory;
            }
            fs.Close();
            fs.Dispose();
            return path;
        }
    }

    public static string GetPlaceholder()
    {
        return string.Empty;
    }

    /// <summary>
    /// File.Open with Truncate throws if the file is missing, so the file is created first and then
    /// rewritten either way. The directory is created before its path is stored.
    /// </summary>
    public static void SetDataDirectory(string directory)
    {
        lock (syncRoot)
        {
            if (!File.Exists(dataDirectoryFile))
            {
                FileStream fileStream = new FileStream(dataDirectoryFile, FileMode.Create, FileAccess.ReadWrite);
                byte[] bytes = Encoding.UTF8.GetBytes(directory);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
                fileStream.Dispose();
            }
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            FileStream fileStream2 = File.Open(dataDirectoryFile, FileMode.Truncate);
            byte[] bytes2 = Encoding.UTF8.GetBytes(directory);
            fileStream2.Write(bytes2, 0, bytes2.Length);
            fileStream2.Close();
            fileStream2.Dispose();
        }
    }

    /// <summary>
    /// Same steps as SetDataDirectory, applied to the cache path file.
    /// </summary>
    public static void SetCacheDirectory(string directory)
    {
        lock (syncRoot)
        {
            if (!File.Exists(cacheDirectoryFile))
            {
                FileStream fileStream = new FileStream(cacheDirectoryFile, FileMode.Create, FileAccess.ReadWrite);
                byte[] bytes = Encoding.UTF8.GetBytes(directory);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Close();
                fileStream.Dispose();
            }
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            FileStream fileStream2 = File.Open(cacheDirectoryFile, FileMode.Truncate);
            byte[] bytes2 = Encoding.UTF8.GetBytes(directory);
            fileStream2.Write(bytes2, 0, bytes2.Length);
            fileStream2.Close();
            fileStream2.Dispose();
        }
    }
}
