/*
 * Internal WCF client for the request contract, and each method hands its call straight to Channel
 * without checks. It builds its HTTPS binding with true where the maintenance proxy passes false.
 * Its address path ends in IPsrLicenseRequestService.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using JalrotorExceptionLib.Extensions;
using JalrotorStringLib;
using PsrLicenseLib;
using PsrServiceHelperLib;


namespace PsrLicenseAccessLayer.Proxies
{
  internal class PsrLicenseRequestProxy : ClientBase<IPsrLicenseRequestService>, IPsrLicenseRequestService
  {
    public PsrLicenseRequestProxy(LicConnectionArgs args, ClientSideCertificateValidation certValidation)
      : base(
        ServiceClientHelper.CreateServiceHttpsBinding(true, args.Proxy),
        ServiceClientHelper.CreateServiceAddress(args.LicenseHostAdress,
          "https://{0}:" + args.LicenseHostPort + "/" + nameof(IPsrLicenseRequestService) + "/", certValidation))
    {
      // These proxy credentials go into the same UserName slot that
      // LicRequestConnectionBase.SetClientCredentials later overwrites with the login name and
      // derived key.
      if (args.Proxy != null && !args.Proxy.UseWindowsProxy && ClientCredentials != null)
      {
        if (!string.IsNullOrWhiteSpace(args.Proxy?.ProxyIdentity) && args.Proxy.ProxyPassword != null)
        {
          ClientCredentials.UserName.UserName = args.Proxy.ProxyIdentity;
          ClientCredentials.UserName.Password = JalrotorStringFunc.GetText(args.Proxy.ProxyPassword);
        }
      }

      // Added in the constructor so the behavior is on the endpoint before the first call creates
      // the channel.
      ChannelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());
    }

    public List<LicenseInfo> GetLicenseInfoList()
    {
      return Channel.GetLicenseInfoList();
    }

    public SystemInfoHashTypes GetActivateLicenseHashTypes(Guid containerId)
    {
      return Channel.GetActivateLicenseHashTypes(containerId);
    }

    public byte[] ActivateLicense(Guid containerId, SystemInfoHash systemInfoHash)
    {
      return Channel.ActivateLicense(containerId, systemInfoHash);
    }

    public void DeactivateLicense(Guid containerId, SystemInfoHash systemInfoHash)
    {
      Channel.DeactivateLicense(containerId, systemInfoHash);
    }

    public byte[] GetLicense(Guid containerId, SystemInfoHash systemInfoHash, PsrLicenseSystemInfo systemInfo, bool offlineLicenze)
    {
      return Channel.GetLicense(containerId, systemInfoHash, systemInfo, offlineLicenze);
    }

    public byte[] GetEncryptedRightKey()
    {
      return Channel.GetEncryptedRightKey();
    }

    public void VerifyIsAlive()
    {
      Channel.VerifyIsAlive();
    }
  }
}
