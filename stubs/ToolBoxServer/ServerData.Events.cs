// Stand-in for the ToolBox server (see Program.cs): the events waiting for each user's event stream.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        /// <summary>The events waiting for each user's stream, by user id, oldest first.</summary>
        public Dictionary<Guid, List<StreamEvent>> events { get; set; } = new Dictionary<Guid, List<StreamEvent>>();
    }

    /// <summary>An event of the stream: a plain message when it has no name (the client's update flow: a named event per file).</summary>
    public sealed class StreamEvent
    {
        public string name { get; set; }

        public string data { get; set; }

        /// <summary>The server ends the stream after this event.</summary>
        public bool last { get; set; }
    }
}
