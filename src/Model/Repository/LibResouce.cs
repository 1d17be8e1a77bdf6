using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>
    /// The resource library on the server. Lists mark the materials already unzipped in the data folder
    /// (a folder named by MaterialId); a list that cannot be loaded has TotalCount -1.
    /// </summary>
    public static partial class LibResouce
    {
        /// <summary>A page (from 1) of the user's favourites, the last collected first.</summary>
        public static PageResult<List<LibResouceAwaysResult>> GetShouchang(Guid userId, int pageIndex, int pageSize, string dataDir)
            => GetPage("/library/favourites", new { userId, pageIndex, pageSize }, dataDir);

        /// <summary>action 1 collects the material, 2 removes it from the favourites; whether the server did it.</summary>
        public static bool SetShouchange(Guid userId, Guid materialId, int action)
        {
            return ApiClient.PostOrDefault("/library/favourite", new { userId, materialId, action }, new FileOperationResult()).status;
        }

        /// <summary>A page of the materials of a category or sub-category.</summary>
        public static PageResult<List<LibResouceAwaysResult>> GetInnerResources(Guid userId, Guid categoryId, int pageIndex, int pageSize, string dataDir)
            => GetPage("/library/materials", new { userId, categoryId, pageIndex, pageSize }, dataDir);

        /// <summary>A page of the recommended materials.</summary>
        public static PageResult<List<LibResouceAwaysResult>> GetRecommend(int pageIndex, int pageSize, string dataDir, Guid userId)
            => GetPage("/library/recommend", new { userId, pageIndex, pageSize }, dataDir);

        /// <summary>
        /// The categories with their sub-categories, each with its materials and how many of them are in the data folder;
        /// empty when they cannot be loaded.
        /// </summary>
        public static List<LibCategoryResult> GetCategories(Guid userId, string dataDir)
        {
            List<LibCategoryResult> categories = ApiClient.PostOrDefault("/library/categories", new { userId }, new List<LibCategoryResult>());
            foreach (LibCategoryResult category in categories.Concat(categories.SelectMany(c => c.SubCategories)))
            {
                MarkDownloaded(category.Datas, dataDir);
                category.DownloadMaterialCount = category.Datas.Count(m => m.ExistFile);
            }
            return categories;
        }

        /// <summary>Reports a problem with a material; the server's thanks, or empty when it was not taken.</summary>
        public static string SetMaterialFeedback(Guid userId, Guid materialId, string text)
        {
            FileOperationResult result = ApiClient.PostOrDefault("/library/feedback", new { userId, materialId, text }, new FileOperationResult());
            return result.status ? result.info : string.Empty;
        }

        private static PageResult<List<LibResouceAwaysResult>> GetPage(string path, object arguments, string dataDir)
        {
            PageResult<List<LibResouceAwaysResult>> page = ApiClient.PostOrDefault(path, arguments,
                new PageResult<List<LibResouceAwaysResult>> { Data = new List<LibResouceAwaysResult>(), TotalCount = -1 });
            MarkDownloaded(page.Data, dataDir);
            return page;
        }

        private static void MarkDownloaded(List<LibResouceAwaysResult> materials, string dataDir)
        {
            materials.ForEach(m => m.ExistFile = Directory.Exists(Path.Combine(dataDir, m.MaterialId.ToString())));
        }
    }
}
