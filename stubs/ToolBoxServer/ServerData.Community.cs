// Stand-in for the ToolBox server (see Program.cs): the community feed, its comments, replies, likes and follows.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<TopicRecord> topics { get; set; } = new List<TopicRecord>();

        public List<CommentRecord> comments { get; set; } = new List<CommentRecord>();

        public List<ReplyRecord> replies { get; set; } = new List<ReplyRecord>();

        /// <summary>One entry per like: "topic/{id}/{user id}", "comment/{id}/{user id}" or "reply/{id}/{user id}".</summary>
        public List<string> likes { get; set; } = new List<string>();

        /// <summary>One entry per follow: "{follower id}/{followed id}".</summary>
        public List<string> follows { get; set; } = new List<string>();
    }

    public sealed class TopicRecord
    {
        public long topicId { get; set; }

        public Guid createBy { get; set; }

        public string description { get; set; }
    }

    public sealed class CommentRecord
    {
        public long CommentId { get; set; }

        public long TopicId { get; set; }

        public string UserName { get; set; }

        public string Content { get; set; }
    }

    public sealed class ReplyRecord
    {
        public long ReplyId { get; set; }

        public long CommentId { get; set; }

        public long ParentReplyId { get; set; }

        public string UserName { get; set; }

        public string Content { get; set; }
    }
}
