using System;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A reply to a comment of a community topic.</summary>
    public sealed class CommentReply
    {
        public long ReplyId { get; set; }

        public long CommentId { get; set; }

        public string UserName { get; set; }

        public string Content { get; set; }

        public int LikeCount { get; set; }
    }
}
