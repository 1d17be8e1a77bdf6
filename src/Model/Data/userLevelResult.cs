namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The user's render level and what the account, the renders and the coupons have cost.</summary>
    public sealed class userLevelResult
    {
        public string AccountCost { get; set; }

        public string RenderCost { get; set; }

        public string RollCost { get; set; }

        public int RenderLevel { get; set; }
    }
}
