using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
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
