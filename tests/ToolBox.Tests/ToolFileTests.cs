using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>Tools, works and tool files through ToolRepository and FileRepository against data.json, signed in as demo.</summary>
    [Collection("server")]
    public sealed class ToolFileTests
    {
        private const string Helper = "b0000000-0000-4000-8000-000000000001";

        private readonly ServerFixture fixture;

        private readonly string token;

        public ToolFileTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            string errMsg = string.Empty;
            token = UserRepository.Login("demo", "demo123", ref errMsg).Token;
        }

        [Fact]
        public async Task The_tool_lists_are_the_users_and_a_search_finds_tools_by_name()
        {
            ToolKits kits = await ToolRepository.GetAllTool(token, "en-US");
            Assert.True(kits.status && kits.Is_developer);
            Assert.Equal(4, kits.Tools.Count);
            Assert.Equal(new[] { "Render Setup Helper" }, kits.Developers.Select(t => t.Name));
            Assert.Equal(new[] { "Render Setup Helper", "Light Lister" }, kits.Recommends.Select(t => t.Name));
            Assert.Equal(new[] { "Light Lister", "Batch Renamer" }, kits.Histories.Select(t => t.Name));
            Assert.Equal(new Guid("d0000000-0000-4000-8000-000000000002"), kits.Histories[0].UsingId);
            Assert.Equal(2, kits.Notices.Count);
            Assert.False((await ToolRepository.GetAllTool("unknown", "en-US")).status);

            ToolSearch search = await ToolRepository.GetSearchTools(token, "LIST", "en-US");
            Assert.True(search.status);
            Assert.Equal(new[] { "Light Lister" }, search.Tools.Select(t => t.Name));
            Assert.False((await ToolRepository.GetSearchTools("unknown", "LIST", "en-US")).status);
            Assert.Equal(2, ToolRepository.GetTaskListV2(1, 1, 10).TotalCount);
        }

        [Fact]
        public async Task A_work_is_liked_and_unliked_by_the_user()
        {
            Guid demo = fixture.Server.State.users.First(u => u.UserName == "demo").ID;
            string type = StringDecoder.Decode(-2010399321);
            WorksViewResult works = await ToolRepository.GetWorksView(type, demo.ToString(), "night");
            Assert.True(works.State);
            Guid id = Guid.Parse(works.Data.Single().florilegiumId);
            Assert.False(works.Data[0].IsLike);
            Assert.Equal(0, works.Data[0].LikeCount);

            Assert.Equal("1 likes.", ToolRepository.SetisLike(id, true, demo.ToString()));
            WorksViewDto liked = (await ToolRepository.GetWorksView(type, demo.ToString(), "night")).Data[0];
            Assert.True(liked.IsLike);
            Assert.Equal(1, liked.LikeCount);
            Assert.Equal("0 likes.", ToolRepository.SetisLike(id, false, demo.ToString()));
            Assert.Equal(string.Empty, ToolRepository.SetisLike(Guid.NewGuid(), true, demo.ToString()));
        }

        [Fact]
        public async Task A_tools_files_are_listed_and_downloaded_to_disk_unless_stopped()
        {
            FileResult files = await FileRepository.GetFileList(token, "1", Helper, "en-US");
            Assert.Equal(new[] { "f1", "f2" }, files.list.Select(f => f.file_id));
            DownloadDataResult download = await FileRepository.DownloadCheckData(token, new[] { "f1", "f2", "none" }, "en-US");
            Assert.True(download.status);
            Assert.Equal(new[] { "f1", "f2" }, download.data.Keys);

            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                string zip = Path.Combine(folder, "f1.zip");
                FileRepository.FileDownload(download.data["f1"], zip);
                Assert.Equal(files.list[0].size, new FileInfo(zip).Length);
                new FastZip().ExtractZip(zip, folder, null);
                Assert.StartsWith("macroScript RenderSetupHelper", File.ReadAllText(Path.Combine(folder, "RenderSetupHelper.ms")));

                FileRepository.isStop = true;
                FileRepository.FileDownload(download.data["f2"], Path.Combine(folder, "f2.zip"));
                Assert.False(File.Exists(Path.Combine(folder, "f2.zip")));
            }
            finally
            {
                FileRepository.isStop = false;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task A_file_report_is_stored_once_per_user()
        {
            Assert.True((await FileRepository.FileReport(token, "f3", "2", "Broken link.", "en-US")).status);
            FileOperationResult again = await FileRepository.FileReport(token, "f3", "1", "Again.", "en-US");
            Assert.False(again.status);
            Assert.Equal("The file is already reported.", again.info);
            Assert.Single(fixture.Server.State.fileReports, r => r.fileId == "f3" && r.reportType == "2" && r.text == "Broken link.");
            Assert.False((await FileRepository.FileReport("unknown", "f3", "2", "x", "en-US")).status);
        }
    }
}
