using System.IO;
using System.Linq;

namespace BrineNix.ToolBox.Common
{
    public static class Computer
    {
        /// <summary>The root of the ready fixed drive with the most free space, e.g. "D:\".</summary>
        public static string GetDriver()
        {
            return DriveInfo.GetDrives()
                .Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
                .OrderByDescending(d => d.AvailableFreeSpace)
                .Select(d => d.RootDirectory.FullName)
                .FirstOrDefault() ?? Path.GetPathRoot(System.Environment.CurrentDirectory);
        }
    }
}
