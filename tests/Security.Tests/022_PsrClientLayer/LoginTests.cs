using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using AlleRo;
using JalrotorStringLib;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Enums;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrAuthServiceLib.PsrAuthService;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrCredentialExchangeLib;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.BindingObjects;
using PsrServiceClientLayer.Authentication.Models;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using Security.Tests.PsrServiceClientLayer;
using Security.Tests.SeltaTra;
using TorsaRo;
using TorsaRo.RSA;
using Xunit;
using ServerField = PsrAuthenticationObjectLib.Authentication.AuthFields.AuthenticationField;

namespace Security.Tests.PsrClientLayer
{
    public class LoginTests
    {
        // The server side of the auth service's login calls and of the user lookup after it, under
        // the wire names of IPsrAuthService and IPsrService.
        [ServiceContract(Name = "IPsrAuthService")]
        public interface IAuthHost
        {
            [OperationContract(Action = "http://tempuri.org/IPsrAuthService/GetFirstAuthentication", ReplyAction = "http://tempuri.org/IPsrAuthService/GetFirstAuthenticationResponse")]
            [ServiceKnownType(typeof(PossibleAuthCredentialRequirements))]
            AuthenticationResult GetFirstAuthentication(FirstAuthenticatorRequest request);

            [OperationContract(Action = "http://tempuri.org/IPsrAuthService/GetServerPublicKey", ReplyAction = "http://tempuri.org/IPsrAuthService/GetServerPublicKeyResponse")]
            byte[] GetServerPublicKey(string databaseName);

            [OperationContract(Action = "http://tempuri.org/IPsrAuthService/AuthenticatePasswordHash", ReplyAction = "http://tempuri.org/IPsrAuthService/AuthenticatePasswordHashResponse")]
            [ServiceKnownType(typeof(AuthenticationUserKeySignatureRequirement))]
            [ServiceKnownType(typeof(AuthenticationResultLoginFailed))]
            AuthenticationResult AuthenticatePasswordHash(PasswordHashCredential credential);

            [OperationContract(Action = "http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredential", ReplyAction = "http://tempuri.org/IPsrAuthService/AuthenticateUserKeySignatureCredentialResponse")]
            [ServiceKnownType(typeof(AuthenticationResultCompleted))]
            [ServiceKnownType(typeof(AuthenticationResultLoginFailed))]
            AuthenticationResult AuthenticateUserKeySignatureCredential(AuthenticationUserKeySignatureCredential credential);
        }

        [ServiceContract(Name = "IPsrService")]
        public interface IUserHost
        {
            [OperationContract(Action = "http://tempuri.org/IPsrService/GetOrganisationUnitUser", ReplyAction = "http://tempuri.org/IPsrService/GetOrganisationUnitUserResponse")]
            JalrotorOrganisationUnitUser GetOrganisationUnitUser(Guid userId);

            [OperationContract(Action = "http://tempuri.org/IPsrService/GetDataBindingByData", ReplyAction = "http://tempuri.org/IPsrService/GetDataBindingByDataResponse")]
            List<JalrotorDataBinding> GetDataBindingByData(Guid dataId, JalrotorEntityObjectType? parentType);

            [OperationContract(Action = "http://tempuri.org/IPsrService/CloseSession", ReplyAction = "http://tempuri.org/IPsrService/CloseSessionResponse")]
            void CloseSession();
        }

        /// <summary>
        /// Checks the password hash, hands out the user's key encrypted with the password, and
        /// completes once the challenge comes back signed with that key.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class AuthHost : IAuthHost, IUserHost
        {
            public const string Password = "Sommer2024!";
            public readonly Guid UserId = Guid.NewGuid();
            private readonly byte[] _salt = JalrotorStringFunc.GetBytes("0123456789abcdef");
            private readonly byte[] _challenge = JalrotorStringFunc.GetBytes("challenge");
            private readonly JalrotorRsa _userRsa = new JalrotorRsa();

            public AuthenticationResult GetFirstAuthentication(FirstAuthenticatorRequest request)
            {
                var requirement = new PasswordHashCredentialRequirement { PasswordSalt = _salt };
                requirement.RequiredFieldsFromUser.Set("password", new ServerField(AuthenticationFieldType.Password, "", true, true));
                var result = new PossibleAuthCredentialRequirements { UserName = request.Username };
                result.PossibleAuthenticationCredentialRequirements.Add(requirement);
                return result;
            }

            public byte[] GetServerPublicKey(string databaseName)
            {
                return new JalrotorRsa().PublicKey;
            }

            public AuthenticationResult AuthenticatePasswordHash(PasswordHashCredential credential)
            {
                var hash = new Rfc2898DeriveBytes(JalrotorStringFunc.GetBytes(Password), _salt, 100000).GetBytes(32);
                if (!hash.SequenceEqual(credential.PasswordHash))
                    return new AuthenticationResultLoginFailed();
                return new AuthenticationUserKeySignatureRequirement
                {
                    SessionId = "session-1",
                    UserKey = JalrotorEncryption.EncryptWithPassword(JalrotorStringFunc.GetBytes(Password), _userRsa.PrivateKey),
                    Challenge = _challenge
                };
            }

            public AuthenticationResult AuthenticateUserKeySignatureCredential(AuthenticationUserKeySignatureCredential credential)
            {
                if (!_userRsa.VerifySignData(_challenge, credential.UserKeyChallengeSignature))
                    return new AuthenticationResultLoginFailed();
                return new AuthenticationResultCompleted { SessionId = "session-1", UserId = UserId, SessionKey = "key", EncryptedRoleRightKey = new Dictionary<Guid, byte[]>() };
            }

            public JalrotorOrganisationUnitUser GetOrganisationUnitUser(Guid userId)
            {
                return new JalrotorOrganisationUnitUser { Id = UserId, UserName = "alice" };
            }

            public List<JalrotorDataBinding> GetDataBindingByData(Guid dataId, JalrotorEntityObjectType? parentType)
            {
                return new List<JalrotorDataBinding>();
            }

            public void CloseSession()
            {
            }
        }

