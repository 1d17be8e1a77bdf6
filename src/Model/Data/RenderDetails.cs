namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>One frame of a job, a row of the render details grid.</summary>
    public sealed class RenderDetails
    {
        public int frame { get; set; }

        /// <summary>waiting, rendering, done or failed.</summary>
        public string status { get; set; }

        /// <summary>"h:mm:ss".</summary>
        public string renderDuration { get; set; }
    }
}
