using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>An advert shown above the tool list: its picture, name and the page it opens.</summary>
    public sealed class AdverImageData
    {
        public string url { get; set; }

        public string ad_name { get; set; }

        /// <summary>The picture's address as the server sends it.</summary>
        [JsonProperty("picture")]
        public string pictureUrl { get; set; }

        /// <summary>The picture, made on the thread that reads it (the window's).</summary>
        [JsonIgnore]
        public ImageSource picture => new BitmapImage(new Uri(pictureUrl, UriKind.Absolute));
    }
}
