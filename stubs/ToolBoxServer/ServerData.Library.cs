// Stand-in for the ToolBox server (see Program.cs): the resource library, the users' favourites and feedback.
using System;
using System.Collections.Generic;

namespace ToolBoxServer
{
    public sealed partial class ServerData
    {
        public List<CategoryRecord> categories { get; set; } = new List<CategoryRecord>();

        public List<MaterialRecord> materials { get; set; } = new List<MaterialRecord>();

        /// <summary>Each user's favourite materials (Key: the user, Value: the material), in the order collected.</summary>
        public List<KeyValuePair<Guid, Guid>> favourites { get; set; } = new List<KeyValuePair<Guid, Guid>>();

        public List<MaterialFeedback> materialFeedback { get; set; } = new List<MaterialFeedback>();
    }

    /// <summary>A category of materials, or a sub-category (no sub-categories of its own).</summary>
    public sealed class CategoryRecord
    {
        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public List<CategoryRecord> SubCategories { get; set; } = new List<CategoryRecord>();
    }

    /// <summary>A material: its download is a zip holding a file by its name with its content.</summary>
    public sealed class MaterialRecord
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public Guid CategoryId { get; set; }

        public Guid SubCategoryId { get; set; }

        public bool Recommended { get; set; }

        public string Content { get; set; }
    }

    public sealed class MaterialFeedback
    {
        public Guid userId { get; set; }

        public Guid materialId { get; set; }

        public string text { get; set; }
    }
}
