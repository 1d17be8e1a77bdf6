namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a job call: 200 when it went through.</summary>
    public sealed class GarnonexResponse<T>
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }
}
