using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// One TCP endpoint, used either as a listener or as a client. Both roles share the socket field,
/// so one instance holds one role. Text is encoded as ASCII, so non-ASCII characters are sent as
/// '?'.
/// </summary>
public sealed class SocketChannel
{
    public delegate void MessageReceivedCallback(string message);

    public delegate void DisconnectedCallback();

    private SocketChannel.MessageReceivedCallback messageReceived;

    private SocketChannel.DisconnectedCallback disconnected;

    private Socket socket;

    public Socket clientSocket;

    private byte[] receiveBuffer = new byte[1024];

    private bool stopped = false;

    /// <summary>
    /// Used by the parameterless constructor. The host goes through IPAddress.Parse on an IPv4
    /// socket, so it must be an IPv4 address literal.
    /// </summary>
    private string host = StringDecoder.Decode(-2010407723);

    private int port = 9501;

    public SocketChannel(string host, int port)
    {
        this.host = host;
        this.port = port;
    }

    public SocketChannel()
    {
    }

    /// <summary>
    /// Lock-free add that retries until no other thread swapped the list between the read and the
    /// exchange, so concurrent subscriptions are not lost.
    /// </summary>
    public void AddMessageReceived(SocketChannel.MessageReceivedCallback handler)
    {
        SocketChannel.MessageReceivedCallback current;
        SocketChannel.MessageReceivedCallback value = messageReceived;
        do
        {
            current = value;
            SocketChannel.MessageReceivedCallback value2 = (SocketChannel.MessageReceivedCallback)Delegate.Combine(current, handler);
            value = Interlocked.CompareExchange<SocketChannel.MessageReceivedCallback>(ref messageReceived, value2, current);
        }
        while (value != current);
    }

    public void RemoveMessageReceived(SocketChannel.MessageReceivedCallback handler)
    {
        SocketChannel.MessageReceivedCallback current;
        SocketChannel.MessageReceivedCallback value = messageReceived;
        do
        {
            current = value;
            SocketChannel.MessageReceivedCallback value2 = (SocketChannel.MessageReceivedCallback)Delegate.Remove(current, handler);
            value = Interlocked.CompareExchange<SocketChannel.MessageReceivedCallback>(ref messageReceived, value2, current);
        }
        while (value != current);
    }

    public void AddDisconnected(SocketChannel.DisconnectedCallback handler)
    {
        SocketChannel.DisconnectedCallback current;
        SocketChannel.DisconnectedCallback value = disconnected;
        do
        {
            current = value;
            SocketChannel.DisconnectedCallback value2 = (SocketChannel.DisconnectedCallback)Delegate.Combine(current, handler);
            value = Interlocked.CompareExchange<SocketChannel.DisconnectedCallback>(ref disconnected, value2, current);
        }
        while (value != current);
    }

    public void RemoveDisconnected(SocketChannel.DisconnectedCallback handler)
    {
        SocketChannel.DisconnectedCallback current;
        SocketChannel.DisconnectedCallback value = disconnected;
        do
        {
            current = value;
            SocketChannel.DisconnectedCallback value2 = (SocketChannel.DisconnectedCallback)Delegate.Remove(current, handler);
            value = Interlocked.CompareExchange<SocketChannel.DisconnectedCallback>(ref disconnected, value2, current);
        }
        while (value != current);
    }

    /// <summary>
    /// Does nothing if a socket already exists and returns whether one is open. Any failure
    /// disposes the socket and returns false. The accept thread is a foreground thread, so the
    /// process stays alive until Stop closes the listener.
    /// </summary>
    public bool StartListening()
    {
        if (this.socket == null)
        {
            try
            {
                IPAddress address = IPAddress.Parse(this.host);
                var localEP = new IPEndPoint(address, this.port);
                this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.socket.Bind(localEP);
                this.socket.Listen(10);
                Console.WriteLine(StringDecoder.Decode(-2010414364), this.socket.LocalEndPoint.ToString());
                var thread = new Thread(new ThreadStart(AcceptClient));
                thread.Start();
            }
            catch
            {
                try
                {
                    this.socket.Dispose();
                }
                catch
                {
                }
                this.socket = null;
            }
        }
        return this.socket != null;
    }

