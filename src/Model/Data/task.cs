namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The job file that the 3ds Max plug-in writes for a job it hands over.</summary>
    public sealed class task
    {
        public SceneInfoRender scene_info_render { get; set; }
    }
}
