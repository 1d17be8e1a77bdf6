using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The download address of each file that may be downloaded, by file_id; info: the server's reason when status is false.</summary>
    public sealed class DownloadDataResult
    {
        public bool status { get; set; }

        public string info { get; set; }

        public Dictionary<string, string> data { get; set; }
    }
}
