namespace PsrWpfClient.ViewModel.Profiles
{
    /// <summary>
    /// What the mobile app needs to pair with a session; serialized as JSON into the QR code.
    /// </summary>
    public class MobileProfileData
    {
        public MobileProfileData(string hostIp, string databaseName, string userName)
        {
            HostIp = hostIp;
            DatabaseName = databaseName;
            UserName = userName;
        }

        public string HostIp { get; }

        public string DatabaseName { get; }

        public string UserName { get; }
    }
}
