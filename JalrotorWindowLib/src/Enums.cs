using System;

namespace JalrotorWindowLib
{
    public enum SystemMetric
    {
        SM_CXSCREEN = 0,
        SM_CYSCREEN = 1,
        SM_REMOTESESSION = 0x1000
    }

    public enum WindowLongFlags
    {
        GWL_EXSTYLE = -20,
        GWL_STYLE = -16
    }

    [Flags]
    public enum WindowLongStyles : long
    {
        WS_SYSMENU = 0x00080000,
        WS_THICKFRAME = 0x00040000,
        WS_CAPTION = 0x00C00000,
        WS_MINIMIZE = 0x20000000,
        WS_VISIBLE = 0x10000000,
        WS_POPUP = 0x80000000
    }

    [Flags]
    public enum SetWindowPosFlags : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
        SWP_NOZORDER = 0x0004,
        SWP_NOACTIVATE = 0x0010,
        SWP_SHOWWINDOW = 0x0040
    }

    public enum ShowWindowFlags
    {
        SW_HIDE = 0,
        SW_SHOWNORMAL = 1,
        SW_SHOWMINIMIZED = 2,
        SW_SHOWMAXIMIZED = 3,
        SW_RESTORE = 9
    }
}
