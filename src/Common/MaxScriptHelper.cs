using System;
using System.IO;

namespace BrineNix.ToolBox.Common
{
    /// <summary>What the tool box keeps for the 3ds Max scripts.</summary>
    public static class MaxScriptHelper
    {
        /// <summary>
        /// Empties the cache folder: the one named in CacheDirectory.txt beside the program (PathStore.SetCacheDirectory),
        /// else ToolBoxCache on the fixed drive with the most free space.
        /// </summary>
        public static void ClearCacheDirectory()
        {
            string nameFile = AppDomain.CurrentDomain.BaseDirectory + StringDecoder.Decode(-2010407622);
            string folder = File.Exists(nameFile) ? File.ReadAllText(nameFile) : Computer.GetDriver() + StringDecoder.Decode(-2010407461);
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                FileHelper.DeleteFile(file);
            }
            foreach (string directory in Directory.GetDirectories(folder))
            {
                try
                {
                    Directory.Delete(directory, true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Logger.GetInstance().Log(ex);
                }
            }
        }
    }
}
