namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer carrying data: result, code (200 when done) and message.</summary>
    public sealed class RenderingResult<T>
    {
        public bool result { get; set; }

        public int code { get; set; }

        public string message { get; set; }

        public T data { get; set; }
    }
}
