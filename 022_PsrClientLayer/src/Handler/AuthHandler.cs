/*
 * Gives one session access to authentication calls. Each method passes its arguments unchanged to
 * the AuthOperations of the Connection handed to the constructor and returns what that object
 * returns. Nothing here checks input, caches results or keeps state, so any validation or error
 * comes from AuthOperations. SessionId and Connection are held by HandlerBase.
 */
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrServiceClientLayer.Service;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Security.Cryptography.X509Certificates;

namespace PsrClientLayer.Handler
{
  internal class AuthHandler : HandlerBase
  {
    public AuthHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
    {

    }

    public AuthenticationResult GetFirstAuthenticator(FirstAuthenticatorRequest request)
    {
      return this.Connection.AuthOperations.GetFirstAuthentication(request);
    }

    /// <summary>
    /// The generic parameter only limits callers to AuthCredential subtypes. The credential itself
    /// is forwarded as it is.
    /// </summary>
    public AuthenticationResult Authenticate<T>(T auth) where T : AuthCredential
    {
      return this.Connection.AuthOperations.Authenticate(auth);
    }

    public AuthenticationResult ConfigureAuthentication(AuthenticationConfiguration config)
    {
      return this.Connection.AuthOperations.ConfigureAuthentication(config);
    }

    public X509Certificate2 GetServerCertificate()
    {
      return this.Connection.AuthOperations.GetServerCertificate();
    }

    public byte[] GetServerPublicKey(string databaseName)
    {
      return this.Connection.AuthOperations.GetServerPublicKey(databaseName);
    }

    public byte[] GetUserAdProfilePublicKey(string databaseName, string userName)
    {
      return this.Connection.AuthOperations.GetUserAdProfilePublicKey(databaseName, userName);
    }
  }
}
