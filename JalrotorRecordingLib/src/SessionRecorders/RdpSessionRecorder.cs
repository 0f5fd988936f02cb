using System;
using System.Windows.Forms.Integration;
using JalrotorWindowLib;

namespace JalrotorRecordingLib.SessionRecorders.SessionRecorders
{
    /// <summary>
    /// Records an RDP session; in full screen the RDP control shows its own window (found by its
    /// title), which is captured instead of the host.
    /// </summary>
    public class RdpSessionRecorder : SessionRecorderBase
    {
        private readonly string _fullScreenWindowTitle;

        public RdpSessionRecorder(Guid recordId, string sessionId, WindowsFormsHost host, string fullScreenWindowTitle)
            : base(recordId, sessionId, host)
        {
            _fullScreenWindowTitle = fullScreenWindowTitle;
        }

        protected override IntPtr GetCaptureWindow()
        {
            var fullScreen = User32.FindWindow(null, _fullScreenWindowTitle);
            return fullScreen != IntPtr.Zero ? fullScreen : base.GetCaptureWindow();
        }
    }
}
