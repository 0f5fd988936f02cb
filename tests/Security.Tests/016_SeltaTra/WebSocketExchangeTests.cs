using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SeltaTra;
using Xunit;

namespace Security.Tests.SeltaTra
{
    public class WebSocketExchangeTests
    {
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(5000)));
            return await task;
        }

        [Fact]
        public async Task ClientAndServerExchangeMessagesOnLoopback()
        {
            var location = "ws://127.0.0.1:" + FreePort() + "/";
            var atServer = new TaskCompletionSource<MessageReceivedEventArgs>();
            var atClient = new TaskCompletionSource<string>();

            using (var server = new JalrotorWebSocketServer(location))
            using (var client = new JalrotorWebSocketClient(location))
            {
                server.MessageReceived += (s, e) => atServer.TrySetResult(e);
                client.MessageReceived += (s, e) => atClient.TrySetResult(e.Message);
                client.Open += (s, e) => client.SendMessage("ping");
                server.Start();
                client.Start();

                var received = await Within(atServer.Task);
                Assert.Equal("ping", received.Message);
                server.SendMessage(received.Id, "pong");
                Assert.Equal("pong", await Within(atClient.Task));
                Assert.True(client.IsConnected);
                Assert.True(server.IsAvailable);
                client.Stop();
            }
        }
    }
}
