/*
 * Asks a local websocket server for a port for this terminal. On connect it sends the listener's
 * terminal id with port -1 as a PortExchangeCommand, wrapped as the JSON data string of an
 * ExtensionMessage. The reply is unwrapped in the same two steps and checked against the
 * listener's current terminal id. Its port is then passed to WebsocketPortAssigned. Create the
 * client, then call StartWebsocket; Dispose stops the socket and releases it.
 */
using System;
using MtoSerializationLib;
using SeltaTra;
using PsrSsoLib.BrowserExtensions;

namespace SeldaTro
{
    public class PortExchangeClient : IDisposable
    {
        private readonly IPortExchangeListener _portExchangeListener;
        /// <summary>
        /// Created in the constructor, so it exists before StartWebsocket and Dispose.
        /// </summary>
        private readonly JalrotorWebSocketClient _websocketClient;

        public PortExchangeClient(IPortExchangeListener portExchangeListener, int port)
        {
            _portExchangeListener = portExchangeListener;
            _websocketClient = new JalrotorWebSocketClient(string.Format(PortExchangeHost.WebsocketBaseAddress + "/", port));
            // Handlers are attached before Start, so the Open event that sends the request is not
            // missed.
            _websocketClient.Open += WebsocketClientOnOpen;
            _websocketClient.Error += WebsocketClientOnError;
            _websocketClient.MessageReceived += WebsocketClientOnMessageReceived;
        }

        public void StartWebsocket()
        {
            _websocketClient.Start();
        }

        private void WebsocketClientOnOpen(object sender, SocketConnectionEventArgs e)
        {
            // Port -1 marks this as a request; the host fills in the real port and echoes the
            // terminal id back.
            var portCommand = new PortExchangeCommand
            {
                TerminalId = _portExchangeListener.GetTerminalId(),
                Port = -1
            };
            // The command is serialized first and then embedded as Data, so the wire message is
            // JSON holding a JSON string.
            var messageToSend = new ExtensionMessage("PortExchangeCommand", null,
                JsonSerializer.SerializeObject(portCommand));
            _websocketClient.SendMessage(JsonSerializer.SerializeObject(messageToSend));
        }

        private void WebsocketClientOnError(object sender, OnErrorEventArgs e)
        {
            Console.WriteLine(@"PortExchangeClient exception " + e.Exception);
        }

        private void WebsocketClientOnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                var extensionMessage = JsonSerializer.DeserializeObject<ExtensionMessage>(e.Message);
                if (extensionMessage == null)
                {
                    Console.WriteLine(@"PortExchangeClient: Could not parse ExtensionMessage");
                    return;
                }

                // Data is expected to be a string of inner JSON; any other type becomes null here
                // and is passed to the deserializer.
                var info = JsonSerializer.DeserializeObject<PortExchangeCommand>(extensionMessage.Data as string);
                if (info == null)
                {
                    Console.WriteLine(@"PortExchangeClient: Could not parse PortExchangeCommand");
                    return;
                }

                // The id is read again at reply time rather than cached from the request, so the
                // listener's current value is the one compared.
                var terminalId = _portExchangeListener.GetTerminalId();
                if (string.IsNullOrWhiteSpace(terminalId))
                {
                    Console.WriteLine(@"PortExchangeClient: Listener doesn't provide TerminalId");
                    return;
                }

                // A reply whose id differs from ours is dropped, so the listener only gets a port
                // issued for its own terminal.
                if (terminalId != info.TerminalId)
                {
                    Console.WriteLine(@"PortExchangeClient: Invalid Terminal ID");
                    return;
                }

                // The port is passed on as received, including -1 if the host sent that value.
                _portExchangeListener.WebsocketPortAssigned(info.Port);
            }
            catch (Exception ex)
            {
                // Parse and listener failures are logged and swallowed so the socket's receive
                // handler never throws.
                Console.WriteLine(@"PortExchangeClient: Exception on receive message " + ex.Message);
            }
        }

        public void Dispose()
        {
            _websocketClient?.Stop();
            _websocketClient?.Dispose();
        }
    }
}
