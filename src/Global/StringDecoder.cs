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
            case -2010413465: return "http://127.0.0.1:5080/help/toolbox";
            case -2010409456: return "{0}";
            case -2010409245: return "Your ID is copied.";
            case -2010409314: return "http://127.0.0.1:5080/account/personal?user={0}&key={1}";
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
            // phone binding, coupons, file choice, job detail and preview, share, settings window
            case -2010402816: return "绑定手机失败";
            case -2010385427: return "已选择不可叠加使用的优惠券，不能再选择其他优惠券。";
            case -2010385510: return "该优惠券不能与其他优惠券叠加使用。";
            case -2010385475: return "只能选择一张不可叠加使用的优惠券。";
            case -2010386334: return "所选优惠券已抵扣全部费用，无需再选择。";
            case -2010390642: return "http://127.0.0.1:5080/account/wallet?ssoToken={0}";
            case -2010391479: return "0.00";
            case -2010401152: return "0";
            case -2010413482: return "SelectAllCheckBox";
            case -2010384565: return "https://service.weibo.com/share/share.php?url={0}&source={1}&title={2}&pic={3}";
            case -2010386028: return "https://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url={0}&site={1}&pics={2}&title={3}";
            case -2010384649: return "https://connect.qq.com/widget/shareqq/index.html?url={0}&site={1}&pics={2}&title={3}";
            case -2010384879: return "https://www.douban.com/share/service?href={0}&source={1}&image={2}&name={3}";
            case -2010384769: return "ToolBox";
            case -2010391083: return "ShareWindow";
            case -2010402316: return "提交时间：";
            case -2010402429: return "完成时间：";
            case -2010402414: return "LoadingRealTimeImage1";
            case -2010402387: return "LoadingRealTimeImage";
            case -2010402374: return "Microsoft YaHei";
            case -2010401273: return "http://127.0.0.1:5080/images/tile-waiting.png";
            case -2010401240: return "等待渲染";
            case -2010409058: return "HotKey";
            case -2010409025: return "AutoClear";
            case -2010414162: return "CloseToTray";
            case -2010409911: return "AutoStart";
            case -2010414146: return "+";
            case -2010415037: return " + ";
            case -2010414962: return "ImeProcessed";
            case -2010414949: return "LeftCtrl";
            case -2010414932: return "RightCtrl";
            case -2010414916: return "Ctrl+";
            case -2010414784: return "LeftAlt";
            case -2010414766: return "RightAlt";
            case -2010414749: return "Alt+";
            case -2010414744: return "LeftShift";
            case -2010414728: return "RightShift";
            case -2010414825: return "Shift+";
            case -2010414822: return "LWin";
            case -2010414805: return "RWin";
            case -2010414789: return "Win+";
            case -2010414999: return "http://127.0.0.1:5080/";
            case -2010408134: return "\\ToolBox.exe";
            case -2010415089: return "Settings_SignOutQuestion";
            case -2010414641: return "Settings_SaveFailed";
            case -2010414631: return "Settings_Saved";
            case -2010415078: return @"Software\ToolBox";
            case -2010414909: return "Remember";
            // feedback, report, resource and tool detail
            case -2010386278: return "Report_EmptyDescription";
            case -2010386250: return "Report_TooLong";
            case -2010386109: return "3";
            case -2010386101: return "4";
            case -2010386093: return "Report_Submitted";
            case -2010386065: return "The file is already reported.";
            case -2010386056: return "Report_AlreadyReported";
            case -2010393727: return "ToolPageUrl";
            case -2010407594: return "detail/";
            case -2010393697: return ".html";
            case -2010385113: return "";
            case -2010385112: return "all";
            case -2010408035: return "/";
            case -2010385092: return "pack://application:,,,/ToolBox;component/Images/tool/star.png";
            case -2010384911: return "pack://application:,,,/ToolBox;component/Images/tool/star-empty.png";
            case -2010384981: return "(";
            case -2010395220: return ")";
            case -2010407535: return "yyyy-MM-dd";
            case -2010408475: return "\\";
            case -2010385178: return "DownloadThreads";
            case -2010404742: return "暂停下载";
            case -2010383769: return "正在暂停…";
            case -2010385162: return "工具已更新。";
            case -2010385273: return "工具下载完成。";
            // community page
            case -2010409573: return "评论不能为空！";
            case -2010408350: return "+ 关注";
            case -2010408428: return "已关注";
            case -2010408446: return "#FF999999";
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
            // main window: shell and event stream (mw2a)
            case -2010412742: return "\\ToolIcons\\";
            case -2010404727: return "keepAlive";
            case -2010404474: return "Transfer ids: ";
            case -2010405206: return " | ";
            case -2010403326: return "No transfer ids were received.";
            case -2010404453: return "The transfer service cannot be reached; uploads wait until it can.";
            case -2010394768: return "Event stream opened.";
            case -2010394851: return "failed";
            case -2010394848: return "exe";
            case -2010394830: return "txt";
            case -2010394684: return "zip";
            case -2010394680: return "Event stream closed.";
            case -2010394625: return "The update could not be completed. ToolBox will restart now.";
            case -2010394718: return "ToolBox has been updated and will restart now.";
            case -2010404700: return "status";
            case -2010404695: return "task";
            case -2010404675: return "submit";
            // main window: MainWindow2.cs, MainWindow.2.xaml.cs, MainWindow2.2.cs (mw2b)
            case -2010390949: return " stop failed: ";
            case -2010390974: return " stopped: ";
            case -2010392145: return " stop requested";
            case -2010391631: return "http://127.0.0.1:5080/recharge";
            case -2010391645: return ".out";
            case -2010391657: return "Main_NoOutputFolder";
            case -2010391679: return "message";
            case -2010392106: return "Stop job {0}?";
            case -2010392194: return "http://127.0.0.1:5080/docs";
            case -2010392240: return "http://127.0.0.1:5080/tag/";
            case -2010392287: return "Job {0} has rendered frames that are charged. Stop it anyway?";
            case -2010392841: return "http://127.0.0.1:5080/tool/";
            case -2010393601: return "Main_ExitQuestion";
            case -2010393693: return "http://127.0.0.1:5080/help";
            case -2010393808: return "Jobs are still uploading and stop when ToolBox exits. Exit anyway?";
            case -2010394259: return "http://127.0.0.1:5080/news";
            case -2010394303: return "http://127.0.0.1:5080/account";
            case -2010394396: return "http://127.0.0.1:5080/forum";
            case -2010394479: return "http://127.0.0.1:5080/downloads";
            case -2010394510: return "TaskRefreshSeconds";
            case -2010394546: return "http://127.0.0.1:5080/support";
            case -2010395024: return "Main_RestartQuestion";
            case -2010395050: return "Main_PaidNoRestart";
            case -2010396183: return "TokenRefreshSeconds";
            case -2010396186: return "IsTCP";
            case -2010396286: return "置顶";
            case -2010396265: return "取消置顶";
            case -2010396264: return "Pin on top";
            case -2010396242: return "Unpin";
            case -2010404624: return "ToolBoxPath.txt";
            case -2010405920: return "/";
            case -2010413817: return "http://127.0.0.1:5080/notice";
            // main window: resource library, job lists and menus (mw2c)
            case -2010406200: return "pageIndex";
            case -2010404778: return "page";
            case -2010403556: return "Are you sure?";
            case -2010403487: return "The material's folder cannot be deleted: a program is using it.";
            case -2010394037: return "imgHover";
            case -2010394011: return "imgNormal";
            case -2010394052: return "0:0:0.5";
            case -2010393920: return "noticeTitleText";
            case -2010393903: return "(Canvas.Top)";
            case -2010393879: return "NoticeInterval";
            case -2010405728: return "RayCloud";
            case -2010390561: return "The job [{0}] cannot be deleted: stop it first.";
            case -2010391342: return "No coupon could be received.";
            case -2010391315: return "Discount coupon: pay {0}/10 of the price";
            case -2010391304: return "Credit coupon: {0} off the bill";
            case -2010391405: return "Coupon: one job free";
            // main window: jobs handed over by the 3ds Max plug-in (mw2d); the job file is <drive>ToolBoxDownload\<id>\task.json
            case -2010403743: return "ToolBoxDownload\\";
            case -2010403713: return "\\task.json";
            case -2010403826: return "Task";
            case -2010403818: return "0";
            case -2010403814: return "0";
            default: throw new ArgumentOutOfRangeException(nameof(id), id, "No text for this id.");
        }
    }
}
