using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The user's favourite materials as last loaded, and how many of them the favourites list shows.</summary>
    public static class ResourceCache
    {
        private static ObservableCollection<LibResouceAwaysResult> libraryResults = new ObservableCollection<LibResouceAwaysResult>();

        /// <summary>One page (8) at first.</summary>
        private static int shownCount = 8;

        public static IEnumerable<LibResouceAwaysResult> GetLibraryResults() => libraryResults;

        public static void SetLibraryResults(ObservableCollection<LibResouceAwaysResult> results) => libraryResults = results;

        public static int GetShownCount() => shownCount;

        public static void SetShownCount(int count) => shownCount = count;
    }
}
