using System;

namespace JalrotorThreadingLib
{
    /// <summary>
    /// Progress raised by a long running work; a subscriber stops the work through <see cref="Cancel"/>.
    /// </summary>
    public class DoubleProgressEventArgs : EventArgs
    {
        public CancelationToken Cancel { get; } = new CancelationToken();
    }
}
