/*
 * Thin wrapper that forwards salt lookups and liveness checks to the maintenance proxy; after the
 * first Dispose, further Dispose calls do nothing.
 */
using System;
using PsrLicenseAccessLayer.Proxies;


namespace PsrLicenseAccessLayer.Operations
{
  public class MaintenanceOperations : IDisposable
  {
    private PsrLicenseMaintenanceProxy _proxy;

    public MaintenanceOperations(PsrLicenseMaintenanceProxy proxy)
    {
      _proxy = proxy;
    }

    public byte[] GetLoginSalt(string loginName)
    {
      return _proxy.GetLoginSalt(loginName);
    }

    public void VerifyIsAlive()
    {
      _proxy.VerifyIsAlive();
    }

    public void Dispose()
    {
      _proxy?.Close();
      _proxy = null;
    }
  }
}
