using System;
using System.IO;

namespace BrineNix.ToolBox.Common
{
    public static class FileHelper
    {
        /// <summary>Deletes the file if it is there; a file still in use stays (and is logged).</summary>
        public static void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.GetInstance().Log(ex);
            }
        }
    }
}
