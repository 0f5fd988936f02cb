namespace AlleRo
{
    /// <summary>
    /// WMI classes the discovery reads; numbered like the matching JalrotorDiscoveredAccountSourceType.
    /// </summary>
    public enum WmiClass
    {
        Win32Service = 1,
        WindowsUserAccount = 2,
        Win32ScheduledJob = 3,
        Win32UserDesktop = 4
    }
}
