using System; 

namespace QuaveVia
{
    /// <summary>
    /// Contains information about an RDP disconnection. Object raised in OnDisconnect() event handler.
    /// </summary>
    /// <remarks>MTO Version History: 2.0.34</remarks>
    public class DisconnectReason
    {
        /// <summary>
        /// Message returned by server indicating the cause of disconnection. If no message is returned, then this
        /// property is empty.
        /// </summary>
        public string DisconnectMessage;

        /// <summary>
        /// Code returned by server indicating the cause of disconnection. This code is returned in MTO in all
        /// disconnect scenarios, if it is not actually from the target system, it will have a client derived code.
        /// </summary>
        public int DisconnectCode;

        /// <summary>
        /// An extended code returned by server indicating the cause of disconnection.
        /// WARNING! you may not always get an extended disconnect code. MTO's best efforts are made to report a good
        /// disconnect reason code, but as some failure conditions are internal to Windows, this may not always be reported.
        /// </summary>
        public int ExtendedDisconnectCode;
        
        /// <summary>
        /// Creates a new DisconnectReason object. You should never need to create a DisconnectReason object; object
        /// instances are returned from the OnDisconnect event handler.
        /// </summary>
        public DisconnectReason (Int32 disconnectCode)
        {
            // ExtendedDisconnectCode and DisconnectMessage are left at their defaults here (0 and
            // null), so a reason built from a code alone carries no extended code and no message.
            // Callers reading the message should allow for null as well as an empty string.
            this.DisconnectCode = disconnectCode;
        }

        /// <summary>
        /// Creates a new DisonnectReason object. You should never need to create a DisconnectReason object; object
        /// instances are returned from the OnDisconnect event handler.
        /// </summary>
        public DisconnectReason()
        { }
    }
}
