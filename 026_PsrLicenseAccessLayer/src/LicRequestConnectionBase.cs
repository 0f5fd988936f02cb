/*
 * Opens a logged-in connection to the license server. CreateConnection builds both proxies and
 * their operation wrappers. InitializeConnection then gets the login salt over the maintenance
 * channel and puts a key derived from password and salt into the request proxy's user-name
 * credentials. It then fetches the encrypted right key and decrypts it with the raw password into
 * UserKey. A null salt, right key or decryption result each raise the same LoginException.
 */
using System;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using PsrServiceHelperLib;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TorsaRo;
using PsrLicenseAccessLayer.Operations;
using PsrLicenseAccessLayer.Proxies;


namespace PsrLicenseAccessLayer
{
  public class LicRequestConnectionBase : IDisposable
  {
    public readonly static ClientSideCertificateValidation ServerCertificateValidation =
      new ClientSideCertificateValidation(false, default(ClientSideCertificateValidation.Modes), null, null, null);
    public JalrotorRsa UserKey;

    protected MaintenanceOperations Maintenance { get; }
    public LicenseRequestOperations LicenseRequests { get; }

    private LicRequestConnectionBase(PsrLicenseMaintenanceProxy maintenanceProxy, PsrLicenseRequestProxy requestProxy)
    {
      Maintenance = new MaintenanceOperations(maintenanceProxy);
      LicenseRequests = new LicenseRequestOperations(Maintenance, requestProxy);
    }

    /// <summary>
    /// Shares the source's operation objects rather than building new ones, so disposing either
    /// connection closes the same proxies; UserKey is not carried over and stays null.
    /// </summary>
    protected LicRequestConnectionBase(LicRequestConnectionBase sourceConnection)
    {
      this.Maintenance = sourceConnection.Maintenance;
      this.LicenseRequests = sourceConnection.LicenseRequests;
    }

    public static LicRequestConnectionBase CreateConnection(LicConnectionArgs args)
    {
      var maintenanceProxy = new PsrLicenseMaintenanceProxy(args, ServerCertificateValidation);
      var requestProxy = new PsrLicenseRequestProxy(args, ServerCertificateValidation);

      var newObject = new LicRequestConnectionBase(maintenanceProxy, requestProxy);
      newObject.InitializeConnection(args.LoginIdentity, args.LoginPassword, requestProxy);

      return newObject;
    }

    public static void SetClientCredentials(ClientCredentials credentials, bool doCheckServerCertificateChain,
      string userName, string userHashBase64)
    {
      if (credentials == null)
      {
        throw new ArgumentNullException(nameof(credentials));
      }

      // ChainTrust when chain checking is requested, otherwise no certificate validation; with
      // Offline, revocation is checked only against cached revocation data.
      credentials.ServiceCertificate.Authentication.CertificateValidationMode =
        doCheckServerCertificateChain?X509CertificateValidationMode.ChainTrust:X509CertificateValidationMode.None;
      credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.Offline;
      credentials.UserName.UserName = userName;
      credentials.UserName.Password = userHashBase64;
    }

    private void InitializeConnection(string loginName, byte[] password, PsrLicenseRequestProxy requestProxy)
    {
      byte[] salt = Maintenance.GetLoginSalt(loginName);
      if (salt == null)
      {
        throw new LoginException("Wrong Logindata!");
      }

      // The user-name password becomes the Base64 of the derived key, not the raw password; it is
      // set before GetEncryptedRightKey makes the first request-channel call.
      using (var pbkdf2 = new JalrotorPbkdf2(password, salt, 100000, 32))
      {
        string hash = Convert.ToBase64String(pbkdf2.Key);
        SetClientCredentials(requestProxy.ClientCredentials, ServerCertificateValidation.DoCheckServerCertificateChain, loginName, hash);
      }

      byte[] encryptedRightKey = LicenseRequests.GetEncryptedRightKey();
      if (encryptedRightKey == null)
      {
        throw new LoginException("Wrong Logindata!");
      }

      // Uses the raw password bytes, not the derived hash; the result is used directly as
      // UserKey's private key.
      byte[] rightKey = JalrotorEncryption.DecryptWithPassword(password, encryptedRightKey);
      if (rightKey == null)
      {
        throw new LoginException("Wrong Logindata!");
      }

      UserKey = new JalrotorRsa()
      {
        PrivateKey = rightKey
      };
    }

    /// <summary>
    /// Maintenance is closed first; LicenseRequests then closes its own proxy and only drops its
    /// reference to Maintenance.
    /// </summary>
    public virtual void Dispose()
    {
      Maintenance?.Dispose();
      LicenseRequests?.Dispose();
    }
  }
}
