using System.Collections.Generic;

namespace BrineNix.ToolBox.Common
{
    /// <summary>The server's answer to the settings request.</summary>
    public sealed class ConfigureResult
    {
        public bool status { get; set; }

        public string message { get; set; }

        public Dictionary<string, string> list { get; set; }
    }
}
