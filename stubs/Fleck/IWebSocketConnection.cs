// Stand-in for Fleck's IWebSocketConnection (the Fleck websocket server package is not served here):
// only the members SeltaTra calls.
using System;

namespace Fleck
{
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<string> OnMessage { get; set; }
        Action<Exception> OnError { get; set; }
        IWebSocketConnectionInfo ConnectionInfo { get; }
        bool IsAvailable { get; }
        void Send(string message);
        void Close();
    }
}
