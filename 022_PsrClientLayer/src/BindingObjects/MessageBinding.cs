using PsrClientLayer.Enums;
using QuaveVia.AdditionalObjects;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Message shown in the toolbar: a licence hint or a message pushed by the server.
    /// </summary>
    public class MessageBinding
    {
        public MessageBinding()
        {
        }

        /// <summary>
        /// A server message reports a fault that needs action, so it is shown as a warning.
        /// </summary>
        public MessageBinding(ServerMessage serverMessage)
        {
            ServerMessage = serverMessage;
            Message = serverMessage.Message;
            MessageType = MessageType.Warning;
        }

        public ServerMessage ServerMessage { get; }

        public MessageType MessageType { get; set; }

        public string Message { get; set; }
    }
}
