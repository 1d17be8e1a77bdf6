using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The files of a tool.</summary>
    public sealed class FileResult
    {
        public List<FileDetails> list { get; set; } = new List<FileDetails>();
    }
}
