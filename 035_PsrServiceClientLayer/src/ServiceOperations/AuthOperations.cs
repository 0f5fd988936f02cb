/*
 * Client-side wrapper that forwards authentication calls to the remote service through one shared
 * Connection. Each method wraps a single service call in a lambda and hands it to the connection,
 * which supplies the service object x and returns that call's result. No state is kept here
 * besides the connection. Authenticate<T> picks the matching typed method from the credential's
 * runtime type, and GetServerCertificate turns the service's reply into an X509Certificate2.
 */
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Security.Cryptography.X509Certificates;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class AuthOperations
    {
        /// <summary>
        /// Set once in the constructor and used by every method. The constructor does not check it
        /// for null, so a null connection only fails when a method is first called.
        /// </summary>
        private readonly PsrServiceClientLayer.Service.Connection _connection;

        public AuthOperations(PsrServiceClientLayer.Service.Connection connection)
        {
            _connection = connection;
        }

        public AuthenticationResult GetFirstAuthentication(FirstAuthenticatorRequest request)
        {
            // The request is captured by the lambda and passed on unchanged, and the
            // AuthenticationResult is whatever the auth service call yields.
            return _connection.PsrAuthServiceOperation(x => x.GetFirstAuthentication(request));
        }

        public AuthenticationResult InitializeFirstFactorReset(InitializeFirstFactorResetRequest request)
        {
            return _connection.PsrAuthServiceOperation(x => x.InitializeFirstFactorReset(request));
        }

        public AuthenticationResult ConfigureAuthentication(AuthenticationConfiguration config)
        {
            return _connection.PsrAuthServiceOperation(x => x.ConfigureAuthentication(config));
        }
        /// <summary>
        /// This and the credential methods below all follow the same pattern: one service method
        /// per credential type, called through PsrAuthServiceOperation.
        /// </summary>
        public AuthenticationResult AuthenticatePasswordHash(PasswordHashCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticatePasswordHash(auth));
        }

        public AuthenticationResult AuthenticateAdPassword(AdPasswordCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateAdPassword(auth));
        }

        public AuthenticationResult AuthenticateRadiusToken(RadiusTokenCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateRadiusToken(auth));
        }

        public AuthenticationResult AuthenticatePki(PkiCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticatePki(auth));
        }

        public AuthenticationResult AuthenticateYubico(YubicoOneTimePasswordCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateYubico(auth));
        }

        public AuthenticationResult AuthenticateRsa(RsaSecurIdTokenCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateRsa(auth));
        }

        public AuthenticationResult AuthenticateSafeNet(SafeNetOneTimePasswordCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateSafeNet(auth));
        }

        public AuthenticationResult AuthenticateFido2(Fido2Credential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateFido2(auth));
        }

        public AuthenticationResult AuthenticateSmartCard(SmartCardCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateSmartCard(auth));
        }

        public AuthenticationResult AuthenticateApp(AppCredential auth)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateApp(auth));
        }

        /// <summary>
        /// Reached only by calling it directly, because Authenticate&lt;T&gt; has no case for
        /// AuthenticationUserKeySignatureCredential.
        /// </summary>
        public AuthenticationResult AuthenticateUserKeySignatureCredential(AuthenticationUserKeySignatureCredential credential)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateUserKeySignatureCredential(credential));
        }

        public AuthenticationResult AuthenticateLoginToken(LoginTokenCredential credential)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateLoginToken(credential));
        }

        public AuthenticationResult AuthenticateGoogleAuth(GoogleAuthCredential credential)
        {
            return _connection.PsrAuthServiceOperation(x => x.AuthenticateGoogleAuth(credential));
        }
        
        /// <summary>
        /// Lets a caller holding a credential of unknown concrete type authenticate without
        /// choosing the method itself. For example, a PkiCredential passed as T is routed to
        /// AuthenticatePki.
        /// </summary>
        public AuthenticationResult Authenticate<T>(T auth) where T : OptionallyAuthenticatedRequest
        {
            // Type patterns test the runtime type in order and take the first match, so if one
            // listed type derived from another, the earlier case would win.
            switch (auth)
            {
                case PasswordHashCredential p:
                    return AuthenticatePasswordHash(p);
                case PkiCredential p:
                    return AuthenticatePki(p);
                case YubicoOneTimePasswordCredential p:
                    return AuthenticateYubico(p);
                case RsaSecurIdTokenCredential p:
                    return AuthenticateRsa(p);
                case SafeNetOneTimePasswordCredential p:
                    return AuthenticateSafeNet(p);
                case Fido2Credential p:
                    return AuthenticateFido2(p);
                case SmartCardCredential p:
                    return AuthenticateSmartCard(p);
                case AppCredential p:
                    return AuthenticateApp(p);
                case LoginTokenCredential p:
                    return AuthenticateLoginToken(p);
                case GoogleAuthCredential p:
                    return AuthenticateGoogleAuth(p);
                case AdPasswordCredential p:
                    return AuthenticateAdPassword(p);
                case RadiusTokenCredential p:
                    return AuthenticateRadiusToken(p);
                // Reached for null, since type patterns never match null, and for any credential
                // type not listed above. The caller gets ArgumentOutOfRangeException and no
                // service call is made.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Keyed by database name. The bytes returned by the auth service call are handed back
        /// directly.
        /// </summary>
        public byte[] GetServerPublicKey(string databaseName)
        {
            return _connection.PsrAuthServiceOperation(x => x.GetServerPublicKey(databaseName));
        }

        public byte[] GetUserAdProfilePublicKey(string databaseName, string userName)
        {
            // Needs both the database name and the user name, which are forwarded together in one
            // call.
            return _connection.PsrAuthServiceOperation(x => x.GetUserAdProfilePublicKey(databaseName, userName));
        }

        /// <summary>
        /// Unlike the other methods here, this goes through PsrServiceOperation, not
        /// PsrAuthServiceOperation.
        /// </summary>
        public X509Certificate2 GetServerCertificate()
        {
            var cert = _connection.PsrServiceOperation(x => x.GetServerCertificate());
            // A null reply yields null rather than an exception, so callers must check the result
            // before using the certificate.
            if (cert == null) return null;
            // A new certificate object is built from the reply on every call, so two calls return
            // distinct instances.
            return new X509Certificate2(cert);
        }
    }
}
