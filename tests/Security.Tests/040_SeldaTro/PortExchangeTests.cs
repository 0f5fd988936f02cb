using System.Threading.Tasks;
using MtoSerializationLib;
using PsrSsoLib.BrowserExtensions;
using SeldaTro;
using SeltaTra;
using Security.Tests.SeltaTra;
using Xunit;

namespace Security.Tests.SeldaTro
{
    public class PortExchangeTests
    {
        private class Agent : IPortExchangeListener
        {
            public readonly TaskCompletionSource<int> Port = new TaskCompletionSource<int>();
            public string GetTerminalId() => "rdp-1";
            public void WebsocketPortAssigned(int port) => Port.TrySetResult(port);
        }

        private static async Task<int> AskAsExtension(int hostPort, string terminalId)
        {
            var reply = new TaskCompletionSource<string>();
            string json;
            using (var extension = new JalrotorWebSocketClient(string.Format(PortExchangeHost.WebsocketBaseAddress + "/", hostPort)))
            {
                extension.MessageReceived += (s, e) => reply.TrySetResult(e.Message);
                extension.Open += (s, e) => extension.SendMessage(JsonSerializer.SerializeObject(new ExtensionMessage(
                    ExtensionMessage.InitExtensionCommand, null,
                    JsonSerializer.SerializeObject(new InitExtensionCommand { TerminalId = terminalId }))));
                extension.Start();
                json = await WebSocketExchangeTests.Within(reply.Task);
                extension.Stop();
            }
            var message = JsonSerializer.DeserializeObject<ExtensionMessage>(json);
            return JsonSerializer.DeserializeObject<PortExchangeCommand>(message.Data as string).Port;
        }

        [Fact]
        public async Task AgentGetsAPortThatTheExtensionThenLooksUp()
        {
            var hostPort = WebSocketExchangeTests.FreePort();
            var start = WebSocketExchangeTests.FreePort();
            var manager = new PortExchangeManager(start, start + 100);
            var agent = new Agent();
            int port;

            using (var host = new PortExchangeHost(manager, hostPort))
            {
                host.StartWebsocket();
                using (var client = new PortExchangeClient(agent, hostPort))
                {
                    client.StartWebsocket();
                    port = await WebSocketExchangeTests.Within(agent.Port.Task);
                }

                Assert.InRange(port, start, start + 99);
                Assert.Equal(port, manager.GetRegisteredPortForKey("rdp-1"));
                Assert.Equal(port, await AskAsExtension(hostPort, "rdp-1"));
                Assert.Equal(-1, await AskAsExtension(hostPort, "rdp-2"));
            }
        }
    }
}
