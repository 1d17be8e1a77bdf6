// Stand-in for the ToolBox server (see Program.cs): the picture a job preview shows for a tile it cannot load, and the
// pictures of the materials, tools, works and adverts that the lists hand out (blank placeholders).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ToolBoxServer
{
    public sealed partial class Server
    {
        [Route("/images/tile-waiting.png")]
        private object GetWaitingTile(JObject args)
        {
            return TileImage;
        }

        [Route("/images/materials/")]
        private object GetMaterialCover(JObject args)
        {
            return State.materials.Any(m => m.ID + ".jpg" == (string)args["file"]) ? TileImage : throw new KeyNotFoundException("No such material.");
        }

        [Route("/images/tools/")]
        private object GetToolIcon(JObject args)
        {
            return State.tools.Any(t => t.ID + ".png" == (string)args["file"]) ? TileImage : throw new KeyNotFoundException("No such tool.");
        }

        [Route("/images/works/")]
        private object GetWorkCover(JObject args)
        {
            return State.works.Any(w => w.ID + ".jpg" == (string)args["file"]) ? TileImage : throw new KeyNotFoundException("No such work.");
        }

        [Route("/images/advert.png")]
        private object GetAdvertPicture(JObject args)
        {
            return TileImage;
        }
    }
}