    /// <summary>
    /// Serves one client at a time: the next Accept runs only after ReceiveLoop for the current
    /// client returns.
    /// </summary>
    private void AcceptClient()
    {
        try
        {
            while (!this.stopped)
            {
                this.clientSocket = this.socket.Accept();
                this.ReceiveLoop(clientSocket);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns false when no client is connected; send errors reach the caller.
    /// </summary>
    public bool SendToClient(string message)
    {
        bool result;
        if (this.clientSocket != null)
        {
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(message);
                this.clientSocket.Send(bytes);
                result = true;
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        result = false;
        return result;
    }

    /// <summary>
    /// stopped is never reset, so a stopped instance neither accepts nor receives again. It is set
    /// before disposal so that loops woken by the closed sockets exit.
    /// </summary>
    public void Stop()
    {
        this.stopped = true;
        if (this.socket != null)
        {
            this.socket.Dispose();
            this.socket = null;
        }
        if (this.clientSocket != null)
        {
            this.clientSocket.Dispose();
            this.clientSocket = null;
        }
    }

    public bool Connect()
    {
        if (this.socket == null)
        {
            try
            {
                IPAddress address = IPAddress.Parse(this.host);
                var remoteEP = new IPEndPoint(address, this.port);
                this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                this.socket.Connect(remoteEP);
                var thread = new Thread(new ThreadStart(ReceiveFromServer));
                thread.Start();
            }
            catch
            {
                try
                {
                    this.socket.Dispose();
                }
                catch
                {
                }
                this.socket = null;
            }
        }
        return this.socket != null;
    }

    private bool IsIdle()
    {
        bool result;
        try
        {
            result = (!this.socket.Poll(1, SelectMode.SelectRead) && this.socket.Available == 0);
        }
        catch (SocketException)
        {
            result = false;
        }
        catch (ObjectDisposedException)
        {
            result = false;
        }
        return result;
    }

    private void ReceiveFromServer()
    {
        this.ReceiveLoop(this.socket);
    }

    /// <summary>
    /// Connects on demand. On a listening instance, socket is the listener, which is never
    /// connected, so this returns false.
    /// </summary>
    public bool SendToServer(string message)
    {
        bool result;
        if (this.socket == null)
        {
            this.Connect();
        }
        if (this.socket != null && this.socket.Connected)
        {
            try
            {
                byte[] bytes = Encoding.ASCII.GetBytes(message);
                this.socket.Send(bytes);
                result = true;
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        result = false;
        return result;
    }

    /// <summary>
    /// Each Receive of up to 1024 bytes is delivered as one message. TCP keeps no boundaries, so a
    /// 3000-byte send arrives as three or more callbacks, and short sends can arrive joined.
    /// </summary>
    private void ReceiveLoop(Socket source)
    {
        while (!this.stopped && this.socket != null)
        {
            try
            {
                int num = 1;
                string text = string.Empty;
                int num2 = 0;
                while (num > 0)
                {
                    num = source.Receive(receiveBuffer, receiveBuffer.Length, SocketFlags.None);
                    // Zero bytes means the peer closed. Throwing here sends that case through the
                    // same cleanup as an error.
                    if (num == 0) throw new SocketException((int)SocketError.NotConnected);
                    int num3 = num - num2;
                    string text2;
                    if (num3 > 1024)
                    {
                        text += Encoding.ASCII.GetString(receiveBuffer, 0, 1024);
                        num2 += 1024;
                    }
                    else
                    {
                        text += Encoding.ASCII.GetString(receiveBuffer, 0, num3);
                        num2 += num3;
                    }
                    if (num == num2)
                    {
                        text2 = text;
                        // Handler exceptions are swallowed so a failing subscriber does not drop
                        // the connection.
                        try
                        {
                            if (messageReceived != null)
                            {
                                messageReceived(text2);
                            }
                        }
                        catch
                        {
                        }
                    }
                    num2 = 0;
                    text = string.Empty;
                }
            }
            catch
            {
                // Clears socket only when it is this connection. A dropped client-role connection
                // can then reconnect, while a dropped served client leaves the listener in place.
                Interlocked.CompareExchange(ref this.socket, null, source);
                try
                {
                    source.Shutdown(SocketShutdown.Both);
                    source.Close();
                    source.Dispose();
                    source = null;
                }
                catch
                {
                }
                this.clientSocket = null;
                try
                {
                    if (this.disconnected != null)
                    {
                        // Raised on the receive thread, once per dropped connection.
                        this.disconnected();
                    }
                }
                catch
                {
                }
                // In the listener role, this returns to the accept loop for the next client.
                break;
            }
        }
    }
}
