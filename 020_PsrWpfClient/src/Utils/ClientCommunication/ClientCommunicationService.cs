/*
 * Hosts this object as a WCF service on a named pipe whose address comes from a process ID, so
 * another process can reach this client. Construct it with the process ID and the main window view
 * model, then call StartService. Incoming RequestMaximize calls are forwarded to the view model's
 * RestoreFromTray.
 */
using System;
using System.ServiceModel;

namespace PsrWpfClient.Utils.ClientCommunication
{
    public class ClientCommunicationService : IClientCommunicationService
    {
        private readonly int _currentPid;
        private ServiceHost _host;
        private readonly ViewModel.Common.MainWindowViewModel _mainWindowViewModel;

        public ClientCommunicationService(int currentProcessId, ViewModel.Common.MainWindowViewModel mainWindowViewModel)
        {
            _mainWindowViewModel = mainWindowViewModel;
            _currentPid = currentProcessId;
        }

        public void StartService()
        {
            var baseAddress = ClientCommunicationHelper.GetPipeNameForPid(_currentPid);
            _host = new ServiceHost(this, new Uri(baseAddress));

            // WCF accepts a ready-made service instance only when the instance context mode is
            // Single; without this, Open throws.
            _host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;

            var serviceName = ClientCommunicationHelper.GetServiceName();
            // The endpoint name is relative to the pipe base address; buffer sizes are set to
            // int.MaxValue and all timeouts to TimeSpan.MaxValue.
            _host.AddServiceEndpoint(typeof(IClientCommunicationService),
                new NetNamedPipeBinding
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    SendTimeout = TimeSpan.MaxValue,
                    OpenTimeout = TimeSpan.MaxValue,
                    CloseTimeout = TimeSpan.MaxValue,
                    ReceiveTimeout = TimeSpan.MaxValue,
                    MaxBufferPoolSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue,
                }, serviceName);

            _host.Open();
        }

        public void RequestMaximize()
        {
            _mainWindowViewModel.RestoreFromTray();
        }
    }
}
