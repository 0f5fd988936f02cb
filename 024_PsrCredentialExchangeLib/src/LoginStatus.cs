/*
 * Login states reported between processes for each database user.
 */
namespace PsrCredentialExchangeLib
{
    public enum LoginStatus
    {
        LoggedOut,
        LoggingIn,
        LoggedIn
    }
}
