using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// Names the language resource that explains a start-up failure, or gives an empty string.
    /// </summary>
    public static class ExceptionClassifier
    {
        public static string Classify(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is WebException || e is HttpRequestException || e is SocketException)
                {
                    return "NetworkError";
                }
                if (e is ConfigurationException || e is FormatException)
                {
                    return "ConfigError";
                }
                if (e is UnauthorizedAccessException || e is IOException)
                {
                    return "FileAccessError";
                }
            }
            return string.Empty;
        }
    }
}
