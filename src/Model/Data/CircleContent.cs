using System;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A topic of the community feed.</summary>
    public sealed class CircleContent
    {
        public long topicId { get; set; }

        /// <summary>The author, whom the reader may follow.</summary>
        public Guid createBy { get; set; }

        public string userName { get; set; }

        /// <summary>The author's picture.</summary>
        public string headerUrl { get; set; }

        public string description { get; set; }

        /// <summary>The start of the description, shown while the topic is folded.</summary>
        public string shortdescription { get; set; }

        public int likeCount { get; set; }

        public int commentCount { get; set; }
    }
}
