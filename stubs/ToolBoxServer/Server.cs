// Stand-in for the ToolBox server (see Program.cs): the listener and the routing of calls to handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    /// <summary>Marks a handler: a method taking the call's arguments (JSON body and query string) and returning what to answer.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    /// <summary>
    /// Answers each call by the handler whose route is the request's path, or by the site's pages (Server.Pages.cs): a string is sent as text (or a page),
    /// bytes as a file, an Action&lt;Stream&gt; writes a stream, anything else as JSON. The handlers (in the other Server.*.cs files) share <see cref="State"/>.
    /// </summary>
    public sealed partial class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        private readonly Dictionary<string, MethodInfo> routes;

        public Server(string dataFile)
        {
            State = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(dataFile));
            routes = typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(m => m.GetCustomAttribute<RouteAttribute>() != null)
                .ToDictionary(m => m.GetCustomAttribute<RouteAttribute>().Path, StringComparer.OrdinalIgnoreCase);
        }

        public ServerData State { get; }

        /// <summary>http://127.0.0.1:port, once started.</summary>
        public string BaseAddress { get; private set; }

        public void Start(int port)
        {
            BaseAddress = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseAddress + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                // a route that ends in "/" serves the files of that folder; args["file"] is the file's name
                string path = context.Request.Url.AbsolutePath, folder = path.Substring(0, path.LastIndexOf('/') + 1);
                bool inFolder = !routes.TryGetValue(path, out MethodInfo handler) && routes.TryGetValue(folder, out handler);
                JObject args = handler == null ? null : ReadArguments(context.Request);
                if (inFolder)
                {
                    args["file"] = path.Substring(folder.Length);
                }
                object result;
                lock (State)
                {
                    result = handler == null ? SitePage(path) : handler.Invoke(this, new object[] { args });
                }
                if (handler == null && result == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                if (result is Action<Stream> writeStream)
                {
                    // a stream written as it goes (the event stream), outside the lock
                    response.ContentType = "text/event-stream; charset=utf-8";
                    response.SendChunked = true;
                    writeStream(response.OutputStream);
                    return;
                }
                byte[] body;
                if (result is byte[] bytes)
                {
                    response.ContentType = "application/octet-stream";
                    body = bytes;
                }
                else if (result is string text)
                {
                    response.ContentType = text.StartsWith("<!DOCTYPE html>") ? "text/html; charset=utf-8" : "text/plain; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(text);
                }
                else
                {
                    response.ContentType = "application/json; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private static JObject ReadArguments(HttpListenerRequest request)
        {
            JObject args = new JObject();
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    string json = reader.ReadToEnd();
                    if (json.Trim().StartsWith("{"))
                    {
                        args = JObject.Parse(json);
                    }
                }
            }
            foreach (string name in request.QueryString.AllKeys.Where(k => k != null))
            {
                args[name] = request.QueryString[name];
            }
            return args;
        }
    }
}
