using System;
using System.Net;
using System.Net.Sockets;
using App.Views;
using Xunit;

namespace ToolBox.Tests
{
    public sealed class TcpConnectorTests
    {
        [Fact]
        public void Connects_to_a_listening_port_and_fails_on_a_closed_one()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            using (TcpClient client = new TcpConnector("127.0.0.1", port, 2000).Connect())
            {
                Assert.True(client.Connected);
            }
            listener.Stop();
            Assert.ThrowsAny<Exception>(() => new TcpConnector("127.0.0.1", port, 2000).Connect());
        }
    }
}
