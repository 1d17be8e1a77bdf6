// Stand-in for the ToolBox server (see Program.cs): tools, their developers and users, notices, works and tool tasks.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<ToolRecord> tools { get; set; } = new List<ToolRecord>();

        /// <summary>The tools each user used, in the order used.</summary>
        public List<ToolUse> toolHistories { get; set; } = new List<ToolUse>();

        /// <summary>The notices shown above the tool list.</summary>
        public List<NoticeRecord> notices { get; set; } = new List<NoticeRecord>();

        public List<WorkRecord> works { get; set; } = new List<WorkRecord>();

        public List<ToolTask> toolTasks { get; set; } = new List<ToolTask>();
    }

    public sealed class ToolRecord
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        /// <summary>The user who made the tool; users who made one are developers.</summary>
        public Guid DeveloperId { get; set; }

        public bool Recommended { get; set; }

        /// <summary>The page's details: the author's name, category, 1 original / 2 private / 3 public, rating "0.00"-"5.00", likes, comments.</summary>
        public string Author { get; set; }

        public string Category { get; set; }

        public int Is_original { get; set; }

        public string Star { get; set; }

        public int Zan { get; set; }

        public int Comment_num { get; set; }

        public DateTime Update_time { get; set; }

        public string Summary { get; set; }
    }

    public sealed class ToolUse
    {
        public Guid ID { get; set; }

        public Guid userId { get; set; }

        public Guid toolId { get; set; }
    }

    public sealed class NoticeRecord
    {
        public string Ad_Name { get; set; }

        /// <summary>"{base}" stands for the server's own address.</summary>
        public string url { get; set; }
    }

    public sealed class WorkRecord
    {
        public Guid ID { get; set; }

        public string Title { get; set; }

        public string type { get; set; }

        /// <summary>The users who like it.</summary>
        public List<string> likes { get; set; } = new List<string>();
    }

    public sealed class ToolTask
    {
        public int type { get; set; }

        public string title { get; set; }
    }
}
