namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The signed-in user's balance and the part of it that can be drawn.</summary>
    public sealed class balanceResult
    {
        public string balance { get; set; }

        public string draw_balance { get; set; }
    }
}
