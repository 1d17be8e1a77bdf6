using System.Collections.Generic;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The tools whose names hold the search text; info: the server's reason when status is false.</summary>
    public sealed class ToolSearch
    {
        public bool status { get; set; }

        public string info { get; set; }

        public List<Tool> Tools { get; set; }
    }
}
