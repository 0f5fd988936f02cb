using System;
using System.Threading;
using System.Threading.Tasks;

namespace AlleRo
{
    /// <summary>
    /// Runs work on the thread pool and continues on the synchronization context current at call time
    /// (the UI thread when called from it). The token only stops a start that has not begun.
    /// </summary>
    public static class AsyncHelper
    {
        public static Task<T> LoadFuncAsync<T>(Func<T> method, Action continueWithAction = null, CancellationToken? cancellationToken = null)
        {
            // An exception of method is rethrown, so continueWithAction is skipped and the task faults.
            return Task.Run(method, cancellationToken ?? CancellationToken.None).ContinueWith(t =>
            {
                var result = t.GetAwaiter().GetResult();
                continueWithAction?.Invoke();
                return result;
            }, CurrentScheduler());
        }

        public static Task ExecuteFuncAsync(Action method, Action continueWithAction = null, CancellationToken? cancellationToken = null)
        {
            return Task.Run(method, cancellationToken ?? CancellationToken.None).ContinueWith(t =>
            {
                t.GetAwaiter().GetResult();
                continueWithAction?.Invoke();
            }, CurrentScheduler());
        }

        private static TaskScheduler CurrentScheduler() =>
            SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
    }
}
