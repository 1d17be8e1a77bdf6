using System;
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrineNix.ToolBox.Model.Repository
{
    /// <summary>Render jobs on the server. Each call answers null (logged) when the server cannot be reached.</summary>
    public static partial class RenderingRepository
    {
        /// <summary>A page (from 1) of the user's jobs, newest first, whose status is in the comma-separated list (all when empty) and whose name holds the keyword.</summary>
        public static GarnonexResponse<GarnonexResponsePage<GarnonexTask>> getTaskList1(int pageIndex, int pageSize, string status, Guid userId, string keyword)
            => ApiClient.PostOrDefault<GarnonexResponse<GarnonexResponsePage<GarnonexTask>>>("/rendering/task/list", new { pageIndex, pageSize, status, userId, keyword });

        /// <summary>The job's state as JSON text, the reply for the 3ds Max plug-in; empty when the server cannot be reached.</summary>
        public static string gettask(string id) => ApiClient.PostOrDefault<JObject>("/rendering/task/get", new { id })?.ToString(Formatting.None) ?? string.Empty;

        /// <summary>The job's bill and tiling; null for an unknown job.</summary>
        public static RenderingTask gettaskbyid(string taskId) => ApiClient.PostOrDefault<RenderingTask>("/rendering/task/detail", new { taskId });

        /// <summary>result: whether stopping the job now leaves something to pay (message: the cost so far).</summary>
        public static RenderingResultData gettasksettle(string taskId) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/settle", new { taskId });

        public static RenderingResultData aborttask(string taskId) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/abort", new { taskId });

        /// <summary>Renders all the job's frames again.</summary>
        public static RenderingResultData restarttask(string taskId) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/restart", new { taskId });

        /// <summary>Renders the failed frames of the jobs again; result says whether there were any.</summary>
        public static RenderingResultData restartFailedFrames(List<int> ids, int platform) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/restartFailedFrames", new { ids, platform });

        public static RenderingResultData deletetask(string taskId) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/delete", new { taskId });

        /// <summary>Records that the user downloaded the job's results (name: the output name without extension).</summary>
        public static void recordtask(Guid userId, string name) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/record", new { userId, name });

        /// <summary>Starts timing a transfer of the job (type 1 upload, 3 download).</summary>
        public static void addrenderovertime(int taskId, Guid userId, int type) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/overtime/add", new { taskId, userId, type });

        /// <summary>Ends the timing of the job's transfer, succeeded 1 or 0.</summary>
        public static void updaterenderovertime(string id, int succeeded, int type) => ApiClient.PostOrDefault<RenderingResultData>("/rendering/task/overtime/update", new { id, succeeded, type });

        /// <summary>The job's frames with their render times.</summary>
        public static RenderData<List<RenderDetails>> getrenderdata(string taskId) => ApiClient.PostOrDefault<RenderData<List<RenderDetails>>>("/rendering/task/renderdata", new { taskId });

        /// <summary>The job's images: type 2 the output image of each finished frame, type 5 the tiles of the frame being rendered.</summary>
        public static GarnonexResponse<TaskProcessImgData> loadTaskProcessImg(int taskId, int type, int platform)
            => ApiClient.PostOrDefault<GarnonexResponse<TaskProcessImgData>>("/rendering/task/images", new { taskId, type, platform });

        /// <summary>The transfer tool's ids for the platform; message: the server's word on it.</summary>
        public static GarnonexResponse<TransferBid> getBID(int platform, out string message)
        {
            GarnonexResponse<TransferBid> response = ApiClient.PostOrDefault<GarnonexResponse<TransferBid>>("/rendering/task/bid", new { platform });
            message = response?.Message ?? string.Empty;
            return response;
        }

        /// <summary>Starts rendering an uploaded job: code 200 started, 100 already started; text gets the server's message.</summary>
        public static RenderingResult<List<submitTaskClass>> starttask(Guid userId, string taskId, string sceneName, string renderTime, int width, int height, int tiles, int platform, ref string text)
        {
            RenderingResult<List<submitTaskClass>> result = ApiClient.PostOrDefault<RenderingResult<List<submitTaskClass>>>("/rendering/task/start", new { userId, taskId, sceneName, renderTime, width, height, tiles, platform });
            text = result?.message ?? string.Empty;
            return result;
        }
    }
}
