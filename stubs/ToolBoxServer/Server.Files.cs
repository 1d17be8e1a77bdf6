// Stand-in for the ToolBox server (see Program.cs): tool file lists, downloads and reports.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/files/list")]
        private object GetFileList(JObject args)
        {
            return new
            {
                list = State.toolFiles.Where(f => f.toolId == (Guid)args["toolId"] && f.type == (string)args["type"])
                    .Select(f => new { f.file_id, f.name, f.Value, size = Zip(f.name, f.content).Length })
            };
        }

        [Route("/api/files/download")]
        private object GetDownloadAddresses(JObject args)
        {
            if (UserByToken((string)args["token"]) == null)
            {
                return new { status = false, info = "Please sign in again." };
            }
            string[] ids = args["fileIds"].ToObject<string[]>();
            return new { status = true, info = string.Empty, data = State.toolFiles.Where(f => ids.Contains(f.file_id)).ToDictionary(f => f.file_id, f => BaseAddress + "/api/files/file?id=" + f.file_id) };
        }

        [Route("/api/files/file")]
        private object GetToolFile(JObject args)
        {
            ToolFile file = State.toolFiles.First(f => f.file_id == (string)args["id"]);
            return Zip(file.name, file.content);
        }

        /// <summary>A user reports a file once.</summary>
        [Route("/api/files/report")]
        private object ReportFile(JObject args)
        {
            UserRecord user = UserByToken((string)args["token"]);
            FileReportRecord report = args.ToObject<FileReportRecord>();
            if (user == null || State.toolFiles.All(f => f.file_id != report.fileId))
            {
                return new { status = false, info = user == null ? "Please sign in again." : "No such file." };
            }
            if (State.fileReports.Any(r => r.userId == user.ID && r.fileId == report.fileId))
            {
                return new { status = false, info = "The file is already reported." };
            }
            report.userId = user.ID;
            State.fileReports.Add(report);
            return new { status = true, info = string.Empty };
        }
    }
}
