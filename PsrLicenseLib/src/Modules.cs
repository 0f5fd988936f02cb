namespace PsrLicenseLib
{
    /// <summary>
    /// Licensable modules. A licence carries them as integers (PsrLicense.ConvertIntegerLicenseModules
    /// keeps only defined values), so the values must stay in step with the licence server.
    /// </summary>
    public enum Modules
    {
        ActiveDirectory,
        Discovery,
        Integration,
        MobileDeviceClient,
        MultiFactorAuth,
        MultiFactorAuthPki,
        OfflineMode,
        OutlookAddon,
        PasswordMasking,
        PasswordReset,
        Rac,
        ReportQuery,
        SAMLMapToApplication,
        Seal,
        SealPasswordProtection,
        SecondFactor,
        W2,
        W4,
        W5,
        W6,
        W12,
        W14,
        W17,
        W18,
        W20,
        W21,
        W24
    }
}
