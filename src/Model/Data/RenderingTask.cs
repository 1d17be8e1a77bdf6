namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A job's bill and tiling, as the detail call gives them.</summary>
    public sealed class RenderingTask
    {
        /// <summary>"0" when nothing is charged.</summary>
        public string Cost { get; set; }

        /// <summary>1 unpaid, 2 paid, 3 payment failed.</summary>
        public int PaymentStatus { get; set; }

        /// <summary>How many tiles each frame is split into (1, 4, 9 or 16).</summary>
        public int Tiles { get; set; }
    }
}
