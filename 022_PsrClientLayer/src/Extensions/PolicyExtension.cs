/*
 * Checks a password against a policy and returns every violation as one comma-separated message.
 * It returns an empty string when the password passes or when there is no policy. Each rule is
 * tested independently, so several messages can appear together. The flags UpperCase, LowerCase,
 * Numbers, SpecialChars, Space and SimilarChars allow a character class; when a flag is false,
 * that class is forbidden.
 */
using AlleLio.Language;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using QuaveVia.PsrService;

namespace PsrClientLayer.Extensions
{
    public static class PolicyExtension
    {
        public static string IsValidPassword(this JalrotorPolicy policy, string checkPassword, IEnumerable<string> userNames)
        {
            if (policy == null)
            {
                return "";
            }

            // A null password becomes empty so the length and regex checks below work on a string.
            if (string.IsNullOrEmpty(checkPassword))
            {
                checkPassword = "";
            }

            List<string> errorMessages = new List<string>();

            // PasswordLenght is a minimum; with 8 against "abc" (length 3), the length message is
            // added.
            if (policy.PasswordLenght > checkPassword.Length)
            {
                errorMessages.Add(PolicyResource.PolicyCheckPasswordLength);
            }
            if (policy.NotAllowedPasswordUsername)
            {
                // Case-insensitive substring test; user "Admin" matches "myADMIN1". An empty user
                // name matches every password, because IndexOf of an empty string returns 0.
                // userNames must not be null when this flag is set.
                string foundUsernames = string.Join("', '", userNames.Where((c) => checkPassword.IndexOf(c, StringComparison.OrdinalIgnoreCase) > -1));

                if (foundUsernames.Length > 0)
                {
                    errorMessages.Add(string.Format(PolicyResource.PolicyCheckUsernames, foundUsernames));
                }
            }

            if (!policy.UpperCase && Regex.IsMatch(checkPassword, "[A-Z]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckUpperCase);
            }
            if (!policy.LowerCase && Regex.IsMatch(checkPassword, "[a-z]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckLowerCase);
            }
            if (!policy.Numbers && Regex.IsMatch(checkPassword, "[0-9]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckNumbers);
            }
            // This also matches spaces and non-ASCII letters, so a space triggers both this
            // message and the space message.
            if (!policy.SpecialChars && Regex.IsMatch(checkPassword, "[^a-zA-Z0-9]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckSpecialChars);
            }
            if (!policy.Space && Regex.IsMatch(checkPassword, "[ ]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckSpace);
            }
            // Characters easily confused with one another: 1, l, I, i, O and 0.
            if (!policy.SimilarChars && Regex.IsMatch(checkPassword, "[1lIiO0]"))
            {
                errorMessages.Add(PolicyResource.PolicyCheckSimilarChars);
            }
            if (policy.NotAllowedChars != null)
            {
                // Each offending character is listed once for every time it occurs, separated by
                // spaces.
                string foundChars = string.Join(" ", checkPassword.Where((c) => policy.NotAllowedChars.Contains(c)));

                if (foundChars.Length > 0)
                {
                    errorMessages.Add(string.Format(PolicyResource.PolicyCheckNotAllowedChars, foundChars));
                }
            }
            if (policy.SpecialCharList != null)
            {
                // Letters and digits as judged by char.IsLetter and char.IsDigit, including
                // non-ASCII ones, are skipped. Any other character that is missing from
                // SpecialCharList is reported.
                string foundSpecialChars = string.Join(" ", checkPassword.Where((c) => !char.IsDigit(c) && !char.IsLetter(c) && !policy.SpecialCharList.Contains(c)));

                if (foundSpecialChars.Length > 0)
                {
                    errorMessages.Add(string.Format(PolicyResource.PolicyCheckSpecialCharList, foundSpecialChars));
                }
            }

            if (policy.NotAllowedPasswords != null)
            {
                // Forbidden passwords are stored one per Environment.NewLine-separated line and
                // must match the whole password exactly, case-sensitively.
                if (policy.NotAllowedPasswords.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Contains(checkPassword))
                {
                    errorMessages.Add(PolicyResource.PolicyCheckNotAllowedPassword);
                }
            }

            if (errorMessages.Count != 0)
            {
                return string.Join(", ", errorMessages);
            }

            return string.Empty;
        }
    }
}
