// Stand-in for Hardcodet.NotifyIcon.Wpf (BalloonIcon): the symbol of a balloon tip.
namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }
}
