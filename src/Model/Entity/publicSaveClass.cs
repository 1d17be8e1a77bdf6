using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

namespace BrineNix.ToolBox.Model.Entity
{
    /// <summary>State shared by the windows: the job lists, transfer ids and settings, and which dialogs are open.</summary>
    public static class publicSaveClass
    {
        /// <summary>The render platform the client works on (the one whose transfer ids it fetches).</summary>
        public static int platform = 9;

        /// <summary>Empty until the transfer ids arrive; the job lists wait for it.</summary>
        public static string config_bid = string.Empty;

        public static string output_bid;

        public static string input_bid;

        public static string output_bid4;

        public static string RenderNetworkAddress;

        /// <summary>The transfer tool's connection argument.</summary>
        public static string is_TCP;

        public static bool EnginetypeIsTyphoon;

        public static bool isLocal;

        public static string DUrl;

        public static string LUrl;

        public static string YUrl;

        /// <summary>Jobs being uploaded or rendered by this client.</summary>
        public static List<GarnonexTask> GarnonexTaskList = new List<GarnonexTask>();

        /// <summary>Ids of jobs waiting for their upload.</summary>
        public static List<string> NeedUploadList = new List<string>();

        public static List<GarnonexTask> NeedDownLoadId = new List<GarnonexTask>();

        public static List<GarnonexTask> PaystatusTaskids = new List<GarnonexTask>();

        public static List<GarnonexTask> SettlementPaystatusTaskids = new List<GarnonexTask>();

        public static List<GarnonexTask> SearchSettlementPaystatusTaskids;

        public static List<int> taskIds = new List<int>();

        public static List<int> completeTaskIds = new List<int>();

        public static List<int> completeTaskIds4 = new List<int>();

        public static List<int> completeTaskIds9 = new List<int>();

        public static List<int> completeSettlementTaskIds = new List<int>();

        public static List<int> Ids;

        public static List<int> Ids4;

        public static List<int> Ids9;

        public static bool RefreshBalance;

        public static bool RightContentIsOpen;

        public static bool ShareWindowIsOpen;

        public static bool InputPhoneNumberIsOpen;

        public static bool TwoInputPhoneNumberIsOpen;
    }
}
