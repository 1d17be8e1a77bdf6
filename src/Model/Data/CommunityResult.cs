namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a community action (like, comment, follow).</summary>
    public sealed class CommunityResult
    {
        public bool result { get; set; }

        public string message { get; set; }
    }
}
