/*
 * Forwards server maintenance and status queries to Connection.MaintenanceOperations one to one
 * and returns each result unchanged. It keeps no state and caches nothing, so every call reaches
 * the service.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class MaintenanceHandler : HandlerBase
    {
        public MaintenanceHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        public List<string> GetKnownDatabaseNames()
        {
            return Connection.MaintenanceOperations.GetKnownDatabaseNames();
        }

        /// <summary>
        /// Returns a System.Version, so callers can compare versions with its operators instead of
        /// as text.
        /// </summary>
        public Version GetServerFileVersion()
        {
            return Connection.MaintenanceOperations.GetServerFileVersion();
        }

        public IList<JalrotorSession> GetSessions()
        {
            return Connection.MaintenanceOperations.GetSessions();
        }

        public bool IsOfflineModeDisabled()
        {
            return Connection.MaintenanceOperations.IsOfflineModeDisabled();
        }

        public bool IsSoftwareMaintenanceExpired()
        {
            return Connection.MaintenanceOperations.IsSoftwareMaintenanceExpired();
        }

        public CurrentConnectionInfo GetCurrentConnectionInfo()
        {
            return Connection.MaintenanceOperations.GetCurrentConnectionInfo();
        }

        public bool IsMobileDatabaseEnabled()
        {
            return Connection.MaintenanceOperations.IsMobileDatabaseEnabled();
        }

        /// <summary>
        /// The URL comes back as a plain string; nothing here checks or parses it.
        /// </summary>
        public string GetWebClientUrl()
        {
            return Connection.MaintenanceOperations.GetWebClientUrl();
        }
    }
}
