/*
 * Holder for a progress-token argument object and a progress-token error argument object; both
 * start null.
 */
using QuaveVia;
using QuaveVia.AdditionalObjects;

namespace PsrClientLib
{
    public class ServerProgressTask
    {
        public ProgressTokenArgs ProgressTokenArgs { get; set; }
        public ProgressTokenErrorArgs ProgressTokenErrorArgs { get; set; }

        public ServerProgressTask()
        {
        }
    }
}
