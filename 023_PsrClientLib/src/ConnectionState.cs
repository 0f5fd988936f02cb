/*
 * Mutable state about authenticating against the service and about the server session. Separate
 * lock objects guard the invalid-credentials and expired-session flags, but the class never takes
 * them itself, so any locking happens in callers. The constructor starts all four flags false.
 */
namespace PsrClientLib
{
    public class ConnectionState
    {
        public bool WasAbleToAuthenticateWithPsrServiceMultifactorAuthWithCredentials;
        public bool WasAbleToAuthenticateWithPsrServiceWithCredentials;
        public bool IsSessionExpiredOnServer;
        public bool HasInvalidCredentials;
        public object HasInvalidCredentialsLock;
        public object IsSessionExpiredOnServerLock;
        public ConnectionState()
        {
            IsSessionExpiredOnServer = false;
            WasAbleToAuthenticateWithPsrServiceMultifactorAuthWithCredentials = false;
            WasAbleToAuthenticateWithPsrServiceWithCredentials = false;
            HasInvalidCredentials = false;
            HasInvalidCredentialsLock = new object();
            IsSessionExpiredOnServerLock = new object();
        }
    }
}
