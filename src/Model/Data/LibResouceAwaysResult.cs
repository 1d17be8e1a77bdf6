using System;
using System.ComponentModel;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A material of the resource library, as a category, the favourites or the recommendations list it. Its tiles' mark follows ExistFile.</summary>
    public sealed class LibResouceAwaysResult : INotifyPropertyChanged
    {
        private bool existFile;

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid ID { get; set; }

        public Guid MaterialId { get; set; }

        public Guid CategoryId { get; set; }

        public Guid SubCategoryId { get; set; }

        /// <summary>The same as CategoryId (MainWindow4 names it so).</summary>
        public Guid FirstCategoryId => CategoryId;

        /// <summary>The same as SubCategoryId (MainWindow4 names it so).</summary>
        public Guid SecondCategoryId => SubCategoryId;

        public string LargeCoverPathUrl { get; set; }

        /// <summary>The material's zip, which the download unzips into the data folder's MaterialId folder.</summary>
        public string FileUrl { get; set; }

        public bool IsCollected { get; set; }

        /// <summary>Whether the material is already unzipped in the local data folder (set by LibResouce).</summary>
        public bool ExistFile
        {
            get => existFile;
            set
            {
                existFile = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ExistFile)));
            }
        }
    }
}
