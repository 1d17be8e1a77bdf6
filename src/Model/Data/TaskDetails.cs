namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>An entry of the tool task list (ToolRepository.GetTaskListV2); the code reads none of its members.</summary>
    public sealed class TaskDetails
    {
    }
}