        private static T OpenClient<T>(Func<NetTcpBinding, EndpointAddress, T> create, Uri uri) where T : ICommunicationObject
        {
            var client = create(new NetTcpBinding(SecurityMode.None), new EndpointAddress(uri));
            client.Open();
            return client;
        }

        [Fact]
        public void ALoginRunsThroughTheFlowToAuthenticatedAgainstTheAuthHost()
        {
            AuthenticationFlow.SmartCardMonitorInstance = null;
            CurrentSession.OnSessionIdRequest = () => new SessionId("login");
            new LoginModel();

            // Mono's net.tcp listener does not share a port between two endpoints.
            var authUri = new Uri($"net.tcp://localhost:{WebSocketExchangeTests.FreePort()}/psrAuthService/");
            var userUri = new Uri($"net.tcp://localhost:{WebSocketExchangeTests.FreePort()}/psrService/");
            var authHost = new AuthHost();
            var host = new ServiceHost(authHost);
            host.AddServiceEndpoint(typeof(IAuthHost), new NetTcpBinding(SecurityMode.None), authUri);
            host.AddServiceEndpoint(typeof(IUserHost), new NetTcpBinding(SecurityMode.None), userUri);
            host.Open();
            var connection = TestConnection.Create();
            try
            {
                // What Connection.CreateConnection would build against the server, with clients without message security.
                typeof(Connection).GetMethod("InitializeOperations", TestConnection.Private).Invoke(connection, null);
                TestConnection.Set(typeof(global::PsrClientLib.ClientConnectionBase), connection, "_psrAuthService", OpenClient((b, a) => new PsrAuthServiceClient(b, a), authUri));
                TestConnection.Set(typeof(global::PsrClientLib.ClientConnectionBase), connection, "_psrService", OpenClient((b, a) => new PsrServiceClient(b, a), userUri));
                var flow = new AuthenticationFlow(new AuthenticationFlowConfig());
                TestConnection.Set(typeof(AuthenticationFlow), flow, "_connection", connection);

                var password = (DynamicFillableAuthentication)flow.GetNextRequirement().PossibleRequirements.Single();
                password.Fields.Single(f => f.Key == "password").Value = AuthHost.Password;
                flow.Authenticate(password);

                Assert.Null(flow.GetNextRequirement());
                Assert.True(flow.IsAuthenticated);
                Assert.Equal(authHost.UserId, flow.AuthenticatedLoginData.UserId);
                Assert.Equal("alice", connection.CurrentUser.UserName);
            }
            finally
            {
                connection.Dispose();
                host.Close();
            }
        }

        [Fact]
        public void ASessionCreatedAfterTheLoginReportsLoggedIn()
        {
            var sessionId = new SessionId(Guid.NewGuid().ToString());
            CurrentSession.OnSessionIdRequest = () => sessionId;
            CurrentSession.CreateSession(sessionId, ApplicationType.Wpf, new ClientSettings(), () => { }, () => null);
            CredentialsExchangeController.Initialize(null, null, Guid.NewGuid(), "Test", "1");
            var connection = TestConnection.Create();
            connection.SessionId = sessionId.Id;
            try
            {
                try
                {
                    new LoginModel().CreateNewHandlerSessionFromAuthenticationData(new AuthenticatedLoginData { Connection = connection });
                }
                catch (TypeLoadException)
                {
                    // The session's handlers hold WPF image types, which Mono cannot load.
                }

                Assert.Equal(LoginStatus.LoggedIn, CredentialsExchangeController.Instance.GetCurrentLoginStatus()[new UserLogin("TestDb", "alice")]);
            }
            finally
            {
                connection.Dispose();
            }
        }

        [Fact]
        public void ANewClientSettingsHasTheSsoPortDefaults()
        {
            var settings = new ClientSettings();

            Assert.Equal(52120, settings.SsoPort);
            Assert.Equal(52130, settings.SsoPortRangeStart);
            Assert.Equal(53130, settings.SsoPortRangeEnd);
            Assert.True(settings.SsoFillAutomatically);
        }
    }
}
