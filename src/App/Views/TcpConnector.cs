using System;
using System.Net.Sockets;

namespace App.Views
{
    /// <summary>Opens a TCP connection that must be made within a time limit (MainWindow2.MeasureLatency).</summary>
    public sealed class TcpConnector
    {
        private readonly string host;
        private readonly int port;
        private readonly int timeout;

        /// <param name="timeout">milliseconds</param>
        public TcpConnector(string host, int port, int timeout)
        {
            this.host = host;
            this.port = port;
            this.timeout = timeout;
        }

        /// <summary>The connected client; throws when the host refuses or does not answer in time.</summary>
        public TcpClient Connect()
        {
            TcpClient client = new TcpClient();
            IAsyncResult connecting = client.BeginConnect(host, port, null, null);
            if (!connecting.AsyncWaitHandle.WaitOne(timeout))
            {
                client.Close();
                throw new TimeoutException(string.Format("{0}:{1} did not answer within {2} ms", host, port, timeout));
            }
            try
            {
                client.EndConnect(connecting);
            }
            catch
            {
                client.Close();
                throw;
            }
            return client;
        }
    }
}
