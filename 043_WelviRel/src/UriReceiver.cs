/*
 * Hosts one UriService object as a WCF named-pipe service so other processes can deliver strings
 * to a supplied handler. StartService subscribes the handler before opening the host, and any
 * startup exception is caught and ignored; StopService closes an open host.
 */
using System;
using System.ServiceModel;

namespace WelviRel
{
    public class UriReceiver
    {
	    private ServiceHost _host;
		private readonly UriService _service = new UriService();

        private static string PipeName { get; set; }

        public UriReceiver(string pipename)
        {
            PipeName = pipename;
        }

        public void StartService(EventHandler<string> onMessage)
        {
            _service.UriMessageEventHandler += onMessage;
            try
            {
	            _host = new ServiceHost(_service, new Uri(UriService.Uri));
                // ServiceHost requires single instance mode when it is given an existing service
                // object, otherwise Open throws.
                _host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
                // The relative pipe name is resolved against the base address, matching the
                // address UriSender builds.
                _host.AddServiceEndpoint(typeof(IUriService), new NetNamedPipeBinding(), PipeName);
                _host.Open();
            }
            catch (Exception)
            {
            }
        }

        public void StopService()
        {
            if (_host != null && _host.State != CommunicationState.Closed)
            {
                _host.Close();
            }
        }
    }
}
