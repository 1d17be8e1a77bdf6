namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A job's render details with its total render time ("h:mm:ss").</summary>
    public sealed class RenderData<T>
    {
        public T data { get; set; }

        public string RenderDurationString { get; set; }
    }
}
