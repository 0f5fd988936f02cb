using System;
using System.Text;
using Newtonsoft.Json;
using PsrClientLib;
using PsrServiceClientLayer.Service;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using WebSocketSharp;
using Xunit;

namespace Security.Tests.PsrServiceClientLayer
{
    /// <summary>
    /// Messages are handed to the handler as the websocket delivers them; the push server (wss, port
    /// 11018) is not here.
    /// </summary>
    public class RealtimeConnectionTests
    {
        private static void Receive(RealtimeConnection realtime, string json)
        {
            var opcode = typeof(MessageEventArgs).Assembly.GetType("WebSocketSharp.Opcode");
            var message = (MessageEventArgs)Activator.CreateInstance(typeof(MessageEventArgs), TestConnection.Private, null,
                new[] { Enum.ToObject(opcode, 1), Encoding.UTF8.GetBytes(json) }, null);
            typeof(RealtimeConnection).GetMethod("OnWebSocketMessage", TestConnection.Private).Invoke(realtime, new object[] { null, message });
        }

        [Fact]
        public void AContainerChangeReachesTheRegisteredActionAndMessagesWithoutChannelAreDropped()
        {
            var connection = TestConnection.Create();
            try
            {
                TestConnection.Set(typeof(ClientConnectionBase), connection, "_psrService", TestConnection.OpenClient());
                JalrotorContainer changed = null;
                RealtimeEventType changeType = RealtimeEventType.Add;
                connection.RegisterCallback((container, type) => { changed = container; changeType = type; }, null, null, null, null, null);
                var realtime = new RealtimeConnection();
                TestConnection.Set(typeof(RealtimeConnection), realtime, "_connection", connection);
                var id = Guid.NewGuid();

                Receive(realtime, "{ \"Data\": \"{}\" }");
                Assert.Null(changed);

                Receive(realtime, JsonConvert.SerializeObject(new
                {
                    Channel = "ContainerChanged",
                    Type = RealtimeEventType.Remove,
                    Data = JsonConvert.SerializeObject(new { Id = id })
                }));
                Assert.Equal(id, changed.Id);
                Assert.Equal(RealtimeEventType.Remove, changeType);
            }
            finally
            {
                connection.Dispose();
            }
        }
    }
}
