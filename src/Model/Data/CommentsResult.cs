namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The result that MainWindow4's comment loader awaits; nothing of it is read.</summary>
    public sealed class CommentsResult
    {
    }
}
