using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalnoZo;
using Xunit;

namespace Security.Tests.CalnoZo
{
    public class BraviVioTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Send(int port, string request, int length)
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                var stream = client.GetStream();
                var bytes = Encoding.ASCII.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                client.Client.Shutdown(SocketShutdown.Send);
                // the server leaves the connection open after answering
                var answer = new StringBuilder();
                var buffer = new byte[1024];
                while (answer.Length < length)
                    answer.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                return answer.ToString();
            }
        }

        [Fact]
        public void AnswersARequestOnLoopback()
        {
            var port = FreePort();
            var server = new BraviVio(IPAddress.Loopback, port);
            var received = new ConcurrentQueue<string>();
            var finished = new ManualResetEventSlim();
            server.SetGetAnswerFunction(request => request == "<device>" ? "<SyncStart>" : "");
            server.SetStringReceivedFunction(received.Enqueue);
            server.SetSendFinishedFunction(finished.Set);
            server.StartServer();
            try
            {
                Assert.Equal("<SyncStart>", Send(port, "<device>", 11));
                Assert.True(finished.Wait(5000));
                Assert.Equal(new[] { "<device>" }, received.ToArray());
            }
            finally
            {
                server.StopServer();
            }
        }

        [Fact]
        public void LongAnswersAreSentInChunks()
        {
            var port = FreePort();
            var server = new BraviVio(IPAddress.Loopback, port);
            var answer = new string('x', 2500);
            server.SetGetAnswerFunction(request => answer);
            server.StartServer();
            try
            {
                Assert.Equal(answer, Send(port, "<GetSyncXML>", answer.Length));
            }
            finally
            {
                server.StopServer();
            }
        }
    }
}
