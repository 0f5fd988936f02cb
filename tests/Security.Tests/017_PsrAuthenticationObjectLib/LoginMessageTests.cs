using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using MiriTra;
using MtoFido2.Objects;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Enums;
using Xunit;

namespace Security.Tests.AuthenticationObjects
{
    public class LoginMessageTests
    {
        private static string Write<T>(T value)
        {
            var sw = new StringWriter();
            using (var xw = XmlWriter.Create(sw))
                new DataContractSerializer(typeof(T)).WriteObject(xw, value);
            return sw.ToString();
        }

        private static T Read<T>(string xml)
        {
            using (var xr = XmlReader.Create(new StringReader(xml)))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(xr);
        }

        [Fact]
        public void RequirementsResultComesBackWithItsRequirementTypes()
        {
            var password = new PasswordHashCredentialRequirement { PasswordSalt = new byte[] { 1, 2, 3 } };
            password.RequiredFieldsFromUser.Set("password", new AuthenticationField(AuthenticationFieldType.Password, null, true, true));
            AuthenticationResult sent = new PossibleAuthCredentialRequirements
            {
                SessionId = "s1",
                PossibleAuthenticationCredentialRequirements = { password, new AdPasswordCredentialRequirement() }
            };

            var back = Assert.IsType<PossibleAuthCredentialRequirements>(Read<AuthenticationResult>(Write(sent)));

            Assert.Equal("s1", back.SessionId);
            var reqs = back.PossibleAuthenticationCredentialRequirements;
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.IsType<PasswordHashCredentialRequirement>(reqs[0]).PasswordSalt);
            Assert.True(reqs[0].RequiredFieldsFromUser.AuthenticationFields["password"].IsUserInput);
            Assert.IsType<AdPasswordCredentialRequirement>(reqs[1]);
        }

        [Fact]
        public void CredentialComesBackThroughItsBaseWithTheResentFields()
        {
            AuthCredential sent = new PasswordHashCredential { Database = "db", PasswordHash = new byte[] { 9 } };
            sent.RequiredFieldsFromUser.Set("domain", new AuthenticationField(AuthenticationFieldType.Domain, "corp", true, true));

            var back = Assert.IsType<PasswordHashCredential>(Read<AuthCredential>(Write(sent)));

            Assert.Equal("db", back.Database);
            Assert.Equal(new byte[] { 9 }, back.PasswordHash);
            Assert.Equal("corp", back["domain"]);
            Assert.Null(back["missing"]);
        }

        [Fact]
        public void PasswordMechanismAndKeyEncryptionGoByTheirNames()
        {
            Assert.Equal(PasswordAuthMechanism.Radius, Read<PasswordAuthMechanism>(Write(PasswordAuthMechanism.Radius)));
            Assert.Contains(">App<", Write(UserKeyEncryption.App));
        }

        [Fact]
        public void Fido2OptionsGoBackWithTheValuesTheServerSent()
        {
            const string ns = "http://schemas.datacontract.org/2004/07/JalrotorFido2.Objects";
            var options = Read<AssertionOptions>(
                $"<AssertionOptions xmlns=\"{ns}\"><Challenge>AQI=</Challenge></AssertionOptions>");

            var xml = Write<AuthCredential>(new Fido2Credential { AssertionOptions = options });

            Assert.Contains("AQI=</", xml);
        }

        [Fact]
        public void AuthTypeAliasesWriteTheWireNameOfTheirValue()
        {
            var aliases = typeof(AuthTypes).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.GetCustomAttribute<EnumMemberAttribute>() == null).ToList();
            Assert.NotEmpty(aliases);
            foreach (var alias in aliases)
            {
                var value = (AuthTypes)alias.GetValue(null);
                var xml = Write(value);
                var wireName = typeof(AuthTypes).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Single(f => f.GetCustomAttribute<EnumMemberAttribute>() != null && (AuthTypes)f.GetValue(null) == value).Name;
                Assert.Contains(">" + wireName + "<", xml);
                Assert.Equal(value, Read<AuthTypes>(xml));
            }
        }
    }
}
