/*
 * Wraps Monitor.TryEnter and Monitor.Exit in a disposable struct, so a using block takes a lock
 * with a timeout (five seconds by default) and throws LockTimeoutException instead of waiting
 * forever.
 */
using System;
using System.Threading;

namespace PrisaRio
{
    /// <summary>
    /// Usage:
    /// using(TimedLock.Lock(myLock))
    /// {
    ///    // Do something
    /// }
    /// </summary>
    public struct TimedLock : IDisposable
    {
        private readonly object _target;

        public static TimedLock Lock(object o)
        {
            return Lock(o, TimeSpan.FromSeconds(5.0));
        }

        // Throws an exception if you're taking too long
        public static TimedLock Lock(object o, TimeSpan timeout)
        {
            var tl = new TimedLock(o);
            // The monitor is entered before the struct is returned, so the Monitor.Exit in Dispose
            // has to run on the same thread that called Lock.
            if (!Monitor.TryEnter(o, timeout))
            {
                throw new LockTimeoutException();
            }
            return tl;
        }

        private TimedLock(object o)
        {
            _target = o;
        }

        public void Dispose()
        {
            Monitor.Exit(_target);
        }
    }

    public class LockTimeoutException : Exception
    {
        public LockTimeoutException()
            : base("Timeout waiting for lock")
        { }
    }
}
