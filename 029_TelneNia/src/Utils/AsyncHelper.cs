/*
 * Runs a function on the thread pool, then resumes on the caller's synchronization context to run
 * the optional callback and return the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TelneNia.Utils
{
    public static class AsyncHelper
    {
        public static Task<T> LoadFuncAsync<T>(Func<T> method, Action continueWithAction = null, CancellationToken? cancellationToken = null)
        {
            var task = Task.Run(method, cancellationToken ?? CancellationToken.None);
            return task.ContinueWith(t =>
            {
                // Rethrows a fault or cancellation, so the callback is skipped and the returned
                // task fails as well.
                t.GetAwaiter().GetResult();
                continueWithAction?.Invoke();

                return t.Result;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
