namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The ids the transfer tool (nwhaidown) is started with: job configuration, results and scene files.</summary>
    public sealed class TransferBid
    {
        public string config_bid { get; set; }

        public string output_bid { get; set; }

        public string input_bid { get; set; }
    }
}
