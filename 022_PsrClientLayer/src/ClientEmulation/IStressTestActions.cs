/*
 * Stress test step run by Execute, plus a close-connection-afterwards flag.
 */
namespace PsrClientLayer.ClientEmulation
{
    internal interface IStressTestActions
    {
        void Execute(StressTestClientTaskItem clientStatus);

        bool DoCloseConnectionAfterExecute { get; }
    }
}
