using System.ServiceModel;
using System.ServiceModel.Description;
using JalrotorExceptionLib.Extensions;
using JalrotorStringLib;
using PsrServiceHelperLib;


namespace PsrLicenseAccessLayer.Proxies
{
  public class PsrLicenseMaintenanceProxy : ClientBase<IPsrLicenseMaintenanceService>,
    IPsrLicenseMaintenanceService
  {
    public PsrLicenseMaintenanceProxy(LicConnectionArgs args, ClientSideCertificateValidation certValidation)
      : base(
        ServiceClientHelper.CreateServiceHttpsBinding(false, args.Proxy),
        ServiceClientHelper.CreateServiceAddress(args.LicenseHostAdress,
          "https://{0}:" + args.LicenseHostPort + "/" + nameof(IPsrLicenseMaintenanceService) + "/",
          certValidation))
    {
      // Proxy credentials are set only for an explicit non-Windows proxy that has a non-blank
      // identity and a password; the password bytes are converted to text.
      if (args.Proxy != null && !args.Proxy.UseWindowsProxy && ClientCredentials != null)
      {
        if (!string.IsNullOrWhiteSpace(args.Proxy?.ProxyIdentity) && args.Proxy.ProxyPassword != null)
        {
          ClientCredentials.UserName.UserName = args.Proxy.ProxyIdentity;
          ClientCredentials.UserName.Password = JalrotorStringFunc.GetText(args.Proxy.ProxyPassword);
        }
      }

      ChannelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());
    }

    public byte[] GetLoginSalt(string loginName)
    {
      return Channel.GetLoginSalt(loginName);
    }

    public void VerifyIsAlive()
    {
      Channel.VerifyIsAlive();
    }
  }

}
