using System;
using System.Threading;
using System.Threading.Tasks;

namespace AlleRo
{
    /// <summary>
    /// An async lock: one body at a time, awaited instead of blocking the thread.
    /// </summary>
    public class SemaphoreLocker
    {
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public async Task<T> LockAsync<T>(Func<Task<T>> worker)
        {
            await _semaphore.WaitAsync();
            try
            {
                return await worker();
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
