using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BrineNix.ToolBox.Model.Repository;
using Xunit;

namespace ToolBox.Tests
{
    /// <summary>Starts the server stand-in on a free loopback port and points the client's repositories at it.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            int port = FreePort();
            Server = new ToolBoxServer.Server(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            Server.Start(port);
            ApiClient.BaseAddress = Server.BaseAddress + "/api";
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public ToolBoxServer.Server Server { get; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("server")]
    public sealed class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
