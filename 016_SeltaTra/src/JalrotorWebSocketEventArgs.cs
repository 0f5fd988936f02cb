using System;

namespace SeltaTra
{
    /// <summary>
    ///     Represents the websocket connection with server/client.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class SocketConnectionEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets or sets the identifier.
        /// </summary>
        /// <value>
        ///     The identifier.
        /// </value>
        public Guid Id { get; set; }
    }

    /// <summary>
    ///     Event handler for receiving messages for both server and client.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class MessageReceivedEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets or sets the identifier.
        /// </summary>
        /// <value>
        ///     The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        ///     Gets or sets the message.
        /// </summary>
        /// <value>
        ///     The message.
        /// </value>
        public string Message { get; set; }
    }

    /// <summary>
    ///     Websocket error event handler for server and client.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class OnErrorEventArgs : EventArgs
    {
        /// <summary>
        ///     Gets or sets the exception.
        /// </summary>
        /// <value>
        ///     The exception.
        /// </value>
        public Exception Exception { get; set; }
    }
}
