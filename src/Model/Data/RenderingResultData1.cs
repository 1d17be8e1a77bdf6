namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a community action (like, comment, follow).</summary>
    public sealed class RenderingResultData1
    {
        public bool result { get; set; }

        public string message { get; set; }
    }
}
