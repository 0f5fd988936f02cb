/*
 * Creates a borderless, topmost native window filled with red, whose bounds are set through
 * SetPosition. All instances share one registered window class and one static window procedure.
 * The first constructor registers the class and caches its atom in a static field, and later
 * constructors fall back to that atom when registration returns zero. Destroy closes the window at
 * most once per instance.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using JalrotorWindowLib;

namespace PsrWpfClient.Utils.DesktopDrawer {
    public class FilledDesktopRectangle {
        /// <summary>
        /// Atom of the shared window class; zero until a registration succeeds, then reused by
        /// every later instance.
        /// </summary>
        private static ushort _regResult;

        /// <summary>
        /// Native handle of this instance's window; UnfilledDesktopRectangle.ContainsHandle
        /// compares against it.
        /// </summary>
        public IntPtr Hwnd;
        private bool _isDestroyed;

        private const uint WM_NCHITTEST = 0x84;
        private const uint WM_DESTROY = 0x0002;
        private const uint WM_PAINT = 0x0F;
        private const uint WM_ERASEBKGND = 0x0014;
        private const uint WM_LBUTTONDBLCLK = 0x203;

        /// <summary>
        /// Window procedure shared by every rectangle window. WM_NCHITTEST returns -1
        /// (HTTRANSPARENT) and skips default handling, while all other messages reach
        /// DefWindowProc.
        /// </summary>
        private static IntPtr OnWindowMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam) {
            switch (msg) {
                case WM_DESTROY:
                    User32.DestroyWindow(hWnd);
                    break;
                case WM_NCHITTEST:
                    return new IntPtr(-1); //this make window untouchable
                case WM_PAINT:
                case WM_ERASEBKGND:
                case WM_LBUTTONDBLCLK:
                    break;
            }

            return User32.DefWindowProc(hWnd, msg, wParam, lParam);
        }

        /// <summary>
        /// Packs a color into the Win32 COLORREF layout 0x00BBGGRR; red (255, 0, 0) becomes
        /// 0x000000FF.
        /// </summary>
        private static uint ToUint(Color c) {
            return (uint) (((c.B << 16) | (c.G << 8) | c.R) & 0xffffffL);
        }

        public FilledDesktopRectangle() {
            //To protect from GC's delegate-to-native-pointer conversion
            if (OnSendMessageProc == null) OnSendMessageProc = OnWindowMessage;

            //Creating brush - red color
            var brush = Gdi32.CreateSolidBrush(ToUint(Color.Red));

            //Creating class
            var wndclassex = new User32.WNDCLASSEX();
            wndclassex.cbSize = Marshal.SizeOf(typeof(User32.WNDCLASSEX));
            wndclassex.style = 0;
            wndclassex.hbrBackground = brush;
            wndclassex.cbClsExtra = 0;
            wndclassex.cbWndExtra = 0;
            wndclassex.hInstance = Marshal.GetHINSTANCE(GetType().Module);
            wndclassex.hIcon = IntPtr.Zero;
            wndclassex.hCursor = IntPtr.Zero;
            wndclassex.lpszMenuName = null;
            wndclassex.lpszClassName = "myClass";
            // The delegate is kept in a static field so it lives as long as the class; otherwise the GC
            // could collect it while native code still calls the pointer.
            wndclassex.lpfnWndProc = Marshal.GetFunctionPointerForDelegate(OnSendMessageProc);
            wndclassex.hIconSm = IntPtr.Zero;

            
            //Registering Class
            var regResult = User32.RegisterClassEx(ref wndclassex);
            // A zero result means this call registered nothing, for example because the class name
            // already exists, so the atom cached by an earlier successful registration is used
            // instead.
            if (regResult == 0) {
                //Class Already created
                regResult = _regResult;
            } else {
                _regResult = regResult;
            }

            // Still zero here means no registration has ever succeeded, so there is no class to
            // create the window from.
            if (regResult == 0)
                throw new Exception("Problems with registering Class");

            //Style for top-level window: popup, visible, clipped siblings; extended style: topmost tool window
            var style = unchecked((JalrotorWindowLib.WindowLongStyles) (int) 0x94020000);
            var exStyle = (JalrotorWindowLib.WindowLongStyles) 0x88;

            //Creating window
            Hwnd = User32.CreateWindowEx((int) exStyle, regResult, "",
                (uint) (int) style,
                0, 0, 0, 0,
                IntPtr.Zero,
                IntPtr.Zero,
                wndclassex.hInstance,
                IntPtr.Zero);

            if (Hwnd == IntPtr.Zero)
                throw new Exception("Hwnd is Zero");

            //Showing and upading our window
            User32.ShowWindow(Hwnd, 1); // SW_SHOWNORMAL
            User32.UpdateWindow(Hwnd);
        }
        private delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Shared by all instances and assigned only by the first constructor.
        /// </summary>
        private static WndProc OnSendMessageProc;

        /// <summary>
        /// A repeat call returns false. The flag is set before DestroyWindow, so a failed destroy
        /// is not attempted again.
        /// </summary>
        public bool Destroy() {
            if (_isDestroyed)
                return false;

            _isDestroyed = true;
            return User32.DestroyWindow(Hwnd);
        }

        /// <summary>
        /// Moves and resizes the window in screen coordinates and repaints it. Until the first call
        /// the window has zero size, because it is created at 0,0 with width and height 0.
        /// </summary>
        public void SetPosition(Rectangle position) {
            User32.MoveWindow(Hwnd, position.X, position.Y, position.Width, position.Height, true);
        }
    }
}
