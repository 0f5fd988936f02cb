/*
 * Acts as the caller side of the named-pipe link to another process. It is built for a target
 * process id and opens a WCF channel to that process's endpoint once, in the constructor. Every
 * contract call is then passed to that channel unchanged. The class implements the contract
 * itself, so callers can use it in place of the remote service.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace PsrCredentialExchangeLib
{
    public class CredentialExchangeClient : ICredentialExchangeService
    {
        private ICredentialExchangeService _client;
        private int _clientPid;

        private readonly EndpointAddress _endPointAddress;

        internal CredentialExchangeClient(int pid)
        {
            _clientPid = pid;
            _endPointAddress = new EndpointAddress(CredentialExchangeHelper.GetFullClientConnectionName(pid));
            CreateNewClient();
        }

        private void CreateNewClient()
        {
            // The binding limits and timeouts are set to the same values as the endpoint in
            // CredentialExchangeService.StartService.
            _client = ChannelFactory<ICredentialExchangeService>.CreateChannel(
                new NetNamedPipeBinding()
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    SendTimeout = TimeSpan.MaxValue,
                    OpenTimeout = TimeSpan.MaxValue,
                    CloseTimeout = TimeSpan.MaxValue,
                    ReceiveTimeout = TimeSpan.MaxValue,
                    MaxBufferPoolSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue
                }, _endPointAddress);
        }

        public void LoginWithCredentialData(Guid messageId, CredentialData credentialData)
        {
            _client.LoginWithCredentialData(messageId, credentialData);
        }

        public void RequestCredentials(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin userLogin)
        {
            _client.RequestCredentials(messageId, pid, clientInstanceId, clientType, clientVersion, userLogin);
        }

        public void LoginStatusChanged(int pid, string databaseName, string userName, LoginStatus loginStatus)
        {
            _client.LoginStatusChanged(pid, databaseName, userName, loginStatus);
        }

        public Dictionary<UserLogin, LoginStatus> GetCurrentLoginStatus()
        {
            return _client.GetCurrentLoginStatus();
        }
    }
}
