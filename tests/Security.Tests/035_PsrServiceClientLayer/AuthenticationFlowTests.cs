using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using JalrotorExceptionLib;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Enums;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.BindingObjects;
using PsrServiceClientLayer.Service;
using TorsaRo;
using Xunit;
using FormField = PsrServiceClientLayer.Authentication.BindingObjects.AuthenticationField;
using ServerField = PsrAuthenticationObjectLib.Authentication.AuthFields.AuthenticationField;

namespace Security.Tests.PsrServiceClientLayer
{
    /// <summary>
    /// The flow is given a connection and the server's last answer as its recorded step, since the
    /// auth service cannot be reached here.
    /// </summary>
    public class AuthenticationFlowTests : IDisposable
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("0123456789abcdef");
        private readonly Connection _connection = TestConnection.Create();
        private readonly AuthenticationFlow _flow = new AuthenticationFlow(new AuthenticationFlowConfig());

        public AuthenticationFlowTests()
        {
            TestConnection.Set(typeof(AuthenticationFlow), _flow, "_connection", _connection);
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private AuthenticationRequirements NextAfter(AuthenticationResult serverAnswer)
        {
            var steps = (List<AuthenticationResult>)typeof(AuthenticationFlow).GetField("_authenticationSteps", TestConnection.Private).GetValue(_flow);
            steps.Add(serverAnswer);
            return _flow.GetNextRequirement();
        }

        private T Build<T>(string method, params object[] args)
        {
            try
            {
                return (T)typeof(AuthenticationFlow).GetMethod(method, TestConnection.Private).Invoke(_flow, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private static PasswordHashCredentialRequirement PasswordRequirement()
        {
            var requirement = new PasswordHashCredentialRequirement { PasswordSalt = Salt };
            requirement.RequiredFieldsFromUser.Set("password", new ServerField(AuthenticationFieldType.Password, "", true, true));
            requirement.RequiredFieldsFromUser.Set("device", new ServerField(AuthenticationFieldType.Token, "pc-1", false, true));
            return requirement;
        }

        private static byte[] Pbkdf2(string password, byte[] salt)
        {
            return new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, 100000).GetBytes(32);
        }

        [Fact]
        public void CredentialRequirementsBecomeFormsWithTheUserInputFieldsOnly()
        {
            var answer = new PossibleAuthCredentialRequirements { UserName = "alice" };
            answer.PossibleAuthenticationCredentialRequirements.Add(PasswordRequirement());
            answer.PossibleAuthenticationCredentialRequirements.Add(new GoogleAuthCredentialRequirement());

            var next = NextAfter(answer);

            Assert.False(next.IsConfiguration);
            Assert.Equal("alice", next.UserName);
            Assert.Equal(new[] { "PasswordHashCredentialRequirement", "GoogleAuthCredentialRequirement" }, next.PossibleRequirements.Select(r => r.AuthType));
            Assert.Equal("password", ((DynamicFillableAuthentication)next.PossibleRequirements[0]).Fields.Single().Key);
        }

        [Fact]
        public void APasswordChangeRequirementBecomesTheChangePasswordForm()
        {
            var answer = new PossibleAuthConfigurationRequirements();
            answer.PossibleAuthenticationConfigurationRequirements.Add(new PasswordHashAuthConfigurationRequirement { PasswordQualityLevel1Percentage = 30 });

            var next = NextAfter(answer);

            Assert.True(next.IsConfiguration);
            var form = Assert.IsType<FillableChangePasswordAuthentication>(next.PossibleRequirements.Single());
            Assert.Equal(30, form.QualityLevel1);
        }

        [Fact]
        public void ACompletedLoginNeedsNothingMoreAndAnEmptyListIsRefused()
        {
            Assert.Null(NextAfter(new AuthenticationResultCompleted()));

            _flow.RestartAuthentication();
            Assert.Throws<JalrotorException>(() => NextAfter(new PossibleAuthCredentialRequirements()));
        }

        [Fact]
        public void ATypedPasswordIsSentAsItsPbkdf2HashWithTheServerSalt()
        {
            var form = new DynamicFillableAuthentication
            {
                AuthType = nameof(PasswordHashCredentialRequirement),
                Fields = new List<FormField> { new() { Key = "password", Value = "Sommer2024!" } }
            };

            var credential = Build<PasswordHashCredential>("CreateAuthCredentialFromRequirementAndFill", PasswordRequirement(), form);

            Assert.Equal(Pbkdf2("Sommer2024!", Salt), credential.PasswordHash);
            Assert.Equal("TestDb", credential.Database);
        }

        [Fact]
        public void ANewPasswordIsSentAsHashAndSaltAndReencryptsTheUserKey()
        {
            byte[] userKey = Encoding.UTF8.GetBytes("private user key");
            TestConnection.Set(typeof(AuthenticationFlow), _flow, "_userKey", userKey);
            var form = new FillableChangePasswordAuthentication { NewPassword = "Winter2025?", NewPasswordRepetition = "Winter2025?" };

            var config = Build<PasswordHashAuthConfiguration>("CreateAuthConfigFromRequirementAndFill", new PasswordHashAuthConfigurationRequirement(), form);

            Assert.Equal(16, config.PasswordSalt.Length);
            Assert.Equal(Pbkdf2("Winter2025?", config.PasswordSalt), config.PasswordHash);
            Assert.Equal(userKey, JalrotorEncryption.DecryptWithPassword(Encoding.UTF8.GetBytes("Winter2025?"), config.UserKey));

            form.NewPasswordRepetition = "other";
            Assert.Throws<JalrotorException>(() => Build<PasswordHashAuthConfiguration>("CreateAuthConfigFromRequirementAndFill", new PasswordHashAuthConfigurationRequirement(), form));
        }
    }
}
