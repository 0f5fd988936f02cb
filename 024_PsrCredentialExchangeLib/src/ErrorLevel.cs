namespace PsrCredentialExchangeLib
{
    /// <summary>
    /// Severity passed to ShowError. The aliases share values, so Message equals Low.
    /// </summary>
    public enum ErrorLevel
    {
        Low,
        Medium,
        High,

        // Names the clients use for the same levels
        Message = Low,
        Critical = High
    }
}
