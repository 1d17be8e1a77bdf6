using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>A job's images: per frame, its output image, or the tiles of the frame being rendered.</summary>
    public sealed class TaskProcessImgData
    {
        public List<List<grabInfoDetail>> grabInfo { get; set; }
    }
}
