using System;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A tool as its detail page shows it.</summary>
    public sealed class ToolDetails
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        /// <summary>The icon's address, as Tool.Ico.</summary>
        public string Ico { get; set; }

        public string Author { get; set; }

        /// <summary>The tool author's user name, shown for tools that are not original (Is_original 2 or 3).</summary>
        public string Username { get; set; }

        public string Category { get; set; }

        /// <summary>1 original, 2 private, 3 public.</summary>
        public int Is_original { get; set; }

        /// <summary>The rating, its first character a digit 0-5.</summary>
        public string Star { get; set; }

        public int Total_using { get; set; }

        public int Zan { get; set; }

        public int Comment_num { get; set; }

        public DateTime Update_time { get; set; }

        public string Summary { get; set; }
    }
}
