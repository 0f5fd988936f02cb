/*
 * Client-side license operations over the request proxy. Each call first makes a liveness call on
 * the maintenance service, so an exception there stops the request. Hardware-bound calls build a
 * SystemInfoHash from the config database connection string or from a supplied Base64 hash, and
 * send it with the container id. Activation replies are decrypted into a private key, using a
 * password made from the hash parts the server names.
 */
using System;
using System.Collections.Generic;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorStringLib;
using PsrLicenseAccessLayer.Proxies;
using PsrLicenseLib;


namespace PsrLicenseAccessLayer.Operations
{
  public class LicenseRequestOperations : IDisposable
  {
    private PsrLicenseRequestProxy _proxy;
    private MaintenanceOperations _maintenance;

    internal LicenseRequestOperations(MaintenanceOperations maintenance, PsrLicenseRequestProxy proxy)
    {
      _maintenance = maintenance;
      _proxy = proxy;
    }

    public List<LicenseInfo> GetLicenseInfoList()
    {
      _maintenance.VerifyIsAlive();
      return _proxy.GetLicenseInfoList();
    }

    public JalrotorRsa ActivateLicense(string configDbConnectionString, Guid licenseContainerId)
    {
      _maintenance.VerifyIsAlive();
      var sysInfoHash = new SystemInfoHash();
      sysInfoHash.FillSystemInfoHash(configDbConnectionString);
      var result = _proxy.ActivateLicense(licenseContainerId, sysInfoHash);

      // A null reply is returned as null, and GetActivateLicenseHashTypes is then never called.
      if (result == null)
      {
        return null;
      }

      var hashTypes =
        _proxy.GetActivateLicenseHashTypes(licenseContainerId);

      // The password is the bytes of the hash string built from only the types the server names
      // for this container; a different selection gives a different password.
      var decryptedResult =
        JalrotorEncryption.DecryptWithPassword(JalrotorStringFunc.GetBytes(sysInfoHash.HashFromTypes(hashTypes)), result);
      var userKey = new JalrotorRsa
      {
        PrivateKey = decryptedResult
      };

      return userKey;
    }

    public void DeactivateLicense(string configDbConnectionString, Guid licenseContainerId)
    {
      _maintenance.VerifyIsAlive();
      var sysInfoHash = new SystemInfoHash();
      sysInfoHash.FillSystemInfoHash(configDbConnectionString);
      _proxy.DeactivateLicense(licenseContainerId, sysInfoHash);
    }

    public byte[] GetLicense(string configDbConnectionString, Guid licenseContainerId, PsrLicenseSystemInfo systemInfo)
    {
      // Here the hash is filled before the liveness check, and the license bytes are returned
      // still encrypted.
      SystemInfoHash sysInfoHash = new SystemInfoHash();
      sysInfoHash.FillSystemInfoHash(configDbConnectionString);

      _maintenance.VerifyIsAlive();
      var enc = _proxy.GetLicense(licenseContainerId, sysInfoHash, systemInfo, false);
      return enc;
    }

    public byte[] ActivateAndGetLicense(Guid licenseContainerId, string base64SystemHash, PsrLicenseSystemInfo systemInfo)
    {
      _maintenance.VerifyIsAlive();
      var sysInfoHash = new SystemInfoHash(base64SystemHash);
      var result = _proxy.ActivateLicense(licenseContainerId, sysInfoHash);

      if (result == null)
      {
        return null;
      }

      var hashTypes = _proxy.GetActivateLicenseHashTypes(licenseContainerId);

      var decryptedResult = JalrotorEncryption.DecryptWithPassword(JalrotorStringFunc.GetBytes(sysInfoHash.HashFromTypes(hashTypes)), result);
      var userKey = new JalrotorRsa
      {
        PrivateKey = decryptedResult
      };

      _maintenance.VerifyIsAlive();
      // Requested as an offline license. The reply is decrypted with the new private key and the
      // same hash, then re-encrypted by PsrLicense.ToByteArray under a one-hour timed key taken
      // from base64SystemHash.
      var enc = _proxy.GetLicense(licenseContainerId, sysInfoHash, systemInfo, true);
      
      return PsrLicense.ToByteArray(PsrLicense.FromByteArray(sysInfoHash, enc, userKey.PrivateKey), base64SystemHash);
    }

    public byte[] GetEncryptedRightKey()
    {
      _maintenance.VerifyIsAlive();
      return _proxy.GetEncryptedRightKey();
    }

    /// <summary>
    /// Closes only the request proxy; the shared MaintenanceOperations is left open. Later calls
    /// fail on the null fields.
    /// </summary>
    public void Dispose()
    {
      _proxy?.Close();
      _proxy = null;
      _maintenance = null;
    }
  }
}
