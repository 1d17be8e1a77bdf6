using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class ToolRepository
    {
        /// <summary>A client token for the tool pages, for the user of the session token (info: the token).</summary>
        public static Task<ClientTokenResult> GetClientToken(string token, string lang) => PostAsync<ClientTokenResult>("/tool/clienttoken", new { token, lang });
    }
}
