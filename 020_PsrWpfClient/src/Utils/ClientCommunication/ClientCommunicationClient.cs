/*
 * Sends requests over a named pipe to the communication service of the process with the given id.
 * The constructor builds the endpoint address from that pid and opens a channel right away, so
 * RequestMaximize can forward its call through the stored channel.
 */
using System;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
// ReSharper disable InconsistentNaming

namespace PsrWpfClient.Utils.ClientCommunication {
    public class ClientCommunicationClient {
        private readonly EndpointAddress _endPointAddress;
        private IClientCommunicationService _client;

        internal ClientCommunicationClient(int pid) {
            _endPointAddress = new EndpointAddress(ClientCommunicationHelper.GetFullClientConnectionName(pid));
            CreateNewClient();
        }

        private void CreateNewClient() {
            // Every timeout is set to TimeSpan.MaxValue and every size quota to int.MaxValue, so
            // calls effectively never time out and large messages are not rejected for size.
            _client = ChannelFactory<IClientCommunicationService>.CreateChannel(new NetNamedPipeBinding {
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = TimeSpan.MaxValue,
                OpenTimeout = TimeSpan.MaxValue,
                CloseTimeout = TimeSpan.MaxValue,
                ReceiveTimeout = TimeSpan.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue
            }, _endPointAddress);
        }

        public void RequestMaximize() {
            _client.RequestMaximize();
        }
    }
}
