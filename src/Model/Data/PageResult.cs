namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>One page of a list; TotalCount is -1 when the server cannot be reached.</summary>
    public sealed class PageResult<T>
    {
        public T Data { get; set; }

        public int TotalCount { get; set; }

        public int TotalPage { get; set; }
    }
}
