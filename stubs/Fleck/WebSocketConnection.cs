// Stand-in for Fleck's WebSocketConnection: one accepted client of the WebSocketServer stand-in,
// carried by a websocket-sharp session behavior.
using System;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Fleck
{
    internal class WebSocketConnection : WebSocketBehavior, IWebSocketConnection, IWebSocketConnectionInfo
    {
        public Action OnOpen { get; set; } = () => { };
        public Action OnClose { get; set; } = () => { };
        public Action<string> OnMessage { get; set; } = m => { };
        public Action<Exception> OnError { get; set; } = e => { };
        public IWebSocketConnectionInfo ConnectionInfo => this;
        public Guid Id { get; } = Guid.NewGuid();
        public bool IsAvailable => State == WebSocketState.Open;

        public new void Send(string message)
        {
            base.Send(message);
        }

        public void Close()
        {
            Context?.WebSocket.Close();
        }

        protected override void OnOpen()
        {
            ((IWebSocketConnection)this).OnOpen();
        }

        protected override void OnClose(CloseEventArgs e)
        {
            ((IWebSocketConnection)this).OnClose();
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (e.IsText)
                ((IWebSocketConnection)this).OnMessage(e.Data);
        }

        protected override void OnError(ErrorEventArgs e)
        {
            ((IWebSocketConnection)this).OnError(e.Exception ?? new Exception(e.Message));
        }
    }
}
