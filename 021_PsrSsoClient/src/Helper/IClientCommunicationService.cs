/*
 * A WCF contract whose single login request is sent one-way, so the caller gets no reply.
 */
using System.ServiceModel;

namespace PsrSsoClient.Helper
{
    [ServiceContract]
    public interface IClientCommunicationService
    {
        [OperationContract(IsOneWay = true)]
        void RequestLogin();
    }
}
