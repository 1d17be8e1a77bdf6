// Stand-in for the ToolBox server (see Program.cs): the tools' files and the users' reports on them.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<ToolFile> toolFiles { get; set; } = new List<ToolFile>();

        public List<FileReportRecord> fileReports { get; set; } = new List<FileReportRecord>();
    }

    /// <summary>A file of a tool: its download is a zip holding a file by its name with its content.</summary>
    public sealed class ToolFile
    {
        public string file_id { get; set; }

        public Guid toolId { get; set; }

        public string type { get; set; }

        public string name { get; set; }

        /// <summary>Its date, yyyy-MM-dd.</summary>
        public string Value { get; set; }

        public string content { get; set; }
    }

    public sealed class FileReportRecord
    {
        public Guid userId { get; set; }

        public string fileId { get; set; }

        public string reportType { get; set; }

        public string text { get; set; }
    }
}
