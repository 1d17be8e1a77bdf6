namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A file of a tool on the server, as listed and chosen for download or report.</summary>
    public sealed class FileDetails
    {
        public string file_id { get; set; }

        public string name { get; set; }

        public long size { get; set; }

        /// <summary>The file's date as the server writes it; lists sort by it.</summary>
        public string Value { get; set; }

        public bool IsSelected { get; set; }
    }
}
