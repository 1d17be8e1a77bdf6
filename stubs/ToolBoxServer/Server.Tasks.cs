// Stand-in for the ToolBox server (see Program.cs): render jobs, their frames and images, transfer ids and records.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        /// <summary>The image served for every frame and tile: a grey 32x32 PNG.</summary>
        private static readonly byte[] TileImage = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAIAAAD8GO2jAAAAJklEQVR42u3NMQ0AAAwDoMqv7KrYsQQMkB6LQCAQCAQCgUAg+BIMT/hgWyc3vWAAAAAASUVORK5CYII=");

        [Route("/api/rendering/task/list")]
        private object GetTaskList(JObject args)
        {
            int[] statuses = ((string)args["status"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            string keyword = (string)args["keyword"] ?? string.Empty;
            Guid userId = (Guid)args["userId"];
            List<JobRecord> found = State.jobs
                .Where(j => j.userId == userId && (statuses.Length == 0 || statuses.Contains(j.taskStatus))
                    && (j.taskAlias + " " + j.SceneName).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderByDescending(j => j.id).ToList();
            int pageSize = (int)args["pageSize"];
            return new { Code = 200, Message = string.Empty, Data = new { Items = found.Skip(((int)args["pageIndex"] - 1) * pageSize).Take(pageSize), Total = found.Count } };
        }

        [Route("/api/rendering/task/get")]
        private object GetTask(JObject args)
        {
            JobRecord job = FindJob(args["id"]);
            return job == null ? JobReply(404, "No such job.") : new { code = 200, message = string.Empty, data = new { job.id, job.taskAlias, job.taskStatus } };
        }

        [Route("/api/rendering/task/detail")]
        private object GetTaskDetail(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            return job == null ? null : new { job.Cost, job.PaymentStatus, Tiles = job.tiles };
        }

        [Route("/api/rendering/task/start")]
        private object StartTask(JObject args)
        {
            if (FindJob(args["taskId"]) != null)
            {
                return new { code = 100, message = "The job is already started.", result = false };
            }
            JobRecord job = new JobRecord
            {
                id = (int)args["taskId"], userId = (Guid)args["userId"], taskAlias = (string)args["sceneName"], SceneName = (string)args["sceneName"],
                taskStatus = 5, PaymentStatus = 1, PlatForm = (int)args["platform"], width = (int)args["width"], height = (int)args["height"],
                tiles = (int)args["tiles"], ActualRenderingTime = (string)args["renderTime"],
                submitDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(), outputFileName = args["taskId"] + "_" + args["sceneName"],
                frames = { new FrameRecord { frame = 1, status = "rendering" } }
            };
            State.jobs.Add(job);
            return new { code = 200, message = "The job is started.", result = true, data = new[] { new { job.id } } };
        }

        [Route("/api/rendering/task/settle")]
        private object SettleTask(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            return job == null ? JobReply(404, "No such job.") : new { code = 200, message = job.Cost, result = job.Cost != "0" };
        }

        [Route("/api/rendering/task/abort")]
        private object AbortTask(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            if (job == null || (job.taskStatus != 0 && job.taskStatus != 5))
            {
                return job == null ? JobReply(404, "No such job.") : JobReply(500, "The job is not rendering.");
            }
            job.taskStatus = 10;
            job.frames.Where(f => f.status == "rendering").ToList().ForEach(f => f.status = "waiting");
            return JobReply(200, "The job is stopped.");
        }

        [Route("/api/rendering/task/restart")]
        private object RestartTask(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            if (job == null || job.PaymentStatus == 2)
            {
                return job == null ? JobReply(404, "No such job.") : JobReply(500, "A paid job cannot be restarted.");
            }
            job.frames.ForEach(f => { f.status = "waiting"; f.seconds = 0; });
            job.taskStatus = 5;
            job.completedDate = null;
            return JobReply(200, "The job is restarted.");
        }

        [Route("/api/rendering/task/restartFailedFrames")]
        private object RestartFailedFrames(JObject args)
        {
            int restarted = 0;
            foreach (JobRecord job in args["ids"].Select(FindJob).Where(j => j != null))
            {
                List<FrameRecord> failed = job.frames.Where(f => f.status == "failed").ToList();
                failed.ForEach(f => { f.status = "waiting"; f.seconds = 0; });
                if (failed.Count > 0)
                {
                    job.taskStatus = 5;
                    job.completedDate = null;
                }
                restarted += failed.Count;
            }
            return new { code = 200, message = restarted + " failed frames restarted.", result = restarted > 0 };
        }

        [Route("/api/rendering/task/delete")]
        private object DeleteTask(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            if (job == null || job.taskStatus == 0 || job.taskStatus == 5)
            {
                return job == null ? JobReply(404, "No such job.") : JobReply(500, "Stop the job before deleting it.");
            }
            State.jobs.Remove(job);
            return JobReply(200, "The job is deleted.");
        }

        [Route("/api/rendering/task/renderdata")]
        private object GetRenderData(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            return job == null ? null : new
            {
                data = job.frames.Select(f => new { f.frame, f.status, renderDuration = RenderTime(f.seconds) }),
                RenderDurationString = RenderTime(job.frames.Sum(f => f.seconds))
            };
        }

        /// <summary>Type 2: the output image of each finished frame; type 5: the tiles of the frame being rendered (of the last frame once the job is finished).</summary>
        [Route("/api/rendering/task/images")]
        private object GetTaskImages(JObject args)
        {
            JobRecord job = FindJob(args["taskId"]);
            if (job == null)
            {
                return new { Code = 404, Message = "No such job." };
            }
            string url = BaseAddress + "/api/rendering/task/image?taskId=" + job.id;
            List<List<object>> grabInfo = (int)args["type"] == 5
                ? job.taskStatus == 5 || job.taskStatus >= 23 ? new List<List<object>> { Enumerable.Range(1, job.tiles).Select(t => (object)new { absolutegrabUrl = url + "&tile=" + t }).ToList() } : null
                : job.frames.Where(f => f.status == "done").Select(f => new List<object> { new { absolutegrabUrl = url + "&frame=" + f.frame } }).ToList();
            return new { Code = 200, Message = string.Empty, Data = new { grabInfo = grabInfo?.Count > 0 ? grabInfo : null } };
        }

        [Route("/api/rendering/task/image")]
        private object GetTaskImage(JObject args)
        {
            return FindJob(args["taskId"]) != null ? TileImage : throw new KeyNotFoundException("No such job.");
        }

        [Route("/api/rendering/task/bid")]
        private object GetTransferBid(JObject args)
        {
            return State.transferBids.TryGetValue((string)args["platform"], out Dictionary<string, string> ids)
                ? new { Code = 200, Message = string.Empty, Data = ids }
                : new { Code = 404, Message = "No transfer ids for platform " + args["platform"] + ".", Data = (Dictionary<string, string>)null };
        }

        [Route("/api/rendering/task/overtime/add")]
        private object AddTransferTiming(JObject args)
        {
            State.transferTimings.Add(new TransferTiming { taskId = (int)args["taskId"], userId = (Guid)args["userId"], type = (int)args["type"], started = DateTime.Now });
            return JobReply(200, string.Empty);
        }

        [Route("/api/rendering/task/overtime/update")]
        private object FinishTransferTiming(JObject args)
        {
            TransferTiming timing = State.transferTimings.LastOrDefault(t => t.taskId.ToString() == (string)args["id"] && t.type == (int)args["type"] && t.finished == null);
            if (timing == null)
            {
                return JobReply(404, "No transfer of this job is being timed.");
            }
            timing.finished = DateTime.Now;
            timing.succeeded = (int)args["succeeded"] == 1;
            return JobReply(200, string.Empty);
        }

        [Route("/api/rendering/task/record")]
        private object RecordDownload(JObject args)
        {
            State.downloads.Add(new KeyValuePair<Guid, string>((Guid)args["userId"], (string)args["name"]));
            return JobReply(200, string.Empty);
        }

        private JobRecord FindJob(JToken id)
        {
            return State.jobs.FirstOrDefault(j => j.id.ToString() == (string)id);
        }

        private static object JobReply(int code, string message)
        {
            return new { code, message, result = code == 200 };
        }

        private static string RenderTime(int seconds)
        {
            return seconds / 3600 + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }
    }
}
