using System;
using System.Windows.Forms.Integration;

namespace JalrotorRecordingLib.SessionRecorders.SessionRecorders
{
    /// <summary>
    /// Records an SSH session whose terminal window is embedded in the host.
    /// </summary>
    public class SshSessionRecorder : SessionRecorderBase
    {
        public SshSessionRecorder(Guid recordId, string sessionId, WindowsFormsHost host)
            : base(recordId, sessionId, host)
        {
        }
    }
}
