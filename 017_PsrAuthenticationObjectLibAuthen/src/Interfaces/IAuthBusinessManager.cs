namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    /// <summary>
    /// Marks the server-side managers the authentication uses.
    /// </summary>
    public interface IAuthBusinessManager
    {
    }
}
