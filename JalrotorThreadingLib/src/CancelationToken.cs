namespace JalrotorThreadingLib
{
    /// <summary>
    /// Handed to each run of a TimedExecuteThread; DoCancel turns true once the thread is stopped.
    /// </summary>
    public class CancelationToken
    {
        public volatile bool DoCancel;
    }
}
