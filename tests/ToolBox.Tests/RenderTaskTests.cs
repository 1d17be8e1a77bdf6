using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>Render jobs through RenderingRepository against the jobs seeded in data.json (each test uses its own job).</summary>
    [Collection("server")]
    public sealed class RenderTaskTests
    {
        private readonly Guid demo;

        public RenderTaskTests(ServerFixture fixture)
        {
            demo = fixture.Server.State.users.First(u => u.UserName == "demo").ID;
        }

        private List<int> Ids(string status, int pageIndex = 1, int pageSize = 100, string keyword = "")
        {
            return RenderingRepository.getTaskList1(pageIndex, pageSize, status, demo, keyword).Data.Items.Select(t => t.id).ToList();
        }

        private GarnonexTask Listed(int id)
        {
            return RenderingRepository.getTaskList1(1, 100, string.Empty, demo, string.Empty).Data.Items.SingleOrDefault(t => t.id == id);
        }

        [Fact]
        public void The_list_holds_only_the_users_jobs_newest_first_in_pages_and_filters_by_status_and_name()
        {
            GarnonexResponse<GarnonexResponsePage<GarnonexTask>> all = RenderingRepository.getTaskList1(1, 100, string.Empty, demo, string.Empty);
            List<int> ids = all.Data.Items.Select(t => t.id).ToList();
            Assert.Equal(200, all.Code);
            Assert.Equal(ids.Count, all.Data.Total);
            Assert.Equal(ids.OrderByDescending(id => id), ids);
            Assert.DoesNotContain(1101, ids);

            Assert.Equal(ids, Enumerable.Range(1, (ids.Count + 1) / 2).SelectMany(page => Ids("", page, 2)));
            Assert.Equal(ids.Count, RenderingRepository.getTaskList1(2, 2, string.Empty, demo, string.Empty).Data.Total);

            Assert.Contains(1001, Ids("25"));
            Assert.All(RenderingRepository.getTaskList1(1, 100, "25,10", demo, string.Empty).Data.Items, t => Assert.Contains(t.taskStatus, new[] { 25, 10 }));
            Assert.Equal(new[] { 1002 }, Ids("", keyword: "KITCHEN"));
        }

        [Fact]
        public void A_rendering_job_is_aborted_once_and_restarted_but_a_paid_job_is_not_restarted()
        {
            RenderingResultData settle = RenderingRepository.gettasksettle("1003");
            Assert.True(settle.result);
            Assert.Equal("3.00", settle.message);

            Assert.Equal(200, RenderingRepository.aborttask("1003").code);
            Assert.Equal(10, Listed(1003).taskStatus);
            Assert.Contains("\"taskStatus\":10", RenderingRepository.gettask("1003"));
            Assert.Equal(500, RenderingRepository.aborttask("1003").code);

            Assert.Equal(200, RenderingRepository.restarttask("1003").code);
            Assert.Equal(5, Listed(1003).taskStatus);
            Assert.All(RenderingRepository.getrenderdata("1003").data, frame => Assert.Equal("waiting", frame.status));

            RenderingResultData refused = RenderingRepository.restarttask("1001");
            Assert.Equal(500, refused.code);
            Assert.Equal("A paid job cannot be restarted.", refused.message);
        }

        [Fact]
        public void Restarting_failed_frames_renders_the_job_again_only_when_some_failed()
        {
            RenderingResultData result = RenderingRepository.restartFailedFrames(new List<int> { 1002, 1001 }, 9);
            Assert.True(result.result);
            Assert.Equal("1 failed frames restarted.", result.message);
            Assert.Equal(5, Listed(1002).taskStatus);
            Assert.Equal(new[] { "done", "waiting", "done" }, RenderingRepository.getrenderdata("1002").data.Select(f => f.status));

            Assert.False(RenderingRepository.restartFailedFrames(new List<int> { 1002 }, 9).result);
        }

        [Fact]
        public void A_stopped_job_with_nothing_rendered_costs_nothing_and_is_deleted_while_a_rendering_one_is_kept()
        {
            Assert.False(RenderingRepository.gettasksettle("1004").result);
            Assert.Equal(500, RenderingRepository.deletetask("1003").code);

            Assert.Equal(200, RenderingRepository.deletetask("1004").code);
            Assert.Null(Listed(1004));
            Assert.Null(RenderingRepository.gettaskbyid("1004"));
            Assert.Equal(404, RenderingRepository.deletetask("1004").code);
        }

        [Fact]
        public void A_job_gives_its_bill_render_times_and_images()
        {
            RenderingTask detail = RenderingRepository.gettaskbyid("1001");
            Assert.Equal("3.45", detail.Cost);
            Assert.Equal(2, detail.PaymentStatus);
            Assert.Equal(4, detail.Tiles);

            RenderData<List<RenderDetails>> renderData = RenderingRepository.getrenderdata("1001");
            Assert.Equal("0:05:45", renderData.RenderDurationString);
            Assert.Equal(new[] { "0:02:00", "0:01:35", "0:02:10" }, renderData.data.Select(f => f.renderDuration));

            Assert.Equal(3, RenderingRepository.loadTaskProcessImg(1001, 2, 9).Data.grabInfo.Count);
            List<grabInfoDetail> tiles = RenderingRepository.loadTaskProcessImg(1003, 5, 9).Data.grabInfo.SelectMany(row => row).ToList();
            Assert.Equal(9, tiles.Count);
            byte[] image = new WebClient().DownloadData(tiles[8].absolutegrabUrl);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, image.Take(4));
        }

        [Fact]
        public void Transfer_ids_are_given_for_a_known_platform_only()
        {
            GarnonexResponse<TransferBid> bid = RenderingRepository.getBID(9, out string message);
            Assert.Equal(new[] { "10001", "10002", "10003" }, new[] { bid.Data.config_bid, bid.Data.output_bid, bid.Data.input_bid });

            Assert.Null(RenderingRepository.getBID(4, out message).Data);
            Assert.Equal("No transfer ids for platform 4.", message);
        }

        [Fact]
        public void A_started_job_is_listed_as_rendering_and_is_not_started_twice()
        {
            string text = null;
            RenderingResult<List<submitTaskClass>> started = RenderingRepository.starttask(demo, "2001", "garden.max", "120", 1920, 1080, 4, 9, ref text);
            Assert.True(started.result);
            Assert.Equal(200, started.code);
            Assert.Equal(2001, started.data.Single().id);
            Assert.Equal("The job is started.", text);

            GarnonexTask listed = RenderingRepository.getTaskList1(1, 1, "5", demo, "garden").Data.Items.Single();
            Assert.Equal(new object[] { 2001, "garden.max", 4, "2001_garden.max" }, new object[] { listed.id, listed.SceneName, listed.tiles, listed.outputFileName });

            RenderingResult<List<submitTaskClass>> again = RenderingRepository.starttask(demo, "2001", "garden.max", "120", 1920, 1080, 4, 9, ref text);
            Assert.Equal(100, again.code);
            Assert.False(again.result);
        }
    }
}
