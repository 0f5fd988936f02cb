using AlleLio.Language;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class PolicyExtensionTests
    {
        private static JalrotorPolicy Policy() => new JalrotorPolicy
        {
            PasswordLenght = 10, UpperCase = true, LowerCase = true, Numbers = false, SpecialChars = true, Space = true, SimilarChars = true,
            NotAllowedPasswordUsername = true, NotAllowedPasswords = "Winter2024!" + System.Environment.NewLine + "Sommer#Sonne",
        };

        [Fact]
        public void PasswordIsCheckedAgainstThePolicyRules()
        {
            var users = new[] { "anna", "bob" };

            Assert.Equal("", Policy().IsValidPassword("Kx#pq-Wm!ZtRv", users));
            Assert.Equal(string.Join(", ", PolicyResource.PolicyCheckPasswordLength, string.Format(PolicyResource.PolicyCheckUsernames, "anna"), PolicyResource.PolicyCheckNumbers),
                Policy().IsValidPassword("ANNA#7", users));
            Assert.Equal(PolicyResource.PolicyCheckNotAllowedPassword, Policy().IsValidPassword("Sommer#Sonne", users));
            Assert.Equal("", ((JalrotorPolicy)null).IsValidPassword("x", users));
        }
    }
}
