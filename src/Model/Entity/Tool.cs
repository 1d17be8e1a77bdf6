using System;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>A tool of the tool box, as the tool lists show it.</summary>
    public sealed class Tool
    {
        /// <summary>The tool's id; its page is the tool site's address + TID.</summary>
        public string TID { get; set; }

        public string Name { get; set; }

        /// <summary>The icon's address; the icons are saved under its last path segment.</summary>
        public string Ico { get; set; }

        /// <summary>The entry in the user's tool history (Guid.Empty outside the history).</summary>
        public Guid UsingId { get; set; }
    }
}
