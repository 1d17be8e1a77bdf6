// Stand-in for the ToolBox server (see Program.cs): the users' render jobs and their frames, transfer ids, transfer records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        /// <summary>Every user's render jobs (ids are unique across users).</summary>
        public List<JobRecord> jobs { get; set; } = new List<JobRecord>();

        /// <summary>The transfer tool's ids (config_bid, output_bid, input_bid) per platform.</summary>
        public Dictionary<string, Dictionary<string, string>> transferBids { get; set; } = new Dictionary<string, Dictionary<string, string>>();

        public List<TransferTiming> transferTimings { get; set; } = new List<TransferTiming>();

        /// <summary>Output names of the jobs whose results users downloaded.</summary>
        public List<KeyValuePair<Guid, string>> downloads { get; set; } = new List<KeyValuePair<Guid, string>>();
    }

    /// <summary>A render job, named as the client reads it. Status: 0 waiting, 5 rendering, 10 stopped, 20 failed, 23 done with failed frames, 25 done.</summary>
    public sealed class JobRecord
    {
        public int id { get; set; }

        public Guid userId { get; set; }

        public string taskAlias { get; set; }

        public string SceneName { get; set; }

        public int taskStatus { get; set; }

        /// <summary>1 unpaid, 2 paid, 3 payment failed.</summary>
        public int PaymentStatus { get; set; }

        public int PlatForm { get; set; }

        public int width { get; set; }

        public int height { get; set; }

        /// <summary>Tiles per frame: 1, 4, 9 or 16.</summary>
        public int tiles { get; set; }

        public string ActualRenderingTime { get; set; }

        /// <summary>Milliseconds since 1970, as text.</summary>
        public string submitDate { get; set; }

        public string completedDate { get; set; }

        public string outputFileName { get; set; }

        /// <summary>The folder on the user's machine that the job's output is downloaded into (the transfer tool writes it to its outputFileName folder there).</summary>
        public string locationOutput { get; set; } = @"C:\ToolBoxOutput\";

        public List<FrameRecord> frames { get; set; } = new List<FrameRecord>();

        /// <summary>Rendering is charged 0.01 per second of finished frames; "0" when nothing is.</summary>
        public string Cost => frames.Any(f => f.status == "done") ? (frames.Where(f => f.status == "done").Sum(f => f.seconds) / 100m).ToString("0.00", CultureInfo.InvariantCulture) : "0";

        /// <summary>Seconds of rendering, as text.</summary>
        public string renderDuration => frames.Sum(f => f.seconds).ToString();
    }

    public sealed class FrameRecord
    {
        public int frame { get; set; }

        /// <summary>waiting, rendering, done or failed.</summary>
        public string status { get; set; }

        public int seconds { get; set; }
    }

    /// <summary>The timing of one upload (type 1) or download (type 3) of a job.</summary>
    public sealed class TransferTiming
    {
        public int taskId { get; set; }

        public Guid userId { get; set; }

        public int type { get; set; }

        public DateTime started { get; set; }

        public DateTime? finished { get; set; }

        public bool succeeded { get; set; }
    }
}
