using System;
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class RenderingRepository
    {
        /// <summary>Starts rendering an uploaded job: code 200 started, 100 already started; text gets the server's message.</summary>
        public static RenderingResult<List<submitTaskClass>> starttask(Guid userId, string taskId, string sceneName, string renderTime, int width, int height, int tiles, int platform, ref string text)
        {
            RenderingResult<List<submitTaskClass>> result = ApiClient.PostOrDefault<RenderingResult<List<submitTaskClass>>>("/rendering/task/start", new { userId, taskId, sceneName, renderTime, width, height, tiles, platform });
            text = result?.message ?? string.Empty;
            return result;
        }
    }
}
