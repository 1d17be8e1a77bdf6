using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>Tools and works on the server. A call that cannot reach the server is logged and answers an empty result (status false).</summary>
    public static partial class ToolRepository
    {
        /// <summary>A page of the tool tasks of a type.</summary>
        public sealed class TaskListResult
        {
            public List<TaskDetails> Data { get; set; }

            public int TotalCount { get; set; }
        }

        /// <summary>The tool lists and notices for the user of the session token.</summary>
        public static Task<ToolKits> GetAllTool(string token, string lang) => PostAsync<ToolKits>("/tool/all", new { token, lang });

        /// <summary>The tool's page details (an empty ToolDetails when they cannot be loaded).</summary>
        public static Task<ToolDetails> GetToolDetail(string token, string id, string lang) => PostAsync<ToolDetails>("/tool/detail", new { token, id, lang });

        public static Task<ToolSearch> GetSearchTools(string token, string text, string lang) => PostAsync<ToolSearch>("/tool/search", new { token, text, lang });

        /// <summary>Likes (isLike) or unlikes the work; the server's word on it, or empty when it was not done.</summary>
        public static string SetisLike(Guid id, bool isLike, string userId)
        {
            FileOperationResult result = Post<FileOperationResult>("/works/like", new { id, isLike, userId });
            return result.status ? result.info : string.Empty;
        }

        /// <summary>The works of a type (all when empty) whose titles hold the keyword, marked with the user's likes.</summary>
        public static Task<WorksViewResult> GetWorksView(string type, string userId, string keyword) => PostAsync<WorksViewResult>("/works/list", new { type, userId, keyword });

        /// <summary>A page (from 1) of the tool tasks of a type.</summary>
        public static TaskListResult GetTaskListV2(int type, int pageIndex, int pageSize) => Post<TaskListResult>("/tool/tasks", new { type, pageIndex, pageSize });

        private static Task<T> PostAsync<T>(string path, object arguments) where T : new() => Task.Run(() => Post<T>(path, arguments));

        private static T Post<T>(string path, object arguments) where T : new() => ApiClient.PostOrDefault(path, arguments, new T());
    }
}
