/*
 * Sessionless WCF contract for fetching a login's salt and checking that the service answers.
 */
using System.ServiceModel;


namespace PsrLicenseAccessLayer
{
  [ServiceContract(SessionMode = SessionMode.NotAllowed)]
  public interface IPsrLicenseMaintenanceService
  {
    [OperationContract]
    byte[] GetLoginSalt(string loginName);

    [OperationContract]
    void VerifyIsAlive();
  }
}
