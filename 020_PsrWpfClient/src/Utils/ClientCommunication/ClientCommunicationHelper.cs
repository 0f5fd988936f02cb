using System.ServiceModel;

namespace PsrWpfClient.Utils.ClientCommunication {
    public static class ClientCommunicationHelper {
        public static string GetPipeNameForPid(int pid) {
            return $"net.pipe://localhost/Psr{pid}";
        }

        public static string GetServiceName() {
            return "ClientCommunicationService";
        }
        
        public static string GetFullClientConnectionName(int pid) {
            // The client and the host must build the same name, e.g.
            // ".../Psr1234/ClientCommunicationService".
            return GetPipeNameForPid(pid) + "/" + GetServiceName();
        }
    }
}
