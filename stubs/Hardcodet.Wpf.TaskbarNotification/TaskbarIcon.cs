// Stand-in for the Hardcodet.NotifyIcon.Wpf library (assembly Hardcodet.Wpf.TaskbarNotification), which no
// package registry serves: its TaskbarIcon is H.NotifyIcon.Wpf's TaskbarIcon (a fork with the same API) under
// the old namespace, so CustomBalloon and ResetBalloonCloseTimer() are H.NotifyIcon's own.
namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
    }
}
