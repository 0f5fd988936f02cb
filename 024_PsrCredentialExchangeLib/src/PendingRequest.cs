/*
 * Lets one thread wait for an answer that another thread delivers: AnswerRequest stores the
 * result, then signals the event.
 */
using System.Threading;

namespace PsrCredentialExchangeLib
{
    public class PendingRequest<T>
    {
        public T Result;
        public ManualResetEvent ManualResetEvent;

        public PendingRequest()
        {
            ManualResetEvent = new ManualResetEvent(false);
        }

        public void AnswerRequest(T result)
        {
            Result = result;
            ManualResetEvent.Set();
        }

        public T WaitForResult(int ms)
        {
            // The wait's outcome is ignored, so after a timeout the unset Result, default(T), is
            // returned.
            ManualResetEvent.WaitOne(ms);
            return Result;
        }
    }
}
