namespace AlleRo
{
    public enum JalrotorDiscoveredAccountSourceType
    {
        // WmiClass numbers
        Service = 1,
        WindowsUser = 2,
        ScheduledJob = 3,
        UserDesktop = 4,

        DatabaseServerInstance = 100,
        AzureGraphAPI = 101,
        SSO = 102,

        // AdClass numbers + 10000
        ActiveDirectory = 10000,
        ActiveDirectoryUser = 10001,
        ActiveDirectoryWindowsGroup = 10002
    }
}
