namespace SeltaTra
{
    /// <summary>
    ///     Occurs when [on open].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="SocketConnectionEventArgs" /> instance containing the event data.</param>
    public delegate void OnSocketOpenEventHandler( object                   sender,
                                                   SocketConnectionEventArgs e );

    /// <summary>
    ///     Occurs when [on message received].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="MessageReceivedEventArgs" /> instance containing the event data.</param>
    public delegate void MessageReceivedEventHandler( object                 sender,
                                                      MessageReceivedEventArgs e );

    /// <summary>
    ///     Occurs when [on error].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="OnErrorEventArgs" /> instance containing the event data.</param>
    public delegate void OnErrorEventHandler( object        sender,
                                              OnErrorEventArgs e );
}
