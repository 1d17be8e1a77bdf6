using System;
using System.Configuration;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>
    /// Calls the ToolBox server: each call POSTs its arguments as JSON to BaseAddress + path and reads JSON back.
    /// </summary>
    public static class ApiClient
    {
        /// <summary>The server's API address, from App.config's ApiBaseUrl.</summary>
        public static string BaseAddress = ConfigurationManager.AppSettings["ApiBaseUrl"];

        public static T Post<T>(string path, object arguments)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string reply = client.UploadString(BaseAddress.TrimEnd('/') + path, JsonConvert.SerializeObject(arguments));
                return JsonConvert.DeserializeObject<T>(reply);
            }
        }

        /// <summary>The server's answer, or the fallback (logged) when the server cannot be reached.</summary>
        public static T PostOrDefault<T>(string path, object arguments, T fallback = default(T))
        {
            try
            {
                return Post<T>(path, arguments);
            }
            catch (WebException ex)
            {
                Logger.GetInstance().Log(ex);
                return fallback;
            }
        }
    }
}
