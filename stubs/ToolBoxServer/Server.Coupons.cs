// Stand-in for the ToolBox server (see Program.cs): the coupons a user holds and the one waiting to be received.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/coupon/list")]
        private object GetUserCoupons(JObject args)
        {
            Guid userId = (Guid)args["userId"];
            return new
            {
                success = true,
                message = string.Empty,
                data = State.coupons.Where(c => c.UserId == userId && c.Received).Select(c => new
                {
                    c.Id, c.Type, c.Value, c.MaxValue, c.IsAccum, c.IsFull, c.ExpiredTime, ExpiredTimeString = c.ExpiredTime.ToString("yyyy-MM-dd")
                })
            };
        }

        [Route("/api/coupon/receive")]
        private object ReceiveCoupon(JObject args)
        {
            Guid userId = (Guid)args["userId"];
            CouponRecord coupon = State.coupons.FirstOrDefault(c => c.UserId == userId && !c.Received);
            if (coupon == null)
            {
                return new { success = false, message = "No coupon is waiting for you." };
            }
            coupon.Received = true;
            return new
            {
                success = true,
                message = string.Empty,
                data = new { type = coupon.Type, value = coupon.Value, ExpiredTimeString = coupon.ExpiredTime.ToString("yyyy-MM-dd") }
            };
        }
    }
}
