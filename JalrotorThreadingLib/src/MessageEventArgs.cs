using System;

namespace JalrotorThreadingLib
{
    /// <summary>
    /// Warning raised by a long running work; a subscriber stops the work through <see cref="Cancel"/>.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        public CancelationToken Cancel { get; } = new CancelationToken();
    }
}
