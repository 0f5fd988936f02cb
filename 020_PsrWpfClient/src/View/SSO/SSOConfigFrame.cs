/*
 * Holds a selected object with its z-order and, when that object is a User32Window, a copy of the
 * window rectangle divided by the DPI factors given at construction.
 */
using System;
using JalrotorWindowLib;
using PsrSsoServiceLib;

namespace PsrWpfClient.View.SSO
{
    public class WindowSelectedEventArgs : EventArgs
    {
        public PsrSsoLib.SsoConfig Config { get; set; }
    }

    public class SsoConfigFrame
    {
        public int? ZOrderRoot;
        public int ZOrder;

        private readonly double _dpiFactorX;
        private readonly double _dpiFactorY;

        public SsoConfigFrame(double dpiFactorX, double dpiFactorY)
        {
            _dpiFactorX = dpiFactorX;
            _dpiFactorY = dpiFactorY;
        }

        public User32Rect Rect { get; set; }

        private object _object;

        public object Object
        {
            get => _object;
            set
            {
                _object = value;
                // The casts truncate, so a Left of 301 with a factor of 1.5 gives 200. A
                // non-window value leaves Rect as it was.
                if (_object is User32Window w)
                    Rect = new User32Rect((int)(w.WindowRect.Left / _dpiFactorX), (int)(w.WindowRect.Top / _dpiFactorY), (int)(w.WindowRect.Right / _dpiFactorX), (int)(w.WindowRect.Bottom / _dpiFactorY));
            }
        }

        /// <summary>
        /// Checks the current Object, so it can be false while Rect still holds an earlier window's
        /// bounds.
        /// </summary>
        public bool IsWindow => Object is User32Window;
    }
}
