namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A comment of a community topic, with its replies.</summary>
    public sealed class TopicComment<T>
    {
        public long CommentId { get; set; }

        public long TopicId { get; set; }

        public string UserName { get; set; }

        /// <summary>The commenter's picture.</summary>
        public string HeaderUrl { get; set; }

        public string Content { get; set; }

        public int LikeCount { get; set; }

        public T Replies { get; set; }
    }
}
