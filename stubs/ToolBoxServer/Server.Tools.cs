// Stand-in for the ToolBox server (see Program.cs): tool lists and search, client tokens (new session tokens), works and their likes, tool tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/tool/all")]
        private object GetAllTools(JObject args)
        {
            UserRecord user = UserByToken((string)args["token"]);
            if (user == null)
            {
                return new { status = false };
            }
            return new
            {
                status = true,
                Is_developer = State.tools.Any(t => t.DeveloperId == user.ID),
                Tools = State.tools.Select(t => ToolItem(t, Guid.Empty)),
                Developers = State.tools.Where(t => t.DeveloperId == user.ID).Select(t => ToolItem(t, Guid.Empty)),
                Recommends = State.tools.Where(t => t.Recommended).Select(t => ToolItem(t, Guid.Empty)),
                Histories = State.toolHistories.Where(h => h.userId == user.ID).Reverse().Select(h => ToolItem(State.tools.First(t => t.ID == h.toolId), h.ID)),
                Notices = State.notices.Select(n => new { n.Ad_Name, url = n.url.Replace("{base}", BaseAddress) })
            };
        }

        [Route("/api/tool/search")]
        private object SearchTools(JObject args)
        {
            if (UserByToken((string)args["token"]) == null)
            {
                return new { status = false, info = "Please sign in again." };
            }
            string text = (string)args["text"] ?? string.Empty;
            return new { status = true, info = string.Empty, Tools = State.tools.Where(t => t.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Select(t => ToolItem(t, Guid.Empty)) };
        }

        /// <summary>A tool's page: the uploader is its developer, the uses count the users' tool histories.</summary>
        [Route("/api/tool/detail")]
        private object GetToolDetail(JObject args)
        {
            ToolRecord tool = State.tools.FirstOrDefault(t => t.ID.ToString() == (string)args["id"]);
            if (UserByToken((string)args["token"]) == null || tool == null)
            {
                return new { };
            }
            return new
            {
                tool.ID, tool.Name, Ico = BaseAddress + "/images/tools/" + tool.ID + ".png", tool.Author, Username = State.users.First(u => u.ID == tool.DeveloperId).UserName,
                tool.Category, tool.Is_original, tool.Star, Total_using = State.toolHistories.Count(h => h.toolId == tool.ID), tool.Zan, tool.Comment_num, tool.Update_time,
                tool.Summary
            };
        }

        [Route("/api/tool/clienttoken")]
        private object GetClientToken(JObject args)
        {
            UserRecord user = UserByToken((string)args["token"]);
            if (user == null)
            {
                return new { status = false, info = "Please sign in again." };
            }
            // the client token is the user's new session token, as /user/ssotoken gives one
            user.Token = Guid.NewGuid().ToString("N");
            return new { status = true, info = user.Token };
        }

        [Route("/api/works/list")]
        private object GetWorks(JObject args)
        {
            string type = (string)args["type"] ?? string.Empty, keyword = (string)args["keyword"] ?? string.Empty, userId = (string)args["userId"];
            return new
            {
                State = true,
                Data = State.works.Where(w => (type.Length == 0 || w.type == type) && w.Title.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0).Select(w => new
                {
                    florilegiumId = w.ID.ToString(), w.Title, MemberUrl = BaseAddress + "/works/" + w.ID,
                    DefaultCoverFileUrl = BaseAddress + "/images/works/" + w.ID + ".jpg", IsLike = w.likes.Contains(userId), LikeCount = w.likes.Count
                })
            };
        }

        [Route("/api/works/like")]
        private object LikeWork(JObject args)
        {
            WorkRecord work = State.works.FirstOrDefault(w => w.ID == (Guid)args["id"]);
            string userId = (string)args["userId"];
            if (work == null)
            {
                return new { status = false, info = "No such work." };
            }
            work.likes.Remove(userId);
            if ((bool)args["isLike"])
            {
                work.likes.Add(userId);
            }
            return new { status = true, info = work.likes.Count + " likes." };
        }

        [Route("/api/tool/tasks")]
        private object GetToolTasks(JObject args)
        {
            List<ToolTask> found = State.toolTasks.Where(t => t.type == (int)args["type"]).ToList();
            int pageSize = (int)args["pageSize"];
            return new { TotalCount = found.Count, Data = found.Skip(((int)args["pageIndex"] - 1) * pageSize).Take(pageSize) };
        }

        private object ToolItem(ToolRecord tool, Guid usingId)
        {
            return new { TID = tool.ID.ToString(), tool.Name, Ico = BaseAddress + "/images/tools/" + tool.ID + ".png", UsingId = usingId };
        }
    }
}
