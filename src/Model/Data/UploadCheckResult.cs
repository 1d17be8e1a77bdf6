namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>How many uploads are waiting, as text.</summary>
    public sealed class UploadCheckResult
    {
        public string data { get; set; }
    }
}
