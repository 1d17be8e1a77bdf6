// Stand-in for the ToolBox server (see Program.cs): balance, level, sign-out, token refresh, adverts, phone binding.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        private readonly Random codes = new Random();

        /// <summary>The signed-in user's balance; null when the token is no session's.</summary>
        [Route("/api/user/balance")]
        private object GetUserBalance(JObject args)
        {
            UserRecord user = UserByToken((string)args["token"]);
            AccountRecord account = user == null ? null : AccountOf(user.ID);
            return account == null ? null : new { account.balance, account.draw_balance };
        }

        [Route("/api/user/level")]
        private object GetUserLevel(JObject args)
        {
            AccountRecord account = AccountOf((Guid)args["userId"]);
            return account == null ? null : new { account.AccountCost, account.RenderCost, account.RollCost, account.RenderLevel };
        }

        [Route("/api/user/signout")]
        private object SignOut(JObject args)
        {
            UserRecord user = UserByName((string)args["userName"]);
            if (user != null)
            {
                user.Token = null;
            }
            return new { status = user != null };
        }

        /// <summary>A new session token for a signed-in user.</summary>
        [Route("/api/user/ssotoken")]
        private object RefreshToken(JObject args)
        {
            UserRecord user = UserByName((string)args["userName"]);
            if (user == null || string.IsNullOrEmpty(user.Token))
            {
                return new { status = false, info = "Not signed in." };
            }
            user.Token = Guid.NewGuid().ToString("N");
            return new { status = true, info = user.Token };
        }

        [Route("/api/advert/list")]
        private object GetAdverts(JObject args)
        {
            return new
            {
                status = State.adverts.Count > 0,
                Data = State.adverts.Select(a => new { url = a.url.Replace("{base}", BaseAddress), a.ad_name, picture = a.picture.Replace("{base}", BaseAddress) })
            };
        }

        /// <summary>"Sends" a six-digit code to the phone: the stand-in keeps it, for the binding to check, and prints it on its console.</summary>
        [Route("/api/phone/code")]
        private object SendPhoneCode(JObject args)
        {
            Guid userId = (Guid)args["userId"];
            if (AccountOf(userId) == null)
            {
                return new { success = false, message = "Unknown user." };
            }
            State.smsCodes[userId] = new SmsCodeRecord { Phone = (string)args["phone"], Code = codes.Next(1000000).ToString("D6") };
            Console.WriteLine("SMS code for " + State.smsCodes[userId].Phone + ": " + State.smsCodes[userId].Code);
            return new { success = true, message = "The code has been sent." };
        }

        [Route("/api/phone/bind")]
        private object BindPhone(JObject args)
        {
            Guid userId = (Guid)args["userId"];
            if (!State.smsCodes.TryGetValue(userId, out SmsCodeRecord sent) || sent.Phone != (string)args["phone"] || sent.Code != (string)args["code"])
            {
                return new { success = false, message = "Wrong verification code." };
            }
            State.smsCodes.Remove(userId);
            AccountOf(userId).Phone = sent.Phone;
            return new { success = true, message = "The phone has been bound." };
        }

        private AccountRecord AccountOf(Guid userId)
        {
            return State.accounts.FirstOrDefault(a => a.UserId == userId);
        }

        private UserRecord UserByName(string userName)
        {
            return State.users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
