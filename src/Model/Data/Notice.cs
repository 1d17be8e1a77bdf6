namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A notice shown above the tool list, with the page it opens.</summary>
    public sealed class Notice
    {
        public string Ad_Name { get; set; }

        public string url { get; set; }
    }
}
