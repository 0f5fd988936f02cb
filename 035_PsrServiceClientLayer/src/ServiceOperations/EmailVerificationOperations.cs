/*
 * Forwards three email-verification calls to the service through the shared Connection; each
 * lambda has a statement body and returns no value, so these methods return nothing.
 */
using System;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class EmailVerificationOperations
  {
    private readonly Connection _connection;

    public EmailVerificationOperations(Connection connection)
    {
      _connection = connection;
    }

    /// <summary>
    /// All four strings are passed on unchanged; none is checked here.
    /// </summary>
    public void SetEmailVerification(string email, string payload, string signature, string nonce)
    {
      _connection.PsrServiceOperation(pc => { pc.SetEmailVerification(email, payload, signature, nonce); });
    }

    public void CheckEmailVerification(Guid userId)
    {
      _connection.PsrServiceOperation(pc => { pc.CheckEmailVerification(userId); });
    }

    public void StartEmailVerification(Guid userId)
    {
      _connection.PsrServiceOperation(pc => { pc.StartEmailVerification(userId); });
    }
  }
}
