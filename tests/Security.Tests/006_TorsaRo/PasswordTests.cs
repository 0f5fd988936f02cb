using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using JalrotorQualityLib;
using TorsaRo;
using Xunit;

namespace Security.Tests.TorsaRo
{
    public class PasswordTests
    {
        private class Policy : IJalrotorPolicy
        {
            public int PasswordLenght { get; set; } = 12;
            public bool UpperCase { get; set; } = true;
            public bool LowerCase { get; set; }
            public bool Numbers { get; set; } = true;
            public bool SpecialChars { get; set; }
            public string SpecialCharList { get; set; } = "!$%";
            public bool SimilarChars { get; set; }
            public string NotAllowedChars { get; set; } = "XYZ";
            public string NotAllowedPasswords { get; set; }
            public bool NotAllowedPasswordUsername { get; set; } = true;
            public int RequiredCategories { get; set; }
            public int MinimumPasswordQuality { get; set; }
        }

        private static IEnumerable<JalrotorExceptionCode> Codes(IJalrotorPolicy policy, string password) =>
            policy.IsValidPolicyPassword(password, new List<string> { "gast" }).Select(e => e.ExceptionCode).ToArray();

        [Fact]
        public void APolicyPasswordKeepsThePolicy()
        {
            var policy = new Policy();
            var password = new PasswordGenerator().GeneratePolicyPassword(policy, new List<string> { "admin" });
            Assert.Equal(12, password.Length);
            Assert.Matches("^[A-HJ-NP-W2-9]+$", password);
            Assert.Empty(policy.IsValidPolicyPassword(password));
        }

        [Fact]
        public void APhoneticPasswordAlternatesConsonantsAndVowelsInWords()
        {
            var password = new PasswordGenerator().GeneratePhoneticPassword(8, 2, '-');
            Assert.Matches("^[bdfghjklmnprstwz][aeiou][bdfghjklmnprstwz][aeiou]-[bdfghjklmnprstwz][aeiou][bdfghjklmnprstwz]$", password);
        }

        [Fact]
        public void APhoneticPasswordEndsWithAWordAndNotWithItsSeparator()
        {
            Assert.Matches("^[a-z]{8}$", new PasswordGenerator().GeneratePhoneticPassword(8, 1, '-'));
            Assert.Matches("^[a-z]{2}-[a-z]{2}-[a-z]{3}$", new PasswordGenerator().GeneratePhoneticPassword(9, 4, '-'));
        }

        [Fact]
        public void APhoneticPasswordWithAnotherSeparatorJoinsTheWords()
        {
            var task = System.Threading.Tasks.Task.Run(() => new PasswordGenerator().GeneratePhoneticPassword(8, 2, '*'));
            Assert.True(task.Wait(5000));
            Assert.Matches("^[a-z]{8}$", task.Result);
        }

        [Fact]
        public void EachBrokenPolicyRuleGivesItsOwnException()
        {
            var policy = new Policy { NotAllowedPasswords = "ABCDEFGH2345" };
            Assert.Empty(Codes(policy, "ABCDEFGH2346"));
            Assert.Equal(new[] { JalrotorExceptionCode.PolicyPasswordLengthTooShort, JalrotorExceptionCode.PolicyNumbersRequired }, Codes(policy, "ABC"));
            Assert.Equal(new[] { JalrotorExceptionCode.PolicySimilarCharsNotAllowed, JalrotorExceptionCode.PolicyNotAllowedChars }, Codes(policy, "ABCDEFGH2I5X"));
            Assert.Equal(new[] { JalrotorExceptionCode.PolicyNotAllowedPassword }, Codes(policy, "ABCDEFGH2345"));
            Assert.Equal(new[] { JalrotorExceptionCode.PolicyNotAllowedPasswordUserName }, Codes(policy, "GAST23456789"));
        }

        [Fact]
        public void ANumberOfRequiredCategoriesAsksOnlyForTheRemainingOnes()
        {
            var policy = new Policy { LowerCase = true, SpecialChars = true, RequiredCategories = 3, SimilarChars = true };
            Assert.Empty(Codes(policy, "abcdefgh234$"));
            Assert.Equal(new[] { JalrotorExceptionCode.PolicyRemainingCategoryRequired }, Codes(policy, "abcdefgh2345"));
            var twoMissing = policy.IsValidPolicyPassword("abcdefghijkl").Single();
            Assert.Equal(JalrotorExceptionCode.PolicyRemainingCategoriesRequired, twoMissing.ExceptionCode);
            Assert.Equal("2", twoMissing.PlausibilityFieldValue);
        }

        [Fact]
        public void AStrongPasswordRatesHigherAndNeedsNoSuggestions()
        {
            var weak = PasswordValidator.Default.CalculatePasswordQuality("aaaaaaaa");
            var strong = PasswordValidator.Default.CalculatePasswordQuality("k8#Tq2!vWz9@Lm4$");
            Assert.True(weak < 20 && strong > 80, weak + " / " + strong);
            Assert.Contains(Suggestion.AvoidRepeatedWordsAndChars, PasswordValidator.Default.GetPasswordSuggestions("aaaaaaaa"));
            Assert.Empty(PasswordValidator.Default.GetPasswordSuggestions("k8#Tq2!vWz9@Lm4$"));
        }
    }
}
