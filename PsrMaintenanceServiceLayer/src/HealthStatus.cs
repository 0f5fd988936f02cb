using System;
using System.ServiceModel;
using AlleRo;
using PsrMaintenanceServiceLayer.PsrMaintenanceService;

namespace PsrMaintenanceServiceLayer
{
    /// <summary>
    /// Keeps the maintenance client of one connection and checks that the server answers. Every check
    /// reports its result through ConnectionStatus; a failed check throws after reporting.
    /// </summary>
    public class HealthStatus : IHealthStatusService, IDisposable
    {
        private readonly Func<PsrMaintenanceServiceClient> _getMaintenanceService;
        private readonly object _checkLock = new object();

        public HealthStatus(string hostIp, string databaseName, Func<PsrMaintenanceServiceClient> getMaintenanceService)
        {
            HostIp = hostIp;
            DatabaseName = databaseName;
            _getMaintenanceService = getMaintenanceService;
        }

        public event EventHandler<HealthstatusEventArgs> ConnectionStatus;

        public event EventHandler CredentialsBecameInvalid;

        public string HostIp { get; }

        public string DatabaseName { get; }

        public bool IsServerOnline { get; private set; }

        public PsrMaintenanceServiceClient MaintenanceService { get; private set; }

        public void CheckServerStatus(object sender, EventArgs e)
        {
            CheckServerStatus();
        }

        /// <summary>
        /// An open client is asked for the server version; a closed, faulted or dropped one is built
        /// again through the factory, which opens it with SetDatabase.
        /// </summary>
        public void CheckServerStatus()
        {
            bool isOnline = false;
            try
            {
                lock (_checkLock)
                {
                    if (MaintenanceService != null && MaintenanceService.State == CommunicationState.Opened)
                    {
                        try
                        {
                            MaintenanceService.GetServerFileVersion();
                            isOnline = true;
                            return;
                        }
                        catch (CommunicationException)
                        {
                        }
                    }

                    MaintenanceService = _getMaintenanceService();
                    isOnline = true;
                }
            }
            finally
            {
                IsServerOnline = isOnline;
                ConnectionStatus?.Invoke(this, new HealthstatusEventArgs(this, isOnline));
            }
        }

        public bool IsSoftwareMaintenanceExpired()
        {
            return MaintenanceService?.IsSoftwareMaintenanceExpired() ?? false;
        }

        public void TriggerCredentialsBecameInvalid()
        {
            CredentialsBecameInvalid?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Closes the maintenance client; a faulted one is aborted.
        /// </summary>
        public void Dispose()
        {
            try
            {
                MaintenanceService?.Close();
            }
            catch (Exception)
            {
                MaintenanceService?.Abort();
            }

            MaintenanceService = null;
        }
    }
}
