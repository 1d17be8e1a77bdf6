namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The render settings part of the plug-in's job file.</summary>
    public sealed class SceneInfoRender
    {
        public SceneInfoCommon common { get; set; }
    }
}
