using System.IO;
using System.Net;
using System.Text;

namespace App.Views
{
    /// <summary>
    /// Reads the server's event stream (server-sent events, text/event-stream) at the signed-in user's
    /// address: an event without a name goes to the message handler, a named one to the named handler,
    /// with its id when that is a number. Comment lines (":") keep the connection alive.
    /// </summary>
    public sealed class EventStreamClient
    {
        public delegate void ConnectionHandler();

        public delegate void MessageHandler(string message, int? eventId);

        public delegate void NamedMessageHandler(string eventName, string data, int? eventId);

        private readonly string address;

        private ConnectionHandler openHandler;

        private ConnectionHandler closeHandler;

        private MessageHandler messageHandler;

        private NamedMessageHandler namedMessageHandler;

        public EventStreamClient(string address)
        {
            this.address = address;
        }

        public void SetOpenHandler(ConnectionHandler handler)
        {
            openHandler = handler;
        }

        public void SetCloseHandler(ConnectionHandler handler)
        {
            closeHandler = handler;
        }

        public void SetMessageHandler(MessageHandler handler)
        {
            messageHandler = handler;
        }

        public void SetNamedMessageHandler(NamedMessageHandler handler)
        {
            namedMessageHandler = handler;
        }

        /// <summary>
        /// Connects and hands on the events until the server ends the stream, then calls the close handler.
        /// Blocks the calling thread; a failed connection or read throws and does not call the close handler.
        /// </summary>
        public void Start()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.Accept = "text/event-stream";
            // a connection group of its own, so that the open stream does not take one of the API calls' connections
            request.ConnectionGroupName = "events";
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                openHandler?.Invoke();
                string eventName = null;
                StringBuilder data = null;
                int? eventId = null;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                    {
                        if (data != null && eventName == null)
                        {
                            messageHandler?.Invoke(data.ToString(), eventId);
                        }
                        else if (data != null)
                        {
                            namedMessageHandler?.Invoke(eventName, data.ToString(), eventId);
                        }
                        eventName = null;
                        data = null;
                        eventId = null;
                        continue;
                    }
                    if (line[0] == ':')
                    {
                        continue;
                    }
                    int colon = line.IndexOf(':');
                    string field = colon < 0 ? line : line.Substring(0, colon);
                    string value = colon < 0 ? string.Empty : line.Substring(colon + 1);
                    if (value.StartsWith(" "))
                    {
                        value = value.Substring(1);
                    }
                    if (field == "event")
                    {
                        eventName = value;
                    }
                    else if (field == "data")
                    {
                        data = data == null ? new StringBuilder(value) : data.Append('\n').Append(value);
                    }
                    else if (field == "id" && int.TryParse(value, out int id))
                    {
                        eventId = id;
                    }
                }
            }
            closeHandler?.Invoke();
        }
    }
}
