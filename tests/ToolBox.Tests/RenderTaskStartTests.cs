using System;
using System.Collections.Generic;
using System.Linq;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>Starting a job (starttask needs RenderingResult from issue 4; see the test project file).</summary>
    [Collection("server")]
    public sealed class RenderTaskStartTests
    {
        private readonly Guid demo;

        public RenderTaskStartTests(ServerFixture fixture)
        {
            demo = fixture.Server.State.users.First(u => u.UserName == "demo").ID;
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
