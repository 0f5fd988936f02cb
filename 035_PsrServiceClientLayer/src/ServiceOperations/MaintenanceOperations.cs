/*
 * Queries server maintenance state. GetSessions and GetCurrentConnectionInfo go through
 * PsrServiceOperation like the other operation classes. The rest call PsrMaintenanceService
 * directly, first asking HealthStatusChecker, when one is set, to check server status with two
 * null arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class MaintenanceOperations
  {
    private readonly Connection _connection;

    public MaintenanceOperations(Connection connection)
    {
      _connection = connection;
    }

    public List<string> GetKnownDatabaseNames()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return _connection.PsrMaintenanceService.GetKnownDatabaseNames().ToList();
    }

    public Version GetServerFileVersion()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return Version.Parse(_connection.PsrMaintenanceService.GetServerFileVersion());
    }

    public IList<JalrotorSession> GetSessions()
    {
      return _connection.PsrServiceOperation(service => service.GetSessions());
    }

    /// <summary>
    /// If PsrMaintenanceService is null, this returns true. In the same case
    /// IsMobileDatabaseEnabled returns false and GetWebClientUrl returns null.
    /// </summary>
    public bool IsOfflineModeDisabled()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return _connection.PsrMaintenanceService?.IsOfflineModeDisabled() ?? true;
    }

    public bool IsSoftwareMaintenanceExpired()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return _connection.HealthStatusChecker?.IsSoftwareMaintenanceExpired() ?? false;
    }

    public CurrentConnectionInfo GetCurrentConnectionInfo()
    {
      return _connection.PsrServiceOperation(service => service.GetCurrentConnectionInfo());
    }

    public bool IsMobileDatabaseEnabled()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return _connection.PsrMaintenanceService?.IsMobileSynchronisationEnabled() ?? false;
    }

    public string GetWebClientUrl()
    {
      _connection.HealthStatusChecker?.CheckServerStatus(null, null);
      return _connection.PsrMaintenanceService?.GetWebClientUrl();
    }
  }
}
