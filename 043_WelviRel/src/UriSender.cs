/*
 * Sends one string to the named-pipe endpoint UriService.Uri plus a service name; failures, such
 * as no listening receiver, are caught and ignored.
 */
using System;
using System.ServiceModel;

namespace WelviRel
{
    public static class UriSender
    {
        public static void SendMessage(string serviceName, string message)
        {
            var endpointAddress = new EndpointAddress(UriService.Uri + "/" + serviceName);
            try
            {
                ChannelFactory<IUriService>.CreateChannel(new NetNamedPipeBinding(), endpointAddress)?.SendMessage(message);
            }
            catch (Exception)
            {
            }
        }
    }
}
