namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a job action: code 200 when done, 500 when refused (message says why).</summary>
    public sealed class RenderingResultData
    {
        public int code { get; set; }

        public string message { get; set; }

        public bool result { get; set; }
    }
}
