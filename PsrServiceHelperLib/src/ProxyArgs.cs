namespace PsrServiceHelperLib
{
    /// <summary>
    /// Web proxy for the licence server connection.
    /// </summary>
    public class ProxyArgs
    {
        public bool UseWindowsProxy { get; set; }
        public string ProxyAddress { get; set; }
        public string ProxyIdentity { get; set; }
        public byte[] ProxyPassword { get; set; }
    }
}
