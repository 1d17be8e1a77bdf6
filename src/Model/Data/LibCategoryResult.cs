using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A category of the resource library with its sub-categories and materials. Its shown count follows DownloadMaterialCount.</summary>
    public sealed class LibCategoryResult : INotifyPropertyChanged
    {
        private int downloadMaterialCount;

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public List<LibCategoryResult> SubCategories { get; set; }

        public List<LibResouceAwaysResult> Datas { get; set; }

        /// <summary>Whether its materials are loaded into the list.</summary>
        public bool Loaded { get; set; }

        public int MaterialCount { get; set; }

        /// <summary>How many of its materials are in the local data folder.</summary>
        public int DownloadMaterialCount
        {
            get => downloadMaterialCount;
            set
            {
                downloadMaterialCount = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaterialCountShow)));
            }
        }

        public string MaterialCountShow => DownloadMaterialCount + "/" + MaterialCount;
    }
}
