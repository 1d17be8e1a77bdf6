namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A job that the server started.</summary>
    public sealed class submitTaskClass
    {
        public int id { get; set; }
    }
}
