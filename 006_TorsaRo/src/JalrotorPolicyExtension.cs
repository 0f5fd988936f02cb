using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;

namespace TorsaRo
{
    public static class JalrotorPolicyExtension
    {
        private static readonly char[] SimilarChars = { 'i', 'I', 'l', '1', 'O', '0' };

        /// <summary>
        /// One plausibility exception for each rule of the policy that the password breaks; empty
        /// when it keeps them all.
        /// </summary>
        public static List<JalrotorExceptionPlausibility> IsValidPolicyPassword(this IJalrotorPolicy policy, string password, List<string> userNames = null)
        {
            var exceptions = new List<JalrotorExceptionPlausibility>();
            void Add(JalrotorExceptionCode code, string value = null) =>
                exceptions.Add(new JalrotorExceptionPlausibility("IsValidPolicyPassword: " + code, code) { PlausibilityFieldValue = value });

            password = password ?? string.Empty;
            if (password.Length < policy.PasswordLenght)
            {
                Add(JalrotorExceptionCode.PolicyPasswordLengthTooShort);
            }

            var categories = new List<Tuple<bool, Func<char, bool>, JalrotorExceptionCode>>
            {
                Tuple.Create(policy.UpperCase, (Func<char, bool>)char.IsUpper, JalrotorExceptionCode.PolicyUpperCaseRequired),
                Tuple.Create(policy.LowerCase, (Func<char, bool>)char.IsLower, JalrotorExceptionCode.PolicyLowerCaseRequired),
                Tuple.Create(policy.Numbers, (Func<char, bool>)char.IsDigit, JalrotorExceptionCode.PolicyNumbersRequired),
                Tuple.Create(policy.SpecialChars, (Func<char, bool>)(c => !char.IsLetterOrDigit(c)), JalrotorExceptionCode.PolicySpecialCharsRequired),
            }.Where(c => c.Item1).ToList();
            var missing = categories.Where(c => !password.Any(c.Item2)).ToList();
            var required = policy.RequiredCategories <= 0 ? categories.Count : Math.Min(policy.RequiredCategories, categories.Count);
            var remaining = required - (categories.Count - missing.Count);
            if (remaining > 0 && required == categories.Count)
            {
                missing.ForEach(c => Add(c.Item3));
            }
            else if (remaining == 1)
            {
                Add(JalrotorExceptionCode.PolicyRemainingCategoryRequired);
            }
            else if (remaining > 1)
            {
                Add(JalrotorExceptionCode.PolicyRemainingCategoriesRequired, remaining.ToString());
            }

            if (!policy.SimilarChars && password.IndexOfAny(SimilarChars) >= 0)
            {
                Add(JalrotorExceptionCode.PolicySimilarCharsNotAllowed);
            }
            var notAllowedChars = string.Join(" ", password.Where(c => policy.NotAllowedChars?.Contains(c) == true).Distinct());
            if (notAllowedChars.Length > 0)
            {
                Add(JalrotorExceptionCode.PolicyNotAllowedChars, notAllowedChars);
            }
            if (policy.NotAllowedPasswords?.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Contains(password) == true)
            {
                Add(JalrotorExceptionCode.PolicyNotAllowedPassword);
            }
            if (policy.NotAllowedPasswordUsername && userNames != null
                && userNames.Any(u => !string.IsNullOrEmpty(u) && password.IndexOf(u, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                Add(JalrotorExceptionCode.PolicyNotAllowedPasswordUserName);
            }
            if (policy.MinimumPasswordQuality > 0 && PasswordValidator.Default.CalculatePasswordQuality(password) < policy.MinimumPasswordQuality)
            {
                Add(JalrotorExceptionCode.PolicyMinimumPasswordQualityNotExceeded);
            }
            return exceptions;
        }
    }
}
