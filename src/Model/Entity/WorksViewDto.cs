namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>A work shown in the works list.</summary>
    public sealed class WorksViewDto
    {
        /// <summary>The work's id (a Guid).</summary>
        public string florilegiumId { get; set; }

        public string Title { get; set; }

        /// <summary>The work's page, shared by the share window.</summary>
        public string MemberUrl { get; set; }

        public string DefaultCoverFileUrl { get; set; }

        /// <summary>Whether the user likes it.</summary>
        public bool IsLike { get; set; }

        /// <summary>How many users like it (the like button's count).</summary>
        public int LikeCount { get; set; }
    }
}
