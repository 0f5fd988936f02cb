using System;
using System.Collections.Generic;
using System.Linq;
using Fleck;

namespace SeltaTra
{
    /// <summary>
    ///     Object for the sending and receiving of messages from websocket clients.
    /// </summary>
    public class JalrotorWebSocketServer : IDisposable
    {
        private readonly WebSocketServer _server;
        private readonly List<IWebSocketConnection> _connections;

        /// <summary>
        ///     Initializes a new instance of the <see cref="JalrotorWebSocketServer" /> class.
        /// </summary>
        /// <param name="location">The location.</param>
        public JalrotorWebSocketServer( string location )
        {
            Location = location;
            _connections = new List<IWebSocketConnection>();
            _server = new WebSocketServer( Location );
        }

        /// <summary>
        ///     Starts this instance.
        /// </summary>
        public void Start()
        {
            _server.Start( socket =>
            {
                // This runs once per accepted socket, so CurrentSocketConnection always points at
                // the most recently accepted one, even before it opens.
                CurrentSocketConnection = socket;
                socket.OnOpen = () =>
                {
                    // A socket joins the list only once opened, so id-based sends and closes never
                    // reach sockets still handshaking.
                    lock ( _connections )
                        _connections.Add( socket );
                    // The Id is read from the captured socket, so each event reports its own
                    // client's id.
                    OnOpen( new SocketConnectionEventArgs
                    {
                        Id = socket.ConnectionInfo.Id
                    } );
                };

                socket.OnClose = () =>
                {
                    // Removal on close keeps the list in step with live connections;
                    // CloseClientById also removes, and List.Remove of an absent item just returns
                    // false.
                    lock ( _connections )
                        _connections.Remove( socket );
                    OnClose( new SocketConnectionEventArgs
                    {
                        Id = socket.ConnectionInfo.Id
                    } );
                };

                socket.OnError = e =>
                {
                    OnError( new OnErrorEventArgs
                    {
                        Exception = e
                    } );
                };

                // Each message is tagged with its own socket's id so handlers can reply through
                // SendMessage(Guid, string).
                socket.OnMessage = m =>
                {
                    OnMessageReceived( new MessageReceivedEventArgs
                    {
                        Id = socket.ConnectionInfo.Id,
                        Message = m
                    } );
                };
            } );
        }

        /// <summary>
        ///     Sends to particular client with given identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="message">The message.</param>
        public void SendMessage( Guid id,
                                 string message )
        {
            // Every connection is checked rather than stopping at the first match; a send failure
            // on one is swallowed and the loop goes on.
            foreach ( var connection in SnapshotConnections() )
            {
                try
                {
                    if ( ! connection.ConnectionInfo.Id
                                     .Equals( id ) )
                        continue;
                    connection.Send( message );
                }
                catch ( Exception )
                {
                }
            }
        }

        /// <summary>
        ///     Sends message to the most recent socket connection.
        /// </summary>
        /// <param name="message">The message.</param>
        public void SendMessage( string message )
        {
            try
            {
                // Throws are swallowed, including when no client has connected yet and the
                // property is still null, so a missed send is silent.
                CurrentSocketConnection.Send( message );
            }
            catch ( Exception )
            {
                
            }
        }

        /// <summary>
        ///     Closes all sockets connections.
        /// </summary>
        public void CloseConnection()
        {
            if ( _connections is null ||
                 _connections.Count == 0 )
                return;
            try
            {
                // Closing here does not change the list itself; each socket is removed by its own
                // OnClose handler.
                foreach ( var connection in SnapshotConnections() )
                    connection?.Close();
            }
            catch ( Exception )
            {
            }
        }

        /// <summary>
        ///     Closes to particular client with given identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public void CloseClientById( Guid id )
        {
            if ( _connections is null ||
                 _connections.Count == 0 )
                return;
            var socketConnection = SnapshotConnections().FirstOrDefault( i => i.ConnectionInfo.Id.Equals( id ) );
            if ( socketConnection is null )
                return;
            // The socket is removed here directly, so the list is updated even if its OnClose does
            // not run.
            socketConnection.Close();
            lock ( _connections )
                _connections.Remove( socketConnection );
        }

        private IWebSocketConnection[] SnapshotConnections()
        {
            lock ( _connections )
                return _connections.ToArray();
        }

        /// <summary>
        ///     Occurs when a connection is opened.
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
        ///     Occurs when a connection is closed.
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
            Close?.Invoke( this, e );
        }

        /// <summary>
        ///     Gets the location.
        /// </summary>
        /// <value>
        ///     The location.
        /// </value>
        public string Location { get; }

        /// <summary>
        ///     Gets the current socket connection.
        /// </summary>
        /// <value>
        ///     The current socket connection.
        /// </value>
        public IWebSocketConnection CurrentSocketConnection { get; private set; }

        /// <summary>
        ///     <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </summary>
        public bool IsAvailable => CurrentSocketConnection != null &&
                                   CurrentSocketConnection.IsAvailable;

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Disposing the server does not touch the list; closing clients first is done through
            // CloseConnection.
            _server?.Dispose();
        }
    }
}
