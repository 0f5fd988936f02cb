namespace WelroDex
{
    /// <summary>
    /// State of a pending e-mail verification stored under the EmailVerification option key.
    /// </summary>
    public class OptionsEmailVerification
    {
        public bool IsPending { get; set; }

        /// <summary>
        /// Base64 encoded <see cref="UserEmailVerification"/> payload
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        /// email address which should be verified
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Signature and NonceHash are kept alongside the payload so the verification can be
        /// checked later.
        /// </summary>
        public string Signature { get; set; }

        public string Nonce { get; set; }

        public string NonceHash { get; set; }
    }
}
