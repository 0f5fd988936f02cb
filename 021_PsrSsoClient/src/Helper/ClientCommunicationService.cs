/*
 * Hosts a WCF named-pipe endpoint, addressed by the current process id, through which another
 * process can ask this client to show its login window. StartService wraps this very instance in a
 * ServiceHost, forces single-instance mode, adds the endpoint and opens it. Each incoming
 * RequestLogin call is then forwarded to the SsoClient given to the constructor.
 */
using System;
using System.ServiceModel;
using PsrSsoClient.Base;
using PsrWpfClient.Utils.ClientCommunication;

namespace PsrSsoClient.Helper
{
    public class ClientCommunicationService : IClientCommunicationService
    {
        /// <summary>
        ///     Current process id
        /// </summary>
        private readonly int _currentPid;

        /// <summary>
        ///     WCF Servicehost
        /// </summary>
        private ServiceHost _host;

        private readonly SsoClient _ssoClient;

        public ClientCommunicationService(int currentProcessId, SsoClient ssoClient)
        {
            _currentPid = currentProcessId;
            _ssoClient = ssoClient;
        }

        /// <summary>
        ///     Starts the WCF Named Pipe Service
        /// </summary>
        public void StartService()
        {
            var pipeAddress = ClientCommunicationHelper.GetPipeNameForPid(_currentPid);
            // Passing the instance itself makes the host serve every call with this one object,
            // which WCF accepts only if the next statement sets InstanceContextMode.Single;
            // otherwise opening the host fails.
            _host = new ServiceHost(this, new Uri(pipeAddress));
            _host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode =
                InstanceContextMode.Single;

            var serviceName = ClientCommunicationHelper.GetServiceName();
            // Every timeout is TimeSpan.MaxValue, so idle pipe connections are not dropped, and
            // the message and buffer limits are raised to int.MaxValue (2147483647), so large
            // messages are not rejected.
            _host.AddServiceEndpoint(typeof(IClientCommunicationService), new NetNamedPipeBinding
            {
                MaxReceivedMessageSize = 2147483647,
                SendTimeout = TimeSpan.MaxValue,
                OpenTimeout = TimeSpan.MaxValue,
                CloseTimeout = TimeSpan.MaxValue,
                ReceiveTimeout = TimeSpan.MaxValue,
                MaxBufferPoolSize = 2147483647,
                MaxBufferSize = int.MaxValue
            }, serviceName);
            _host.Open();
        }

        public void RequestLogin()
        {
            _ssoClient.ShowLoginWindow(false);
        }
    }
}
