using System;
using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A category of the resource library with its sub-categories and materials.</summary>
    public sealed class LibCategoryResult
    {
        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public List<LibCategoryResult> SubCategories { get; set; }

        public List<LibResouceAwaysResult> Datas { get; set; }

        /// <summary>Whether its materials are loaded into the list.</summary>
        public bool Loaded { get; set; }

        public int MaterialCount { get; set; }

        /// <summary>How many of its materials are in the local data folder.</summary>
        public int DownloadMaterialCount { get; set; }

        public string MaterialCountShow => DownloadMaterialCount + "/" + MaterialCount;
    }
}
