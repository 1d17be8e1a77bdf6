// Stand-in for the ToolBox server (see Program.cs): each user's balance, level and phone, the adverts, the codes sent.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<AccountRecord> accounts { get; set; } = new List<AccountRecord>();

        public List<AdvertRecord> adverts { get; set; } = new List<AdvertRecord>();

        /// <summary>The verification code last sent for each user, with the phone it was sent to.</summary>
        public Dictionary<Guid, SmsCodeRecord> smsCodes { get; set; } = new Dictionary<Guid, SmsCodeRecord>();
    }

    public sealed class AccountRecord
    {
        public Guid UserId { get; set; }

        public string balance { get; set; }

        public string draw_balance { get; set; }

        public string AccountCost { get; set; }

        public string RenderCost { get; set; }

        public string RollCost { get; set; }

        public int RenderLevel { get; set; }

        /// <summary>The bound phone; empty until one is bound.</summary>
        public string Phone { get; set; }
    }

    public sealed class AdvertRecord
    {
        public string url { get; set; }

        public string ad_name { get; set; }

        /// <summary>"{base}" stands for the server's own address.</summary>
        public string picture { get; set; }
    }

    public sealed class SmsCodeRecord
    {
        public string Phone { get; set; }

        public string Code { get; set; }
    }
}
