// Stand-in for the ToolBox server (see Program.cs): the community feed, comments, replies, likes and follows.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/api/community/topics")]
        private object GetTopics(JObject args)
        {
            return Page(State.topics.OrderByDescending(t => t.topicId).Select(t => new
            {
                t.topicId,
                t.createBy,
                userName = State.users.FirstOrDefault(u => u.ID == t.createBy)?.UserName,
                headerUrl = State.users.FirstOrDefault(u => u.ID == t.createBy)?.HeaderUrl.Replace("{base}", BaseAddress),
                t.description,
                // at most 230 characters: the client takes a longer text for the full description
                shortdescription = t.description.Length > 230 ? t.description.Substring(0, 229) + "…" : t.description,
                likeCount = LikeCount("topic/" + t.topicId),
                commentCount = State.comments.Count(c => c.TopicId == t.topicId)
            }), args);
        }

        [Route("/api/community/comments")]
        private object GetComments(JObject args)
        {
            long topicId = (long)args["topicId"];
            return Page(State.comments.Where(c => c.TopicId == topicId).OrderByDescending(c => c.CommentId).Select(c => new
            {
                c.CommentId, c.TopicId, c.UserName, HeaderUrl = State.users.FirstOrDefault(u => u.UserName == c.UserName)?.HeaderUrl.Replace("{base}", BaseAddress),
                c.Content, LikeCount = LikeCount("comment/" + c.CommentId), Replies = RepliesOf(c.CommentId)
            }), args);
        }

        [Route("/api/community/replies")]
        private object GetReplies(JObject args)
        {
            return Page(RepliesOf((long)args["commentId"]), args);
        }

        /// <summary>Likes the topic (commentId 0) or the comment, or takes the user's like back.</summary>
        [Route("/api/community/like")]
        private object LikeTopicOrComment(JObject args)
        {
            long commentId = (long)args["commentId"];
            long topicId = (long)args["topicId"];
            bool found = commentId == 0 ? State.topics.Any(t => t.topicId == topicId) : State.comments.Any(c => c.CommentId == commentId);
            return found ? ToggleLike((commentId == 0 ? "topic/" + topicId : "comment/" + commentId) + "/" + args["userId"]) : Refused("No such topic or comment.");
        }

        [Route("/api/community/likereply")]
        private object LikeReply(JObject args)
        {
            long replyId = (long)args["replyId"];
            return State.replies.Any(r => r.ReplyId == replyId) ? ToggleLike("reply/" + replyId + "/" + args["userId"]) : Refused("No such reply.");
        }

        [Route("/api/community/comment")]
        private object SaveComment(JObject args)
        {
            long topicId = (long)args["topicId"];
            if (!State.topics.Any(t => t.topicId == topicId))
            {
                return Refused("No such topic.");
            }
            State.comments.Add(new CommentRecord
            {
                CommentId = State.comments.Select(c => c.CommentId).DefaultIfEmpty().Max() + 1, TopicId = topicId, UserName = (string)args["userName"], Content = (string)args["text"]
            });
            return new { result = true, message = "评论成功" };
        }

        [Route("/api/community/reply")]
        private object SaveReply(JObject args)
        {
            long commentId = (long)args["commentId"];
            if (!State.comments.Any(c => c.CommentId == commentId))
            {
                return Refused("No such comment.");
            }
            State.replies.Add(new ReplyRecord
            {
                ReplyId = State.replies.Select(r => r.ReplyId).DefaultIfEmpty().Max() + 1, CommentId = commentId,
                ParentReplyId = (long)args["parentReplyId"], UserName = (string)args["userName"], Content = (string)args["text"]
            });
            return new { result = true, message = "回复成功" };
        }

        /// <summary>Follows the author or stops following; the client tells the two apart by these messages.</summary>
        [Route("/api/community/follow")]
        private object ToggleFollow(JObject args)
        {
            string follow = args["userId"] + "/" + args["createBy"];
            bool stopped = State.follows.Remove(follow);
            if (!stopped)
            {
                State.follows.Add(follow);
            }
            return new { result = true, message = stopped ? "取消关注成功" : "关注成功" };
        }

        /// <summary>The like's entry is added, or removed when the user had already liked; "点赞成功" is what the client counts as a like.</summary>
        private object ToggleLike(string like)
        {
            bool taken = State.likes.Remove(like);
            if (!taken)
            {
                State.likes.Add(like);
            }
            return new { result = true, message = taken ? "取消点赞成功" : "点赞成功" };
        }

        private int LikeCount(string target)
        {
            return State.likes.Count(l => l.StartsWith(target + "/"));
        }

        private List<object> RepliesOf(long commentId)
        {
            return State.replies.Where(r => r.CommentId == commentId).OrderByDescending(r => r.ReplyId).Select(r => (object)new
            {
                r.ReplyId, r.CommentId, r.ParentReplyId, r.UserName, r.Content, LikeCount = LikeCount("reply/" + r.ReplyId)
            }).ToList();
        }

        /// <summary>The page (pageIndex from 1) as a RenderingResult.</summary>
        private static object Page<T>(IEnumerable<T> items, JObject args)
        {
            int pageSize = (int)args["pageSize"];
            return new { result = true, code = 200, message = string.Empty, data = items.Skip(((int)args["pageIndex"] - 1) * pageSize).Take(pageSize).ToList() };
        }

        private static object Refused(string message)
        {
            return new { result = false, message };
        }
    }
}
