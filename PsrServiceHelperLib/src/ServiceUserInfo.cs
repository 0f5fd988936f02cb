namespace PsrServiceHelperLib
{
    /// <summary>
    /// Database and user, sent as JSON in the user-name field of the service credentials.
    /// </summary>
    public class ServiceUserInfo
    {
        public string Database { get; set; }
        public string Username { get; set; }
    }
}
