using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>One page of a list, with the number of items on all pages.</summary>
    public sealed class GarnonexResponsePage<T>
    {
        public List<T> Items { get; set; }

        public int Total { get; set; }
    }
}
