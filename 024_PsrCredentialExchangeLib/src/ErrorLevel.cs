namespace PsrCredentialExchangeLib
{
    public enum ErrorLevel
    {
        Low,
        Medium,
        High
    }
}
