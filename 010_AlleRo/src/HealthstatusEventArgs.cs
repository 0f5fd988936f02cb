/*
 * Event data carrying a server-online flag together with the IHealthStatusService instance it
 * relates to.
 */
using System;

namespace AlleRo
{
    public class HealthstatusEventArgs : EventArgs
    {
        public IHealthStatusService HealthStatusChecker { get; }
        public bool IsServerOnline { get; }

        public HealthstatusEventArgs(IHealthStatusService healthStatusChecker, bool isServerOnline)
        {
            HealthStatusChecker = healthStatusChecker;
            IsServerOnline = isServerOnline;
        }
    }
}
