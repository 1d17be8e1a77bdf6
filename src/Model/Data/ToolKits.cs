using System.Collections.Generic;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The tool lists for the signed-in user: all tools, the user's own (as developer), recommended, recently used, and the notices.</summary>
    public sealed class ToolKits
    {
        public bool status { get; set; }

        public bool Is_developer { get; set; }

        public List<Tool> Tools { get; set; }

        public List<Tool> Developers { get; set; }

        public List<Tool> Recommends { get; set; }

        public List<Tool> Histories { get; set; }

        public List<Notice> Notices { get; set; }
    }
}
