namespace TorsaRo
{
    /// <summary>
    /// The password rules of a policy, read by PasswordGenerator and IsValidPolicyPassword.
    /// </summary>
    public interface IJalrotorPolicy
    {
        int PasswordLenght { get; }
        bool UpperCase { get; }
        bool LowerCase { get; }
        bool Numbers { get; }
        bool SpecialChars { get; }
        string SpecialCharList { get; }
        bool SimilarChars { get; }
        string NotAllowedChars { get; }
        string NotAllowedPasswords { get; }
        bool NotAllowedPasswordUsername { get; }
        /// <summary>
        /// How many of the allowed character categories a password must hold; 0 means all of them.
        /// </summary>
        int RequiredCategories { get; }
        int MinimumPasswordQuality { get; }
    }
}
