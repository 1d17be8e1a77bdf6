// Stand-in for the ToolBox server (see Program.cs): settings and sign-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/config/get")]
        private object GetConfigure(JObject args)
        {
            if ((string)args["key"] != State.clientKey)
            {
                return new { status = false, message = "Unknown client key." };
            }
            Dictionary<string, string> list = State.settings.ToDictionary(
                s => s.Key,
                s => s.Value.StartsWith("enc:") ? Encrypt(s.Value.Substring(4).Replace("{base}", BaseAddress)) : s.Value.Replace("{base}", BaseAddress));
            return new { status = true, message = string.Empty, list };
        }

        [Route("/api/user/login")]
        private object Login(JObject args)
        {
            UserRecord user = State.users.FirstOrDefault(u => string.Equals(u.UserName, (string)args["userName"], StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != (string)args["password"])
            {
                return new { status = false, message = "Wrong user name or password." };
            }
            user.Token = Guid.NewGuid().ToString("N");
            return new
            {
                status = true,
                message = string.Empty,
                data = new
                {
                    user.ID,
                    user.UserName,
                    user.Token,
                    SSOToken = Guid.NewGuid().ToString("N"),
                    HeaderUrl = user.HeaderUrl.Replace("{base}", BaseAddress),
                    LoneConnAddr = BaseAddress + "/events?user=" + user.ID,
                    AccountOf(user.ID)?.Phone
                }
            };
        }

        /// <summary>The user whose session token this is, or null.</summary>
        private UserRecord UserByToken(string token)
        {
            return State.users.FirstOrDefault(u => !string.IsNullOrEmpty(u.Token) && u.Token == token);
        }

        /// <summary>Encrypts a setting as the client's EncryptHelper decrypts it (AES-128-CBC, base64; the key shared with the client).</summary>
        private static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(Encoding.ASCII.GetBytes("BrineNixToolBox!"), Encoding.ASCII.GetBytes("ToolBoxBrineNix!")))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
