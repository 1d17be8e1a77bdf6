using System;
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class RenderingRepository
    {
        /// <summary>The coupons the user holds.</summary>
        public static CouponData<List<UserCoupon>> GetUserRolls(string userId)
        {
            return ApiClient.PostOrDefault<CouponData<List<UserCoupon>>>("/coupon/list", new { userId });
        }

        /// <summary>Receives the coupon waiting for the user; success false, with the reason in message, when there is none.</summary>
        public static CouponData<CouponDetail> GetRollOnTkClientClick(string userId)
        {
            return ApiClient.PostOrDefault<CouponData<CouponDetail>>("/coupon/receive", new { userId });
        }

        /// <summary>Has the server send a verification code to the phone.</summary>
        public static BindingResultData GetUserCode(Guid userId, string phone)
        {
            return ApiClient.PostOrDefault<BindingResultData>("/phone/code", new { userId, phone });
        }

        /// <summary>Binds the phone to the user when the code is the one sent to it.</summary>
        public static BindingResultData BindingNumber(Guid userId, string phone, string code)
        {
            return ApiClient.PostOrDefault<BindingResultData>("/phone/bind", new { userId, phone, code });
        }
    }
}
