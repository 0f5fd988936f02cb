namespace QuaveVia.AdditionalObjects
{
    /// <summary>
    /// Message the server pushes on the realtime channel "ServerMessage"; Message is a resource key
    /// such as "MessageDatabaseHasError".
    /// </summary>
    public class ServerMessage
    {
        public string Message { get; set; }
    }
}
