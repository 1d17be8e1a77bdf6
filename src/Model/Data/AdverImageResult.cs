using System.Collections.Generic;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>The server's answer to the advert request.</summary>
    public sealed class AdverImageResult
    {
        public bool status { get; set; }

        public List<AdverImageData> Data { get; set; }
    }
}
