using System;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A coupon of the user: type 0 discount (Value tenths), 1 credit, 2 free job.</summary>
    public sealed class UserCoupon
    {
        public long Id { get; set; }

        public int Type { get; set; }

        public decimal Value { get; set; }

        public decimal MaxValue { get; set; }

        /// <summary>Whether it may be used together with other coupons.</summary>
        public bool IsAccum { get; set; }

        public bool IsFull { get; set; }

        public DateTime ExpiredTime { get; set; }

        public string ExpiredTimeString { get; set; }
    }
}
