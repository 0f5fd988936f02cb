/*
 * Runs a local websocket server that answers two kinds of request, told apart by the command of
 * the outer ExtensionMessage. An agent's PortExchangeCommand gets a newly allocated port from the
 * IPortExchangeHost. An extension's InitExtensionCommand gets the port already recorded for its
 * terminal id. Both replies go only to the requesting connection, as a PortExchangeCommand wrapped
 * in an ExtensionMessage. The server is built only in StartWebsocket, so Dispose tolerates it
 * being null.
 */
using System;
using MtoSerializationLib;
using SeltaTra;
using PsrSsoLib.BrowserExtensions;

namespace SeldaTro
{
    public class PortExchangeHost : IDisposable
    {
        /// <summary>
        /// Format template; callers append "/" and supply the port as argument {0}.
        /// </summary>
        public const string WebsocketBaseAddress = "ws://127.0.0.1:{0}";

        private readonly int _port;
        private readonly IPortExchangeHost _portExchangeHost;
        /// <summary>
        /// Null until StartWebsocket runs; the parse methods below use it and assume it has been
        /// started.
        /// </summary>
        private JalrotorWebSocketServer _websocketServer;

        public PortExchangeHost(IPortExchangeHost portExchangeHost, int port)
        {
            _portExchangeHost = portExchangeHost;
            _port = port;
        }

        public void StartWebsocket()
        {
            // Each call builds a new server, so calling it twice replaces the reference held here.
            _websocketServer =
                new JalrotorWebSocketServer(string.Format(WebsocketBaseAddress + "/", _port));
            _websocketServer.Error += WebsocketServerOnError;
            _websocketServer.MessageReceived += WebsocketServerOnMessageReceived;
            _websocketServer.Start();
        }

        private void WebsocketServerOnError(object sender, OnErrorEventArgs e)
        {
            Console.WriteLine(@"PortExchangeHost exception: " + e.Exception);
        }

        private void WebsocketServerOnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                var message = JsonSerializer.DeserializeObject<ExtensionMessage>(e.Message);
                if (message == null)
                {
                    Console.WriteLine(@"PortExchangeHost: Could not parse ExtensionMessage");
                    return;
                }

                // Commands other than these two fall through and are ignored with no reply and no
                // log.
                switch (message.Command)
                {
                    case "PortExchangeCommand":
                        // e.Id identifies the sending connection, so the reply and any close
                        // target only that client.
                        ParseAgentMessage(e.Id, message.Data as string);
                        return;
                    case "InitExtensionCommand":
                        ParseExtensionMessage(e.Id, message.Data as string);
                        return;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(@"PortExchangeHost: Exception on receive message " + ex.Message);
            }
        }

        private void ParseAgentMessage(Guid id, string json)
        {
            // Unlike the client, the incoming Port value is ignored and overwritten below.
            var info = JsonSerializer.DeserializeObject<PortExchangeCommand>(json);
            if (info == null)
            {
                Console.WriteLine(@"PortExchangeHost: Could not parse PortExchangeCommand");
                return;
            }

            if (string.IsNullOrWhiteSpace(info.TerminalId))
            {
                Console.WriteLine(@"PortExchangeHost: Could not assign port to agent because TerminalId is not set");
                // A request with no terminal id closes the connection, while other failures leave
                // it open.
                _websocketServer.CloseClientById(id);
                return;
            }

            // The manager allocates a fresh port and records it against this terminal id.
            info.Port = _portExchangeHost.AgentRequestPort(info.TerminalId);
            if (info.Port == -1)
            {
                Console.WriteLine(@"PortExchangeHost: Could not assign port to agent, unknown TerminalId");
                // No reply is sent, so the agent keeps waiting on an open connection.
                return;
            }

            // The same command object is sent back, keeping the agent's TerminalId so the client's
            // id check matches.
            var assignedMessage = new ExtensionMessage("PortExchangeCommand", null, JsonSerializer.SerializeObject(info));
            _websocketServer.SendMessage(id, JsonSerializer.SerializeObject(assignedMessage));
            Console.WriteLine(info.Port + @" assigned to agent");
        }

        private void ParseExtensionMessage(Guid id, string json)
        {
            var info = JsonSerializer.DeserializeObject<InitExtensionCommand>(json);
            if (info == null)
            {
                Console.WriteLine(@"PortExchangeHost: Could not parse InitExtensionCommand");
                return;
            }

            // Same rule as for agents: a blank id ends the connection.
            if (string.IsNullOrWhiteSpace(info.TerminalId))
            {
                Console.WriteLine(
                    @"PortExchangeHost: Could not assign port to extension because TerminalId is not set");
                _websocketServer.CloseClientById(id);
                return;
            }

            var portExchangeCommand = new PortExchangeCommand
            {
                TerminalId = info.TerminalId,
                Port = _portExchangeHost.ExtensionRequestPort(info.TerminalId)
            };
            var extensionMessage = new ExtensionMessage("PortExchangeCommand", null,
                JsonSerializer.SerializeObject(portExchangeCommand));
            // The reply is sent whatever port came back, including -1, so the extension must
            // handle that value.
            _websocketServer.SendMessage(id, JsonSerializer.SerializeObject(extensionMessage));
            Console.WriteLine(portExchangeCommand.Port + @" assigned to Extension");
        }

        public void Dispose()
        {
            // Closing comes before Dispose; both are null-safe because StartWebsocket may never
            // have been called.
            _websocketServer?.CloseConnection();
            _websocketServer?.Dispose();
        }
    }
}
