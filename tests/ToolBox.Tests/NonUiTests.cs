using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using Xunit;

namespace ToolBox.Tests
{
    public sealed class NonUiTests
    {
        private static void SendAndClose(int port, string message)
        {
            using (TcpClient plugIn = new TcpClient("127.0.0.1", port))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(message);
                plugIn.GetStream().Write(bytes, 0, bytes.Length);
            }
        }

        [Fact]
        public void The_plug_in_path_reaches_the_callback_and_after_a_disconnect_the_channel_listens_again()
        {
            int port = ServerFixture.FreePort();
            BlockingCollection<string> messages = new BlockingCollection<string>();
            ManualResetEventSlim disconnected = new ManualResetEventSlim();
            int disconnects = 0;
            SocketChannel channel = new SocketChannel("127.0.0.1", port);
            SocketChannel again = null;
            channel.AddMessageReceived(messages.Add);
            // as MainWindow2.ReloadMonitor does
            channel.AddDisconnected(() =>
            {
                Interlocked.Increment(ref disconnects);
                if (channel.clientSocket == null)
                {
                    channel.Stop();
                    again = new SocketChannel("127.0.0.1", port);
                    again.AddMessageReceived(messages.Add);
                    again.StartListening();
                }
                disconnected.Set();
            });
            try
            {
                Assert.True(channel.StartListening());
                SendAndClose(port, @"D:\scenes\room.max");
                Assert.True(messages.TryTake(out string message, 5000));
                Assert.Equal(@"D:\scenes\room.max", message);

                Assert.True(disconnected.Wait(5000));
                Thread.Sleep(300);
                Assert.Equal(1, disconnects);
                Assert.False(messages.TryTake(out _));

                SendAndClose(port, @"D:\scenes\hall.max");
                Assert.True(messages.TryTake(out message, 5000));
                Assert.Equal(@"D:\scenes\hall.max", message);
            }
            finally
            {
                channel.Stop();
                again?.Stop();
            }
        }

        [Fact]
        public void A_second_plug_in_is_served_after_the_first_one_disconnects()
        {
            int port = ServerFixture.FreePort();
            BlockingCollection<string> messages = new BlockingCollection<string>();
            SocketChannel channel = new SocketChannel("127.0.0.1", port);
            channel.AddMessageReceived(messages.Add);
            try
            {
                Assert.True(channel.StartListening());
                SendAndClose(port, @"D:\scenes\room.max");
                Assert.True(messages.TryTake(out string message, 5000));
                SendAndClose(port, @"D:\scenes\hall.max");
                Assert.True(messages.TryTake(out message, 5000));
                Assert.Equal(@"D:\scenes\hall.max", message);
            }
            finally
            {
                channel.Stop();
            }
        }

        [Fact]
        public void After_the_server_closes_the_connection_the_next_send_connects_again()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            ManualResetEventSlim disconnected = new ManualResetEventSlim();
            SocketChannel channel = new SocketChannel("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            channel.AddDisconnected(disconnected.Set);
            try
            {
                Assert.True(channel.Connect());
                server.AcceptTcpClient().Close();
                Assert.True(disconnected.Wait(5000));
                Assert.True(channel.SendToServer("status"));
                NetworkStream stream = server.AcceptTcpClient().GetStream();
                stream.ReadTimeout = 5000;
                byte[] buffer = new byte[6];
                Assert.Equal(6, stream.Read(buffer, 0, 6));
                Assert.Equal("status", Encoding.ASCII.GetString(buffer));
            }
            finally
            {
                channel.Stop();
                server.Stop();
            }
        }

        [Fact]
        public void A_four_byte_big_endian_integer_is_read_in_big_endian_order()
        {
            Type type = typeof(SocketChannel).Assembly.GetType("ByteBuffer");
            object buffer = Activator.CreateInstance(type, new object[] { new byte[] { 1, 2, 3, 4 } });
            Assert.Equal(0x01020304, type.GetMethod("ReadBigEndianInt32", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(buffer, null));
        }

        [Fact]
        public void Constructions_of_a_generic_type_with_different_type_arguments_are_not_equivalent()
        {
            MethodInfo equivalent = typeof(SocketChannel).Assembly.GetType("TypeComparer").GetMethod("AreTypesEquivalent");
            Assert.False((bool)equivalent.Invoke(null, new object[] { typeof(List<int>), typeof(List<string>) }));
        }

        [Fact]
        public void The_library_folder_is_the_default_until_another_is_stored_and_again_when_that_one_is_gone()
        {
            string file = AppDomain.CurrentDomain.BaseDirectory + "DataDirectory.txt";
            string defaultFolder = Computer.GetDriver() + "ToolBoxLibrary";
            bool defaultExisted = Directory.Exists(defaultFolder);
            string stored = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.Delete(file);
            try
            {
                Assert.Equal(defaultFolder, PathStore.GetDataDirectory());
                Assert.True(Directory.Exists(defaultFolder));

                PathStore.SetDataDirectory(stored);
                Assert.True(Directory.Exists(stored));
                Assert.Equal(stored, PathStore.GetDataDirectory());

                Directory.Delete(stored);
                Assert.Equal(defaultFolder, PathStore.GetDataDirectory());
                Assert.Equal(defaultFolder, File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
                if (!defaultExisted && Directory.Exists(defaultFolder))
                {
                    Directory.Delete(defaultFolder);
                }
            }
        }

        [Fact]
        public void The_data_folder_is_the_one_in_the_settings_file_or_a_default_that_is_written_there()
        {
            string before = IniFileHelper.ReadFileKeyContent("Config", "DataPath", AppState.appDataPath);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string defaultFolder = Computer.GetDriver() + "ToolBoxData";
            bool defaultExisted = Directory.Exists(defaultFolder);
            try
            {
                IniFileHelper.WriteFileKeyContent("Config", "DataPath", folder, AppState.appDataPath);
                Assert.Equal(folder, AppState.EnsureDataDirectory());
                Assert.Equal("ToolBox data folder", File.ReadAllText(folder + "/ToolBox.txt").Trim());

                IniFileHelper.WriteFileKeyContent("Config", "DataPath", string.Empty, AppState.appDataPath);
                Assert.Equal(defaultFolder, AppState.EnsureDataDirectory());
                Assert.Equal(defaultFolder, IniFileHelper.ReadFileKeyContent("Config", "DataPath", AppState.appDataPath));
                Assert.True(File.Exists(defaultFolder + "/ToolBox.txt"));
            }
            finally
            {
                IniFileHelper.WriteFileKeyContent("Config", "DataPath", before, AppState.appDataPath);
                Directory.Delete(folder, true);
                if (!defaultExisted)
                {
                    Directory.Delete(defaultFolder, true);
                }
            }
        }

        [Fact]
        public void The_file_id_list_is_a_json_array_of_the_ids()
        {
            List<FileDetails> files = new List<FileDetails> { new FileDetails { file_id = "7f1" }, new FileDetails { file_id = "8a2" } };
            Assert.Equal("[\"7f1\",\"8a2\"]", AppState.BuildFileIdList(files));
            Assert.Equal("[]", AppState.BuildFileIdList(new List<FileDetails>()));
        }
    }
}
