namespace PsrAuthenticationObjectLib.AuthSecrets
{
    /// <summary>
    /// The stored secret of an authenticator; it stays on the server and never travels.
    /// </summary>
    public abstract class BaseAuthSecret
    {
    }
}
