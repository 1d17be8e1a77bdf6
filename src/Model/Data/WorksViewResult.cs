using System.Collections.Generic;
using BrineNix.ToolBox.Model.Entity;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The works list; State is false when it could not be loaded.</summary>
    public sealed class WorksViewResult
    {
        public bool State { get; set; }

        public List<WorksViewDto> Data { get; set; }
    }
}
