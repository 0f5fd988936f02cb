/*
 * Builds the named-pipe addresses both sides agree on: a base URI per process id, and an endpoint
 * under it named after the service class.
 */
namespace PsrCredentialExchangeLib
{
    public static class CredentialExchangeHelper
    {
        public static string GetPipeNameForPid(int pid)
        {
            return "net.pipe://localhost/Psr" + pid;
        }
        public static string GetServiceName()
        {
            return typeof(CredentialExchangeService).Name;
        }
        public static string GetFullClientConnectionName(int pid)
        {
            return GetPipeNameForPid(pid) + "/" + GetServiceName();
        }
    }
}
