// Stand-in for the ToolBox server (see Program.cs): the users' coupons.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<CouponRecord> coupons { get; set; } = new List<CouponRecord>();
    }

    /// <summary>A coupon: Type 0 discount (Value tenths), 1 credit, 2 free job.</summary>
    public sealed class CouponRecord
    {
        public long Id { get; set; }

        public Guid UserId { get; set; }

        public int Type { get; set; }

        public decimal Value { get; set; }

        public decimal MaxValue { get; set; }

        public bool IsAccum { get; set; }

        public bool IsFull { get; set; }

        public DateTime ExpiredTime { get; set; }

        /// <summary>False while the coupon waits for the user to receive it in the client.</summary>
        public bool Received { get; set; }
    }
}
