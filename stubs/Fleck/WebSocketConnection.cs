// Stand-in for Fleck's WebSocketConnection: one accepted client of the WebSocketServer stand-in,
// carried by a websocket-sharp session (SessionBehavior).
using System;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Fleck
{
    internal class WebSocketConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        private readonly SessionBehavior _session;

        public WebSocketConnection()
        {
            _session = new SessionBehavior(this);
        }

        internal WebSocketBehavior Session => _session;

        public Action OnOpen { get; set; } = () => { };
        public Action OnClose { get; set; } = () => { };
        public Action<string> OnMessage { get; set; } = m => { };
        public Action<Exception> OnError { get; set; } = e => { };
        public IWebSocketConnectionInfo ConnectionInfo => this;
        public Guid Id { get; } = Guid.NewGuid();
        public bool IsAvailable => _session.State == WebSocketState.Open;

        public void Send(string message)
        {
            _session.SendText(message);
        }

        public void Close()
        {
            _session.Context?.WebSocket.Close();
        }

        private class SessionBehavior : WebSocketBehavior
        {
            private readonly WebSocketConnection _connection;

            public SessionBehavior(WebSocketConnection connection)
            {
                _connection = connection;
            }

            public void SendText(string message)
            {
                Send(message);
            }

            protected override void OnOpen()
            {
                _connection.OnOpen();
            }

            protected override void OnClose(CloseEventArgs e)
            {
                _connection.OnClose();
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                if (e.IsText)
                    _connection.OnMessage(e.Data);
            }

            protected override void OnError(ErrorEventArgs e)
            {
                _connection.OnError(e.Exception ?? new Exception(e.Message));
            }
        }
    }
}
