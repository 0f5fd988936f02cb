using System;
using WebSocket4Net;

namespace SeltaTra
{
    /// <summary>
    ///     Object for the sending and receiving of messages from the websocket server.
    /// </summary>
    public class JalrotorWebSocketClient : IDisposable
    {
        private readonly WebSocket _websocket;

        /// <summary>
        ///     Initializes a new instance of the <see cref="JalrotorWebSocketClient" /> class.
        /// </summary>
        /// <param name="location">The location.</param>
        public JalrotorWebSocketClient( string location )
        {
            // All four handlers are attached before Start so no event raised by Open is missed;
            // each library event is re-raised as this type's own event.
            _websocket = new WebSocket( location );
            _websocket.Opened += WebsocketOnOpened;
            _websocket.MessageReceived += WebsocketOnMessageReceived;
            _websocket.Error += WebsocketOnError;
            _websocket.Closed += WebsocketOnClosed;
        }

        /// <summary>
        ///     Starts the connection to the websocket server.
        /// </summary>
        public void Start()
        {
            // Open only begins the connection; IsConnected becomes true later, when the Opened
            // handler has run.
            _websocket.Open();
        }

        /// <summary>
        ///     Sends the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void SendMessage( string message )
        {
            // Sends go straight to the wrapped socket with no state check, so callers should test
            // IsConnected first.
            _websocket.Send( message );
        }

        /// <summary>
        ///     Stops this instance.
        /// </summary>
        public void Stop()
        {
            _websocket.Close();
        }

        /// <summary>
        ///     Websockets the on opened.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void WebsocketOnOpened( object sender, EventArgs e )
        {
            // The Open event from this side always carries an empty Id because no id is assigned
            // here.
            OnOpen( new SocketConnectionEventArgs() );
        }

        /// <summary>
        ///     Websockets the on message received.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MessageReceivedEventArgs" /> instance containing the event data.</param>
        private void WebsocketOnMessageReceived( object sender, WebSocket4Net.MessageReceivedEventArgs e )
        {
            // Only the text is copied across; Id stays Guid.Empty since a client has a single
            // connection.
            OnMessageReceived( new MessageReceivedEventArgs
            {
                Message = e.Message
            } );
        }

        /// <summary>
        ///     Websockets the on error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SuperSocket.ClientEngine.ErrorEventArgs" /> instance containing the event data.</param>
        private void WebsocketOnError( object sender, SuperSocket.ClientEngine.ErrorEventArgs e )
        {
            OnError( new OnErrorEventArgs
            {
                Exception = e.Exception
            } );
        }

        /// <summary>
        ///     Websockets the on closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void WebsocketOnClosed( object sender, EventArgs e )
        {
            // The wrapped socket carries no connection id, so Close always reports Guid.Empty;
            // receivers cannot tell which connection closed from this value.
            OnClose( new SocketConnectionEventArgs
            {
                Id = Guid.Empty
            } );
        }

        /// <summary>
        ///     Occurs when the connection is opened.
        /// </summary>
        public event OnSocketOpenEventHandler Open;

        /// <summary>
        ///     Occurs when a message is received.
        /// </summary>
        public event MessageReceivedEventHandler MessageReceived;

        /// <summary>
        ///     Occurs when an error is raised.
        /// </summary>
        public event OnErrorEventHandler Error;

        /// <summary>
        ///     Occurs when the connection is closed.
        /// </summary>
        public event EventHandler Close;

        /// <summary>
        ///     Raises the <see cref="Open" /> event.
        /// </summary>
        /// <param name="e">The <see cref="SocketConnectionEventArgs" /> instance containing the event data.</param>
        protected virtual void OnOpen( SocketConnectionEventArgs e )
        {
            Open?.Invoke( this, e );
        }

        /// <summary>
        ///     Raises the <see cref="MessageReceived" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MessageReceivedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnMessageReceived( MessageReceivedEventArgs e )
        {
            MessageReceived?.Invoke( this, e );
        }

        /// <summary>
        ///     Raises the <see cref="Error" /> event.
        /// </summary>
        /// <param name="e">The <see cref="OnErrorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnError( OnErrorEventArgs e )
        {
            Error?.Invoke( this, e );
        }

        /// <summary>
        ///     Raises the <see cref="Close" /> event.
        /// </summary>
        /// <param name="e">The <see cref="SocketConnectionEventArgs" /> instance containing the event data.</param>
        protected virtual void OnClose( SocketConnectionEventArgs e )
        {
            // Close is declared as EventHandler, so handlers receive the SocketConnectionEventArgs
            // typed as EventArgs and must cast to read Id.
            Close?.Invoke( this, e );
        }

        /// <summary>
        ///     <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </summary>
        public bool IsConnected => _websocket != null &&
                                   _websocket.State == WebSocketState.Open;

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // After Dispose the socket cannot be reopened; a new instance is needed.
            _websocket.Dispose();
        }
    }
}
