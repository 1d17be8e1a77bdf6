using System;
using System.Net;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class UserRepository
    {
        /// <summary>The settings that the server keeps for this client key; null, with the reason in errMsg, when the server cannot be reached.</summary>
        public static ConfigureResult GetConfigure(string key, ref string errMsg)
        {
            try
            {
                ConfigureResult result = ApiClient.Post<ConfigureResult>("/config/get", new { key });
                errMsg = result?.message ?? string.Empty;
                return result;
            }
            catch (WebException ex)
            {
                errMsg = ex.Message;
                return null;
            }
        }

        /// <summary>Signs in; the user, or null with the server's reason in errMsg.</summary>
        public static User Login(string userName, string password, ref string errMsg)
        {
            try
            {
                LoginResult result = ApiClient.Post<LoginResult>("/user/login", new { userName, password });
                errMsg = result?.message ?? string.Empty;
                return result != null && result.status ? result.data : null;
            }
            catch (WebException ex)
            {
                errMsg = ex.Message;
                return null;
            }
        }
    }
}
