/*
 * Sessionless WCF contract for license work: listing licenses, activating or deactivating a
 * container against a system hash, fetching license bytes and the encrypted right key, and a
 * liveness check.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using PsrLicenseLib;


namespace PsrLicenseAccessLayer
{
  [ServiceContract(SessionMode = SessionMode.NotAllowed)]
  public interface IPsrLicenseRequestService
  {
    [OperationContract]
    List<LicenseInfo> GetLicenseInfoList();

    [OperationContract]
    SystemInfoHashTypes GetActivateLicenseHashTypes(Guid containerId);

    [OperationContract]
    byte[] ActivateLicense(Guid containerId, SystemInfoHash systemInfoHash);

    [OperationContract]
    void DeactivateLicense(Guid containerId, SystemInfoHash systemInfoHash);

    /// <summary>
    /// offlineLicenze is passed through unchanged; ActivateAndGetLicense sends true and GetLicense
    /// sends false.
    /// </summary>
    [OperationContract]
    byte[] GetLicense(Guid containerId, SystemInfoHash systemInfoHash, PsrLicenseSystemInfo systemInfo, bool offlineLicenze);

    [OperationContract]
    byte[] GetEncryptedRightKey();

    [OperationContract]
    void VerifyIsAlive();
  }
}
