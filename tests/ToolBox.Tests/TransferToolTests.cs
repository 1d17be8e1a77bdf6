using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>The transfer tool stand-in run with the command lines MainWindow2.2.cs builds, against the server stand-in.</summary>
    [Collection("server")]
    public sealed class TransferToolTests : IDisposable
    {
        private readonly ToolBoxServer.Server server;
        private readonly string api, root, downloads;

        public TransferToolTests(ServerFixture fixture)
        {
            server = fixture.Server;
            api = server.BaseAddress + "/api";
            root = Path.Combine(Path.GetTempPath(), "transfer-" + Guid.NewGuid().ToString("N"));
            downloads = Path.Combine(root, "ToolBoxDownload");
            Directory.CreateDirectory(Path.Combine(root, "jobs", "1201"));
            File.WriteAllText(Path.Combine(root, "jobs", "1201", "task.json"), "{}");
            File.WriteAllText(Path.Combine(root, "jobs", "1201", "room.max"), "scene");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private int Run(StringWriter output, params string[] args)
        {
            return Nwhaidown.Program.Run(args, api, output);
        }

        private string Messages(string bid)
        {
            return "-B" + Path.Combine(root, "message", bid, "vray.out");
        }

        [Fact]
        public void The_upload_sends_the_job_files_and_the_download_writes_each_rendered_frame()
        {
            StringWriter output = new StringWriter();
            Assert.Equal(0, Run(output, "-o", downloads, "1201", "0"));
            Assert.Equal(0, Run(output, Messages("10001"), "-o", downloads, "1201", "0"));
            Assert.Equal(0, Run(output, "-o", downloads, "1201", "-d", "5"));
            Assert.Contains("analyse room.max 5 bytes", output.ToString());
            Assert.Equal(new[] { "room.max", "task.json" }, server.State.transferredFiles.Where(f => f.taskId == "1201" && f.bid == "10001").Select(f => f.name).OrderBy(n => n));
            Assert.Contains(server.State.transferStages, s => s.item == "1201" && s.stage == 5);

            Assert.Equal(0, Run(output, Messages("10002"), "-o", downloads, "1002_kitchen.max", "0"));
            Assert.Equal(new[] { "frame1.png", "frame3.png" }, Directory.GetFiles(Path.Combine(downloads, "1002_kitchen")).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Contains("HiveTaskLocalOutputFile = ", File.ReadAllText(Path.Combine(root, "message", "10002", "vray.out")));
        }

        [Fact]
        public void Wrong_transfer_ids_missing_files_and_an_unreachable_server_fail()
        {
            StringWriter output = new StringWriter();
            Assert.Equal(1, Run(output, Messages("10002"), "-o", downloads, "1201", "0"));
            Assert.Equal(1, Run(output, Messages("10001"), "-o", downloads, "1002_kitchen.max", "0"));
            Assert.Equal(1, Run(output, Messages("10002"), "-o", downloads, "1004_bedroom.max", "-d", "-1"));
            Assert.Equal(1, Run(output, Messages("10003"), "-o", downloads, "1299", "0"));
            Assert.Equal(-1, Nwhaidown.Program.Run(new[] { Messages("10002"), "-o", downloads, "1002_kitchen.max", "0" }, "http://127.0.0.1:1/api", output));
        }
    }
}
