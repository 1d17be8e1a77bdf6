// Stand-in for the ToolBox server (see Program.cs): the picture a job preview shows for a tile it cannot load.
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
    }
}
