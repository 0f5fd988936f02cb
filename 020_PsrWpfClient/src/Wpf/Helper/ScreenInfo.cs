/*
 * Copies a WinForms Screen's bit depth, bounds, device name, primary flag and working area into
 * plain settable properties. The parameterless constructor leaves them at their defaults.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PsrWpfClient.Wpf.Helper
{
    public class ScreenInfo
    {
        public ScreenInfo() { }

        public ScreenInfo(Screen screen)
        {
            BitsPerPixel = screen.BitsPerPixel;
            Bounds = screen.Bounds;
            DeviceName = screen.DeviceName;
            Primary = screen.Primary;
            WorkingArea = screen.WorkingArea;
        }

        public int BitsPerPixel { get; set; }
        public Rectangle Bounds { get; set; }
        public string DeviceName { get; set; }
        public bool Primary { get; set; }
        public Rectangle WorkingArea { get; set; }
    }
}
