// Stand-in for Fleck's WebSocketServer: listens on the location's address and port and hands each
// accepted client to the configuration callback; the websocket work is done by websocket-sharp.
using System;
using System.Net;

namespace Fleck
{
    public class WebSocketServer : IDisposable
    {
        private readonly WebSocketSharp.Server.WebSocketServer _server;

        public WebSocketServer(string location)
        {
            var uri = new Uri(location);
            _server = new WebSocketSharp.Server.WebSocketServer(IPAddress.Parse(uri.Host), uri.Port, false);
            // Errors reach the connections' OnError; the library's own console log stays quiet.
            _server.Log.Output = (data, file) => { };
        }

        public void Start(Action<IWebSocketConnection> config)
        {
            _server.AddWebSocketService("/", () =>
            {
                var connection = new WebSocketConnection();
                config(connection);
                return connection.Session;
            });
            _server.Start();
        }

        public void Dispose()
        {
            if (_server.IsListening)
                _server.Stop();
        }
    }
}
