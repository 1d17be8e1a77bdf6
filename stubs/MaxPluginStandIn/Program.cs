// Stand-in for the 3ds Max plug-in, which is not part of this repository. It talks to a running ToolBox as the plug-in
// does (MainWindow2): it hands over a scene path on 127.0.0.1:9501 (SocketChannel), then sends each command to the
// command server on port 6036 of the host's last IPv4 address and prints the replies:
//   MaxPluginStandIn <scene file> ["status"] ["task <job id>"] ["submit <job id>"] ...
// Before "submit <job id>" it writes the job as the plug-in does: <fixed drive with the most free space>ToolBoxDownload\
// <job id>\ holds task.json (the render settings) and a copy of the scene; the drive is picked as ToolBox picks it (free
// space in whole GB, the last of a tie). Commands with an empty answer get no reply.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace MaxPluginStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: MaxPluginStandIn <scene file> [\"status\"] [\"task <job id>\"] [\"submit <job id>\"] ...");
                return 1;
            }
            using (TcpClient channel = new TcpClient("127.0.0.1", 9501))
            {
                byte[] path = Encoding.ASCII.GetBytes(args[0]);
                channel.GetStream().Write(path, 0, path.Length);
                Console.WriteLine("scene path sent: " + args[0]);
            }
            IPAddress host = Dns.GetHostEntry(Dns.GetHostName()).AddressList.Last(a => a.AddressFamily == AddressFamily.InterNetwork);
            using (TcpClient commands = new TcpClient())
            {
                commands.Connect(host, 6036);
                commands.ReceiveTimeout = 3000;
                NetworkStream stream = commands.GetStream();
                foreach (string command in args.Skip(1))
                {
                    string[] words = command.Split(' ');
                    if (words[0] == "submit")
                    {
                        WriteJob(args[0], words[1]);
                    }
                    byte[] request = Encoding.UTF8.GetBytes(command);
                    stream.Write(request, 0, request.Length);
                    byte[] buffer = new byte[65536];
                    try
                    {
                        int count = stream.Read(buffer, 0, buffer.Length);
                        Console.WriteLine(command + " -> " + Encoding.UTF8.GetString(buffer, 0, count));
                    }
                    catch (IOException)
                    {
                        Console.WriteLine(command + " -> (no reply)");
                    }
                }
            }
            return 0;
        }

        private static void WriteJob(string scene, string id)
        {
            DriveInfo drive = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed).OrderBy(d => d.TotalFreeSpace / 1073741824L).Last();
            string folder = Path.Combine(drive.Name, "ToolBoxDownload", id);
            Directory.CreateDirectory(folder);
            File.Copy(scene, Path.Combine(folder, Path.GetFileName(scene)), true);
            string max = scene.Replace('\\', '/').Replace("\"", "\\\"");
            File.WriteAllText(Path.Combine(folder, "task.json"), "{\"scene_info_render\":{\"common\":{\"max\":\"" + max
                + "\",\"renderable_camera\":[\"Camera001\"],\"width\":\"1920\",\"height\":\"1080\",\"tiles\":\"1\"}}}");
            Console.WriteLine("job written: " + folder);
        }
    }
}
