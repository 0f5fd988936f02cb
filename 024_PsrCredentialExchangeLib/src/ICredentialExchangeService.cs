/*
 * Defines the WCF contract both processes share over the pipe. The three notification calls are
 * one-way, so the caller does not wait for the handler; only GetCurrentLoginStatus waits for a
 * reply.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PsrCredentialExchangeLib
{
    [ServiceContract]
    public interface ICredentialExchangeService
    {
        [OperationContract(IsOneWay = true)]
        void LoginWithCredentialData(Guid messageId, CredentialData credentialData);

        [OperationContract(IsOneWay = true)]
        void RequestCredentials(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin userLogin);

        [OperationContract(IsOneWay = true)]
        void LoginStatusChanged(int pid, string databaseName, string userName, LoginStatus loginStatus);

        [OperationContract]
        Dictionary<UserLogin, LoginStatus> GetCurrentLoginStatus();
    }
}
