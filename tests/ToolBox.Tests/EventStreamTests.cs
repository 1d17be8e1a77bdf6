using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using App.Views;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;
using ToolBoxServer;
using Xunit;

namespace ToolBox.Tests
{
    [Collection("server")]
    public sealed class EventStreamTests
    {
        private readonly ServerFixture fixture;

        public EventStreamTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task The_queued_update_reaches_the_handlers_in_order_and_the_stream_ends_after_the_last_event()
        {
            string errMsg = string.Empty;
            User user = UserRepository.Login("artist", "render!", ref errMsg);
            lock (fixture.Server.State)
            {
                fixture.Server.State.events[user.ID] = new List<StreamEvent>
                {
                    new StreamEvent { data = "failed" },
                    new StreamEvent { name = "notes.txt", data = "faster uploads\nnew tools" },
                    new StreamEvent { name = "ToolBox.zip", data = "http://host/ToolBox.zip", last = true }
                };
            }
            List<string> seen = new List<string>();
            EventStreamClient stream = new EventStreamClient(user.LoneConnAddr);
            stream.SetOpenHandler(() => seen.Add("open"));
            stream.SetMessageHandler((message, id) => seen.Add(message + "#" + id));
            stream.SetNamedMessageHandler((name, data, id) => seen.Add(name + "=" + data + "#" + id));
            stream.SetCloseHandler(() => seen.Add("close"));

            Task reading = Task.Run(() => stream.Start());
            Assert.Same(reading, await Task.WhenAny(reading, Task.Delay(10000)));
            Assert.Equal(new[] { "open", "failed#1", "notes.txt=faster uploads\nnew tools#2", "ToolBox.zip=http://host/ToolBox.zip#3", "close" }, seen);
        }

        [Fact]
        public void A_stream_that_cannot_be_opened_throws_without_calling_the_close_handler()
        {
            bool closed = false;
            EventStreamClient stream = new EventStreamClient(fixture.Server.BaseAddress + "/events");
            stream.SetCloseHandler(() => closed = true);

            Assert.ThrowsAny<WebException>(() => stream.Start());
            Assert.False(closed);
        }
    }
}
