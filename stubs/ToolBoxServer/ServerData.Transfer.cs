// Stand-in for the ToolBox server (see Program.cs): what the transfer tool (stubs/nwhaidown) sent.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        /// <summary>The job files uploaded under a config or input transfer id.</summary>
        public List<TransferredFile> transferredFiles { get; set; } = new List<TransferredFile>();

        /// <summary>The stages the transfer tool reported (its -d argument).</summary>
        public List<TransferStage> transferStages { get; set; } = new List<TransferStage>();
    }

    public sealed class TransferredFile
    {
        public string bid { get; set; }

        public string taskId { get; set; }

        public string name { get; set; }

        /// <summary>The file's bytes, Base64.</summary>
        public string data { get; set; }
    }

    public sealed class TransferStage
    {
        public string bid { get; set; }

        /// <summary>The job id or output name the tool was given.</summary>
        public string item { get; set; }

        public int stage { get; set; }

        public DateTime time { get; set; }
    }
}
