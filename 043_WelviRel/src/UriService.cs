/*
 * Declares the WCF contract and the service object whose SendMessage raises
 * UriMessageEventHandler, handing each received string to subscribers such as the UriReceiver
 * handler.
 */
using System;

namespace WelviRel
{
    [System.ServiceModel.ServiceContract]
    public interface IUriService
    {
        [System.ServiceModel.OperationContract]
        void SendMessage(string message);
    }

    public class UriService : IUriService
    {
        public static string Uri = "net.pipe://localhost/psruriservice";
        public void SendMessage(string message)
        {
            UriMessageEventHandler?.Invoke(this, message);
        }

        public event EventHandler<string> UriMessageEventHandler;
    }
}
