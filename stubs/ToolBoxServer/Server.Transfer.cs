// Stand-in for the ToolBox server (see Program.cs): the transfer tool's uploads of job files, downloads of job output, stages.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        /// <summary>Keeps a job file sent under a config or input transfer id (a file sent again replaces the first).</summary>
        [Route("/api/transfer/upload")]
        private object UploadJobFile(JObject args)
        {
            string bid = (string)args["bid"], taskId = (string)args["taskId"], name = (string)args["name"];
            string kind = TransferKind(bid);
            if (kind != "config_bid" && kind != "input_bid")
            {
                return new { code = 400, message = "Not an upload transfer id: " + bid + "." };
            }
            State.transferredFiles.RemoveAll(f => f.bid == bid && f.taskId == taskId && f.name == name);
            State.transferredFiles.Add(new TransferredFile { bid = bid, taskId = taskId, name = name, data = (string)args["data"] });
            return new { code = 200, message = string.Empty };
        }

        /// <summary>The output of the job whose output is named name: an image per finished frame.</summary>
        [Route("/api/transfer/output")]
        private object DownloadJobOutput(JObject args)
        {
            if (TransferKind((string)args["bid"]) != "output_bid")
            {
                return new { code = 400, message = "Not a download transfer id: " + args["bid"] + "." };
            }
            JobRecord job = State.jobs.FirstOrDefault(j => j.outputFileName == (string)args["name"]);
            List<FrameRecord> done = job == null ? new List<FrameRecord>() : job.frames.Where(f => f.status == "done").ToList();
            if (done.Count == 0)
            {
                return new { code = 404, message = job == null ? "No job has the output " + args["name"] + "." : "No frame of the job is rendered yet." };
            }
            return new { code = 200, message = string.Empty, files = done.Select(f => new { name = "frame" + f.frame + ".png", data = Convert.ToBase64String(TileImage) }) };
        }

        [Route("/api/transfer/stage")]
        private object ReportTransferStage(JObject args)
        {
            State.transferStages.Add(new TransferStage { bid = (string)args["bid"], item = (string)args["item"], stage = (int)args["stage"], time = DateTime.Now });
            return new { code = 200, message = string.Empty };
        }

        /// <summary>config_bid, output_bid or input_bid: what the transfer id is for (null when no platform has it).</summary>
        private string TransferKind(string bid)
        {
            return State.transferBids.Values.SelectMany(ids => ids).Where(id => id.Value == bid).Select(id => id.Key).FirstOrDefault();
        }
    }
}
