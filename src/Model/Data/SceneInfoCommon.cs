namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The common render settings of the plug-in's job file (numbers are written as text).</summary>
    public sealed class SceneInfoCommon
    {
        /// <summary>The scene file's path.</summary>
        public string max { get; set; }

        public string[] renderable_camera { get; set; }

        public string width { get; set; }

        public string height { get; set; }

        public string tiles { get; set; }
    }
}
