/*
 * Holds a snapshot of the current server connection for a popup. Refresh pulls the connection info
 * from the maintenance handler and copies its address, host name, connection time and latency into
 * change-notifying properties. When the handler returns null, the previous values stay.
 * ConnectionTime is derived from the UTC value and is notified together with it.
 */
using System;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;

namespace PsrClientLayer.Models
{
    public class ConnectionQualityPopupModel : PsrModelBase
    {
        private string _serverIpAddress;
        private string _serverHostName;
        private DateTime _connectionTimeUtc;
        private int _latency;

        public void Refresh()
        {
            var info = Session.MaintenanceHandler.GetCurrentConnectionInfo();

            if (info == null)
            {
                return;
            }

            ServerIpAddress = info.ServerIpAdress;
            ServerHostName = info.ServerHostName;
            ConnectionTimeUtc = info.ConnectionTimeUtc;
            Latency = info.Latency;
        }

        public string ServerIpAddress
        {
            get => _serverIpAddress;
            set => SetProperty(ref _serverIpAddress, value);
        }

        public string ServerHostName
        {
            get => _serverHostName;
            set => SetProperty(ref _serverHostName, value);
        }

        public DateTime ConnectionTimeUtc
        {
            get => _connectionTimeUtc;
            set
            {
                SetProperty(ref _connectionTimeUtc, value);
                // ConnectionTime has no backing field, so raising its change here keeps bindings
                // to the local time in step; it is raised even when the UTC value did not change.
                OnPropertyChanged(nameof(ConnectionTime));
            }
        }

        /// <summary>
        /// Converts to local time for display; a value whose Kind is already Local is returned
        /// unchanged.
        /// </summary>
        public DateTime ConnectionTime => ConnectionTimeUtc.ToLocalTime();

        public int Latency
        {
            get => _latency;
            set => SetProperty(ref _latency, value);
        }
    }
}
