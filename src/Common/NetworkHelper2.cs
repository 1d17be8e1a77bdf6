using System.Net.NetworkInformation;

namespace BrineNix.ToolBox.Common
{
    public static class NetworkHelper2
    {
        /// <summary>Whether any network connection is up.</summary>
        public static bool huq()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
