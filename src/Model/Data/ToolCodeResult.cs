namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A tool code answer; MainWindow keeps one in a field and reads none of its members.</summary>
    public sealed class ToolCodeResult
    {
    }
}
