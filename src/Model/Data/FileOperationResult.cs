namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to an operation (a file report, a favourite, a feedback): info is its message, or its reason when status is false.</summary>
    public sealed class FileOperationResult
    {
        public bool status { get; set; }

        public string info { get; set; }
    }
}
