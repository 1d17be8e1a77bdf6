using System;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class UserRepository
    {
        /// <summary>The balance of the user signed in with this token; null when the server refuses or cannot be reached.</summary>
        public static balanceResult getUserBalance(string token, string lang)
        {
            return ApiClient.PostOrDefault<balanceResult>("/user/balance", new { token, lang });
        }

        /// <summary>The user's render level and costs; null when the server has none or cannot be reached.</summary>
        public static userLevelResult userLevel(Guid userId)
        {
            return ApiClient.PostOrDefault<userLevelResult>("/user/level", new { userId });
        }

        /// <summary>Ends the user's session on the server.</summary>
        public static void UserSignOut(string userName, string lang)
        {
            ApiClient.PostOrDefault<object>("/user/signout", new { userName, lang });
        }

        /// <summary>A fresh session token for the signed-in user (in info).</summary>
        public static ClientTokenResult GetSsoToken(string userName, string lang)
        {
            return ApiClient.PostOrDefault<ClientTokenResult>("/user/ssotoken", new { userName, lang });
        }

        /// <summary>The adverts to show above the tool list.</summary>
        public static Task<AdverImageResult> GetAdverImage(string lang)
        {
            return Task.Run(() => ApiClient.PostOrDefault<AdverImageResult>("/advert/list", new { lang }));
        }
    }
}
