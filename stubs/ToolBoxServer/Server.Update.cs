// Stand-in for the ToolBox server (see Program.cs): the update description and the update package.
using System;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/update/update.xml")]
        private object GetUpdateXml(JObject args)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><update><version>" + State.updateVersion
                + "</version><enable>" + State.updateEnable.ToString().ToLower() + "</enable></update>";
        }

        /// <summary>The update package: the files of the program folder updateFolder (relative to the stand-in's folder), under ToolBox/, as the client unpacks it.</summary>
        [Route("/download/ToolBox.zip")]
        private object GetUpdatePackage(JObject args)
        {
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, State.updateFolder));
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                    {
                        using (Stream entry = zip.CreateEntry("ToolBox/" + file.Substring(folder.Length).TrimStart('/', '\\').Replace('\\', '/')).Open())
                        using (FileStream source = File.OpenRead(file))
                        {
                            source.CopyTo(entry);
                        }
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
