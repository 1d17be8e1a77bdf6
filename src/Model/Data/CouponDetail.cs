namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The coupon received on a click in the client: type 0 discount, 1 credit, 2 free job.</summary>
    public sealed class CouponDetail
    {
        public int type { get; set; }

        public decimal value { get; set; }

        public string ExpiredTimeString { get; set; }
    }
}
