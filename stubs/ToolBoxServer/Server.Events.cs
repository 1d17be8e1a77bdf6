// Stand-in for the ToolBox server (see Program.cs): the signed-in user's event stream (User.LoneConnAddr).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        /// <summary>Server-sent events: sends the user's queued events as they come, a comment line every 15 s while idle,
        /// and ends the stream after an event marked last.</summary>
        [Route("/events")]
        private object GetEvents(JObject args)
        {
            Guid user = Guid.Parse((string)args["user"]);
            return new Action<Stream>(stream => WriteEvents(user, stream));
        }

        private void WriteEvents(Guid user, Stream stream)
        {
            int nextId = 1;
            DateTime lastWrite = DateTime.Now;
            bool ended = false;
            try
            {
                while (!ended)
                {
                    List<StreamEvent> queued;
                    lock (State)
                    {
                        if (State.events.TryGetValue(user, out queued))
                        {
                            State.events.Remove(user);
                        }
                    }
                    StringBuilder text = new StringBuilder();
                    foreach (StreamEvent item in queued ?? new List<StreamEvent>())
                    {
                        if (item.name != null)
                        {
                            text.Append("event: ").Append(item.name).Append('\n');
                        }
                        text.Append("id: ").Append(nextId++).Append('\n');
                        foreach (string line in (item.data ?? string.Empty).Split('\n'))
                        {
                            text.Append("data: ").Append(line).Append('\n');
                        }
                        text.Append('\n');
                        ended |= item.last;
                    }
                    if (text.Length == 0 && DateTime.Now - lastWrite > TimeSpan.FromSeconds(15))
                    {
                        text.Append(": keep-alive\n\n");
                    }
                    if (text.Length > 0)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Flush();
                        lastWrite = DateTime.Now;
                    }
                    Thread.Sleep(ended ? 0 : 200);
                }
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException || ex is ObjectDisposedException)
            {
                // the client went away or the server stopped
            }
        }
    }
}
