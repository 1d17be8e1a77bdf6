using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// Reads and writes keys of an ini file ([section] then key=value lines).
    /// </summary>
    public static class IniFileHelper
    {
        private static readonly object fileLock = new object();

        /// <summary>The value of the key, or an empty string when the file, section or key is missing.</summary>
        public static string ReadFileKeyContent(string section, string key, string path)
        {
            lock (fileLock)
            {
                if (!File.Exists(path))
                {
                    return string.Empty;
                }
                string current = null;
                foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                    }
                    else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.IndexOf('=') > 0
                        && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(line.IndexOf('=') + 1).Trim();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>Sets the key, adding the section and key when they are missing; false when the file cannot be written.</summary>
        public static bool WriteFileKeyContent(string section, string key, string value, string path)
        {
            lock (fileLock)
            {
                try
                {
                    List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
                    int sectionLine = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                    if (sectionLine < 0)
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(key + "=" + value);
                    }
                    else
                    {
                        int end = sectionLine + 1;
                        while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                        {
                            string line = lines[end].Trim();
                            if (line.IndexOf('=') > 0 && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                            {
                                lines[end] = key + "=" + value;
                                File.WriteAllLines(path, lines, Encoding.UTF8);
                                return true;
                            }
                            end++;
                        }
                        lines.Insert(end, key + "=" + value);
                    }
                    File.WriteAllLines(path, lines, Encoding.UTF8);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Logger.GetInstance().Log(ex);
                    return false;
                }
            }
        }
    }
}
