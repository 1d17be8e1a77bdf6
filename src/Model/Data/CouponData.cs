namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to a coupon request.</summary>
    public sealed class CouponData<T>
    {
        public bool success { get; set; }

        public string message { get; set; }

        public T data { get; set; }
    }
}
