/*
 * Hosts the receiving end of the pipe link in the current process and hands each incoming call to
 * an IExchangeController. StartService must run before any peer can connect. It opens a WCF host
 * at the base pipe address derived from this process's id, with one endpoint named after the
 * class. The instance itself is the service object, so all calls reach the same controller.
 * Dispose closes the host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace PsrCredentialExchangeLib
{
    internal class CredentialExchangeService : ICredentialExchangeService, IDisposable
    {
        private readonly IExchangeController _exchangeController;
        private readonly int _currentPid;
        private ServiceHost _host;

        internal CredentialExchangeService(IExchangeController exchangeController)
        {
            _exchangeController = exchangeController;
            // This process's id chooses the pipe address that peers connect to through
            // CredentialExchangeHelper.
            _currentPid = Process.GetCurrentProcess().Id;
        }

        public void StartService()
        {
            var pipeAddress = CredentialExchangeHelper.GetPipeNameForPid(_currentPid);
            _host = new ServiceHost(this, new Uri(pipeAddress));
            // The host is given an existing object, and WCF only accepts such an instance with
            // InstanceContextMode.Single; without this, Open fails.
            _host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            var serviceName = CredentialExchangeHelper.GetServiceName();
            _host.AddServiceEndpoint(typeof(ICredentialExchangeService),
                new NetNamedPipeBinding()
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    SendTimeout = TimeSpan.MaxValue,
                    OpenTimeout = TimeSpan.MaxValue,
                    CloseTimeout = TimeSpan.MaxValue,
                    ReceiveTimeout = TimeSpan.MaxValue,
                    MaxBufferPoolSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue
                },
                serviceName);
            _host.Open();
        }

        public void LoginWithCredentialData(Guid messageId, CredentialData credentialData)
        {
            _exchangeController.LoginWithCredentialData(messageId, credentialData);
        }

        public void RequestCredentials(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin userLogin)
        {
            _exchangeController.OnClientRequestedCredentials(messageId, pid, clientInstanceId, clientType, clientVersion, userLogin);
        }

        public void LoginStatusChanged(int pid, string databaseName, string userName, LoginStatus loginStatus)
        {
            _exchangeController.OnClientLoginStatusChanged(pid, databaseName, userName, loginStatus);
        }

        public Dictionary<UserLogin, LoginStatus> GetCurrentLoginStatus()
        {
            return _exchangeController.GetCurrentLoginStatus();
        }

        public void Dispose()
        {
            if (_host != null)
            {
                try
                {
                    // Exceptions from Close are swallowed. _host is only cleared after Close
                    // succeeds, so a later Dispose tries again.
                    _host.Close();
                    _host = null;
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
