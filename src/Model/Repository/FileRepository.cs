using System.IO;
using System.Net;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>Tool files on the server. A call that cannot reach the server is logged and answers an empty result (status false).</summary>
    public static partial class FileRepository
    {
        /// <summary>Set to stop the downloads under way; a stopped download leaves no file.</summary>
        public static bool isStop;

        /// <summary>The tool's files of the type.</summary>
        public static Task<FileResult> GetFileList(string token, string type, string toolId, string lang) => PostAsync<FileResult>("/files/list", new { token, type, toolId, lang });

        /// <summary>The download addresses of the files.</summary>
        public static Task<DownloadDataResult> DownloadCheckData(string token, string[] fileIds, string lang) => PostAsync<DownloadDataResult>("/files/download", new { token, fileIds, lang });

        public static Task<FileOperationResult> FileReport(string token, string fileId, string reportType, string text, string lang)
            => PostAsync<FileOperationResult>("/files/report", new { token, fileId, reportType, text, lang });

        /// <summary>Downloads the address to the file, unless isStop is set before it ends.</summary>
        public static void FileDownload(string url, string path)
        {
            using (WebClient client = new WebClient())
            using (Stream source = client.OpenRead(url))
            using (FileStream target = File.Create(path))
            {
                byte[] buffer = new byte[65536];
                int read;
                while (!isStop && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                }
            }
            if (isStop)
            {
                File.Delete(path);
            }
        }

        private static Task<T> PostAsync<T>(string path, object arguments) where T : new()
            => Task.Run(() => ApiClient.PostOrDefault(path, arguments, new T()));
    }
}
