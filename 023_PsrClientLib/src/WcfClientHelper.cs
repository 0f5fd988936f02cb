/*
 * Closes a WCF channel gracefully unless it is faulted. If it is faulted or Close throws, the
 * finally block aborts it, and an exception from Close still reaches the caller.
 */
using System.ServiceModel;

namespace PsrClientLib
{
    internal static class WcfClientHelper
    {
        internal static void CloseService<TChannel>(TChannel channel) where TChannel : ICommunicationObject
        {
            bool success = false;
            try
            {
                if (channel.State != CommunicationState.Faulted)
                {
                    channel.Close();
                    success = true;
                }
            }
            finally
            {
                if (!success)
                {
                    channel.Abort();
                }
            }
        }
    }
}
