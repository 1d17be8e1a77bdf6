// Stand-in for the ToolBox render-farm server, which is not rebuilt here: an HttpListener on
// 127.0.0.1 that answers the client's calls from state kept in memory, seeded from data.json.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ToolBoxServer
{
    public static class Program
    {
        /// <summary>ToolBoxServer [port] [data file]: serves until the process is stopped.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            Server server = new Server(dataFile);
            server.Start(port);
            // the client's speed test of its three lines (settings DUrl, YUrl, LUrl) times a connection to this port
            TcpListener lines = new TcpListener(IPAddress.Loopback, 10405);
            try
            {
                lines.Start();
                new Thread(() => { while (true) lines.AcceptTcpClient().Close(); }) { IsBackground = true }.Start();
            }
            catch (SocketException ex)
            {
                Console.WriteLine("Port 10405 is taken (" + ex.Message + "): serving without the speed test's lines.");
            }
            Console.WriteLine("ToolBox server stand-in listening on " + server.BaseAddress);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
