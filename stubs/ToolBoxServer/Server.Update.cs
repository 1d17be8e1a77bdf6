// Stand-in for the ToolBox server (see Program.cs): the update description and the update package.
using System.IO;
using System.IO.Compression;
using System.Text;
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

        /// <summary>The update package: a zip holding the version it brings.</summary>
        [Route("/download/ToolBox.zip")]
        private object GetUpdatePackage(JObject args)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("version.txt").Open(), Encoding.UTF8))
                {
                    writer.Write(State.updateVersion);
                }
                return stream.ToArray();
            }
        }
    }
}
