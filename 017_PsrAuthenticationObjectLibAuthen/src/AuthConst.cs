/*
 * String keys naming the authentication field values, such as password, PIN, token and domain.
 * Being const, each value is compiled into every caller, so changing one needs those callers
 * rebuilt to match.
 */
namespace PsrAuthenticationObjectLib.Authentication
{
    public static class AuthConst
    {
        public const string FieldKeyPassword = "password";
        public const string FieldKeyPin = "pin";
        public const string FieldNewPin = "newpin";
        public const string FieldKeyDomain = "domain";
        public const string FieldKeyUsername = "username";
        public const string FieldKeyToken = "token";
        public const string FieldKeyNextToken = "nexttoken";
        public const string FieldSecret = "secret";
        /// <summary>
        /// Multi-word keys are joined with hyphens, unlike the single-word lowercase keys above.
        /// </summary>
        public const string FieldKeyChangePassword = "change-password";
        public const string FieldSmartCardChallenge = "smartcard-challenge";
        public const string FieldKeyPasswordHash = "password-hash";
        public const string FieldEncryptedPassword = "password-encrypted";
    }
}
