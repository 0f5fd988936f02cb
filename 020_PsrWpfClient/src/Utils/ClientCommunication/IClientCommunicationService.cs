/*
 * One-way pipe contract: callers of RequestMaximize get no reply.
 */
using System.ServiceModel;

namespace PsrWpfClient.Utils.ClientCommunication
{
    [ServiceContract]
    public interface IClientCommunicationService
    {
        [OperationContract(IsOneWay = true)]
        void RequestMaximize();
    }
}
