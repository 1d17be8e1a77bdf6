namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>One image of a job (a frame or a tile).</summary>
    public sealed class grabInfoDetail
    {
        public string absolutegrabUrl { get; set; }
    }
}
