using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Repository
{
    public static partial class UserRepository
    {
        /// <summary>A page of the community feed, newest topic first.</summary>
        public static Task<RenderingResult<List<CircleContent>>> getrenderdata(int pageIndex, int pageSize, Guid userId)
        {
            return Task.Run(() => ApiClient.PostOrDefault<RenderingResult<List<CircleContent>>>("/community/topics", new { pageIndex, pageSize, userId }));
        }

        /// <summary>A page of a topic's comments, newest first, each with its replies.</summary>
        public static RenderingResult<List<TopicComment<List<CommentReply>>>> gettopiccomment(long topicId, int pageIndex, int pageSize, Guid userId)
        {
            return ApiClient.PostOrDefault<RenderingResult<List<TopicComment<List<CommentReply>>>>>("/community/comments", new { topicId, pageIndex, pageSize, userId });
        }

        /// <summary>Likes the topic (commentId 0) or the comment, or takes the like back; "点赞成功" when liked.</summary>
        public static CommunityResult LikeTopiccomment(Guid userId, string userName, long commentId, string topicId)
        {
            return ApiClient.PostOrDefault<CommunityResult>("/community/like", new { userId, userName, commentId, topicId });
        }

        /// <summary>Likes the reply, or takes the like back; "点赞成功" when liked.</summary>
        public static CommunityResult likerecomment(Guid userId, string userName, long replyId)
        {
            return ApiClient.PostOrDefault<CommunityResult>("/community/likereply", new { userId, userName, replyId });
        }

        public static CommunityResult savecomment(Guid userId, string userName, long topicId, string text)
        {
            return ApiClient.PostOrDefault<CommunityResult>("/community/comment", new { userId, userName, topicId, text });
        }

        /// <summary>Stores a reply to the comment, answering the reply parentReplyId (0: the comment itself).</summary>
        public static CommunityResult saverecomment(Guid userId, string userName, long commentId, string text, long parentReplyId)
        {
            return ApiClient.PostOrDefault<CommunityResult>("/community/reply", new { userId, userName, commentId, text, parentReplyId });
        }

        /// <summary>A page of the comment's replies, newest first.</summary>
        public static RenderingResult<List<CommentReply>> getrecomment(long commentId, int pageIndex, int pageSize)
        {
            return ApiClient.PostOrDefault<RenderingResult<List<CommentReply>>>("/community/replies", new { commentId, pageIndex, pageSize });
        }

        /// <summary>Follows the topic's author, or stops following; the message tells which (StringDecoder -2010408331 / -2010408367).</summary>
        public static CommunityResult togglefollow(Guid userId, Guid createBy)
        {
            return ApiClient.PostOrDefault<CommunityResult>("/community/follow", new { userId, createBy });
        }
    }
}
