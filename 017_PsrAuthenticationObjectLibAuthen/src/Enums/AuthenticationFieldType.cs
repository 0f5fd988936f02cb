namespace PsrAuthenticationObjectLib.Authentication.Enums
{
    /// <summary>
    /// Values are explicit so the numbers stay stable if members are reordered; stored or exchanged
    /// numbers rely on them.
    /// </summary>
    public enum AuthenticationFieldType
    {
        Password = 0,
        Pin = 1,
        Token = 2,
        Username = 3,
        QrCode = 4,
        TokenUsername = 5,
        Domain = 6,
        CheckBox = 7,
        File = 8,

        // Other names callers use for the same values.
        QrCodeId = QrCode,
        UserName = Username
    }
}
