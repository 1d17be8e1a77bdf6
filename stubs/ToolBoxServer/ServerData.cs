// Stand-in for the ToolBox server (see Program.cs): the state it answers from, seeded from data.json.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        /// <summary>The client key that the settings are given for.</summary>
        public string clientKey { get; set; }

        /// <summary>
        /// The client's settings. A value starting with "enc:" is sent encrypted; "{base}" in a value stands for the server's own address.
        /// </summary>
        public Dictionary<string, string> settings { get; set; } = new Dictionary<string, string>();

        public List<UserRecord> users { get; set; } = new List<UserRecord>();

        /// <summary>The newest client version, and whether clients must take it.</summary>
        public string updateVersion { get; set; }

        public bool updateEnable { get; set; }

        /// <summary>The folder of the program that the update package brings (its ToolBox.exe is version updateVersion), relative to the stand-in's folder.</summary>
        public string updateFolder { get; set; }
    }

    public sealed class UserRecord
    {
        public Guid ID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string HeaderUrl { get; set; }

        /// <summary>The session token given at sign-in; empty while signed out.</summary>
        public string Token { get; set; }
    }
}
