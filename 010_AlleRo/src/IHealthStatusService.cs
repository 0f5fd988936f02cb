using System;

namespace AlleRo
{
    /// <summary>
    /// Watches whether the server is reachable and reports each change through ConnectionStatus.
    /// </summary>
    public interface IHealthStatusService
    {
        bool IsServerOnline { get; }

        event EventHandler<HealthstatusEventArgs> ConnectionStatus;

        void CheckServerStatus(object sender, EventArgs e);
    }
}
