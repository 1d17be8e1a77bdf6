// Stand-in for the render farm's transfer tool Script/nwhaidown.exe, which is not part of this repository. It moves a
// job's files to and from the ToolBox server stand-in (stubs/ToolBoxServer, Server.Transfer.cs) with the command lines
// that the client builds (MainWindow2.Transfers.cs):
//   nwhaidown -o <folder> <job id> <0|1>                  lists the job's files (the analysis before an upload)
//   nwhaidown -B<messages> -o <folder> <job id> <0|1>     uploads them under the transfer id in <messages>: ./message/<id>/vray.out
//   nwhaidown -B<messages> -o <folder> <output> <0|1>     downloads the job output named <output> into <folder>\<output>\
//   ... -d <n>                                            reports stage n; -d -1 transfers again, then reports
// The job's files are those of the folder <job id> (or the files <job id>.*) in a folder beside <folder>. The last
// argument 0/1 (TCP or not) changes nothing here. One line per step on stdout (also appended to <messages>);
// exit code 0 done, 1 refused by the server or nothing to transfer, -1 server not reachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace Nwhaidown
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run(args, ServerAddress(), Console.Out);
        }

        /// <summary>The ToolBox server's API address: ApiBaseUrl of ToolBox.exe.config, one folder up (the tool sits in Script\).</summary>
        private static string ServerAddress()
        {
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "ToolBox.exe.config");
            XElement setting = File.Exists(config)
                ? XDocument.Load(config).Descendants("add").FirstOrDefault(a => (string)a.Attribute("key") == "ApiBaseUrl")
                : null;
            return setting != null ? (string)setting.Attribute("value") : "http://127.0.0.1:5080/api";
        }

        public static int Run(string[] args, string api, TextWriter output)
        {
            string messages = null, folder = null, item = null;
            int? stage = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-B"))
                {
                    messages = args[i].Length > 2 ? args[i].Substring(2) : args[++i];
                }
                else if (args[i] == "-o")
                {
                    folder = args[++i];
                }
                else if (args[i] == "-d")
                {
                    stage = int.Parse(args[++i]);
                }
                else if (item == null)
                {
                    item = args[i];
                }
            }
            string bid = messages == null ? null : Path.GetFileName(Path.GetDirectoryName(messages));
            Action<string> say = line =>
            {
                output.WriteLine(line);
                if (messages != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(messages)));
                    File.AppendAllText(messages, line + Environment.NewLine);
                }
            };
            try
            {
                int code = 0;
                if (stage == null || stage == -1)
                {
                    code = item.All(char.IsDigit) ? Upload(api, bid, folder, item, say) : Download(api, bid, folder, item, say);
                }
                if (stage != null)
                {
                    Call(api, "/transfer/stage", new { bid, item, stage });
                    say("stage " + stage + " reported");
                }
                return code;
            }
            catch (WebException ex)
            {
                say("server not reachable: " + ex.Message);
                return -1;
            }
        }

        /// <summary>Without a transfer id: lists the job's files; with one: uploads them.</summary>
        private static int Upload(string api, string bid, string folder, string jobId, Action<string> say)
        {
            string beside = Path.GetDirectoryName(Path.GetFullPath(folder).TrimEnd('\\', '/'));
            List<string> files = new List<string>();
            foreach (string near in Directory.GetDirectories(beside))
            {
                try
                {
                    files.AddRange(Directory.Exists(Path.Combine(near, jobId)) ? Directory.GetFiles(Path.Combine(near, jobId)) : Directory.GetFiles(near, jobId + ".*"));
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            if (files.Count == 0)
            {
                say("no files for job " + jobId);
                return 1;
            }
            foreach (string file in files)
            {
                if (bid == null)
                {
                    say("analyse " + Path.GetFileName(file) + " " + new FileInfo(file).Length + " bytes");
                    continue;
                }
                Dictionary<string, object> reply = Call(api, "/transfer/upload", new { bid, taskId = jobId, name = Path.GetFileName(file), data = Convert.ToBase64String(File.ReadAllBytes(file)) });
                if ((int)reply["code"] != 200)
                {
                    say((string)reply["message"]);
                    return 1;
                }
                say("uploaded " + Path.GetFileName(file));
            }
            return 0;
        }

        /// <summary>Downloads the output's files into folder\output name.</summary>
        private static int Download(string api, string bid, string folder, string name, Action<string> say)
        {
            Dictionary<string, object> reply = Call(api, "/transfer/output", new { bid, name });
            if ((int)reply["code"] != 200)
            {
                say((string)reply["message"]);
                return 1;
            }
            string target = Path.Combine(folder, name);
            Directory.CreateDirectory(target);
            foreach (Dictionary<string, object> file in (System.Collections.IEnumerable)reply["files"])
            {
                string path = Path.Combine(target, (string)file["name"]);
                File.WriteAllBytes(path, Convert.FromBase64String((string)file["data"]));
                say("HiveTaskLocalOutputFile = " + path);
            }
            return 0;
        }

        private static Dictionary<string, object> Call(string api, string path, object args)
        {
            JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return json.Deserialize<Dictionary<string, object>>(client.UploadString(api + path, json.Serialize(args)));
            }
        }
    }
}
