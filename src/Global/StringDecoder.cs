using System;

/// <summary>
/// The texts that the obfuscator took out of the code, by id; the same id is the same text everywhere.
/// </summary>
public static class StringDecoder
{
    public static string Decode(int id)
    {
        switch (id)
        {
            // start-up, settings file, update check
            case -2010407406: return "/ToolBoxConfig.ini";
            case -2010409023: return "Config";
            case -2010409041: return "";
            case -2010409079: return "true";
            case -2010409805: return "false";
            case -2010409888: return "zh-CN";
            case -2010409857: return "en-US";
            case -2010409757: return "LoadSettingsFailed";
            case -2010409729: return "Common_Error";
            case -2010409845: return "StartupFailed";
            case -2010409817: return "SwitchConfigQuestion";
            case -2010408295: return "IsBeta";
            case -2010408278: return "UpdateXmlUrl";
            case -2010408122: return "BetaUpdateXmlUrl";
            case -2010408783: return "Update address: ";
            case -2010408632: return "utf-8";
            case -2010408111: return "update";
            case -2010408096: return "version";
            case -2010408612: return "enable";
            case -2010408158: return "/ToolBox/ToolBox.exe";
            case -2010408585: return "A new version of ToolBox is available and will be downloaded now.";
            case -2010408962: return "SwitchConfig";
            case -2010414424: return "Lang";
            case -2010414882: return "SignOutClient";
            // data folder and file id lists
            case -2010407218: return "DataPath";
            case -2010407206: return "ToolBoxData";
            case -2010407188: return "/ToolBox.txt";
            case -2010407289: return "ToolBox data folder";
            case -2010406972: return "The data folder cannot be written.";
            case -2010407377: return "[";
            case -2010407369: return "\"";
            case -2010407361: return "\",";
            case -2010407226: return "]";
            // non-UI files: socket channel, paths, network, cursors
            case -2010407723: return "127.0.0.1";
            case -2010414364: return "Listening on {0}";
            case -2010407637: return "DataDirectory.txt";
            case -2010407622: return "CacheDirectory.txt";
            case -2010407479: return "ToolBoxLibrary";
            case -2010407461: return "ToolBoxCache";
            case -2010407707: return "http://127.0.0.1:5080/version.html";
            case -2010407793: return "version=[";
            case -2010407770: return " ping failed: ";
            // repositories: account, coupons, community, phone binding
            case -2010408367: return "取消关注成功";
            case -2010408331: return "关注成功";
            // repositories: render jobs
            // repositories: resource library, tools, files
            // dialogs, pages and controls
            case -2010395398: return "href";
            case -2010415012: return "explorer.exe";
            case -2010413624: return "ImagePath";
            case -2010413673: return "IImageSource";
            case -2010409853: return "0";
            case -2010412662: return "1";
            case -2010411483: return "2";
            case -2010383407: return "Images/type/0.png";
            case -2010383553: return "Images/type/1.png";
            case -2010383374: return "Images/type/2.png";
            case -2010383470: return "Images/type/other.png";
            case -2010393982: return "False";
            // community page
            // main window
            case -2010404635: return "LoadingStoryboard";
            case -2010403658: return "stpInstallImageBar";
            case -2010406060: return "imgDownload";
            case -2010406252: return "lbxMaterials";
            case -2010406165: return "stpMore";
            case -2010406265: return "stpNoMore";
            case -2010403500: return "stpLoading";
            case -2010406236: return "imgCategory";
            case -2010406180: return "txtMaterialCount";
            case -2010392348: return "/black/";
            case -2010392343: return "/white/";
            // main window: jobs handed over by the 3ds Max plug-in (mw2d); the job file is <drive>ToolBoxDownload\<id>\task.json
            case -2010403743: return "ToolBoxDownload\\";
            case -2010403713: return "\\task.json";
            case -2010403826: return "Task";
            case -2010403818: return "";
            case -2010403814: return "0";
            default: throw new ArgumentOutOfRangeException(nameof(id), id, "No text for this id.");
        }
    }
}
