using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms.Integration;
using JalrotorRecordingLib.SessionRecorders.CaptureRecords;
using JalrotorWindowLib;

namespace JalrotorRecordingLib.SessionRecorders
{
    /// <summary>
    /// Records a terminal session shown in a WindowsFormsHost: the host's screen area is captured at the
    /// shortest set interval and each changed frame goes to the CaptureRecordPostProcessor.
    /// </summary>
    public abstract class SessionRecorderBase
    {
        private readonly Guid _recordId;
        private readonly string _sessionId;
        private readonly IntPtr _hostHandle;
        private readonly object _lock = new object();
        private Timer _timer;
        private int _keyboardInterval = 100;
        private int _mouseInterval = 100;
        private int _quality = 100;
        private long _lastHash;

        protected SessionRecorderBase(Guid recordId, string sessionId, WindowsFormsHost host)
        {
            _recordId = recordId;
            _sessionId = sessionId;
            _hostHandle = host.Handle;
        }

        public void SetMaxKeyboardInterval(int milliseconds) => _keyboardInterval = milliseconds;

        public void SetMaxMouseInterval(int milliseconds) => _mouseInterval = milliseconds;

        public void SetImageQuality(int quality) => _quality = quality;

        public void StartRecording()
        {
            var interval = Math.Max(1, Math.Min(_keyboardInterval, _mouseInterval));
            _timer = new Timer(_ => Capture(false), null, 0, interval);
        }

        public void StopRecording()
        {
            _timer?.Dispose();
            _timer = null;
        }

        /// <summary>
        /// Captures a frame now, even when nothing changed since the last one.
        /// </summary>
        public void MakeScreenshot() => Capture(true);

        /// <summary>
        /// The window whose screen area is captured; the host unless overridden.
        /// </summary>
        protected virtual IntPtr GetCaptureWindow() => _hostHandle;

        private void Capture(bool force)
        {
            lock (_lock)
            {
                try
                {
                    if (!User32.GetWindowRect(GetCaptureWindow(), out var rect) || rect.Width <= 0 || rect.Height <= 0)
                        return;

                    var bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb);
                    using (var graphics = Graphics.FromImage(bitmap))
                        graphics.CopyFromScreen(rect.Left, rect.Top, 0, 0, bitmap.Size);

                    var hash = Hash(bitmap);
                    if (!force && hash == _lastHash)
                    {
                        bitmap.Dispose();
                        return;
                    }

                    _lastHash = hash;
                    CaptureRecordPostProcessor.GetInstance.Add(new CaptureRecordPostProcessor.CaptureRecord
                    {
                        SessionId = _sessionId, RecordId = _recordId, Image = bitmap, Quality = _quality
                    });
                }
                catch (Exception)
                {
                    // The screen may be locked or the window gone; the next tick tries again.
                }
            }
        }

        private static long Hash(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                long hash = 17;
                foreach (var b in bytes) hash = hash * 31 + b;
                return hash;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
