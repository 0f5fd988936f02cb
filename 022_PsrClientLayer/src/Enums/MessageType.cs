namespace PsrClientLayer.Enums
{
    /// <summary>
    /// Weight of a message shown in the toolbar.
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning
    }
}
