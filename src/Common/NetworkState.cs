using System.Net.NetworkInformation;

namespace BrineNix.ToolBox.Common
{
    public static class NetworkState
    {
        /// <summary>Whether any network connection is up.</summary>
        public static bool IsAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
