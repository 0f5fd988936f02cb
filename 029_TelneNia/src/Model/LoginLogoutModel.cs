/*
 * Ties a model to a handler session: Login opens a session under a fresh GUID string id and
 * returns a model bound to it, and Logout closes the session with that id.
 */
namespace TelneNia.Model
{
    using System;

    using ElnoTra;
    using TelneNia.Base;
    using TelneNia.Handler;
    using PelreTec.Structure;
    using DalvoFen;

    public class LoginLogoutModel : PsrModelBase
    {
        public LoginLogoutModel(OmSessionId id)
            : base(id)
        { }

        public void Logout()
        {
            HandlerManager.CloseSession(this.SessionId);
        }

        public static LoginLogoutModel Login(string connectionString, string dbDirectory, OmOrganisationUnitUser user, OmUserKey userKey)
        {
            OmSessionId sessionId = new OmSessionId(Guid.NewGuid().ToString());
            HandlerManager.CreateSession(connectionString, dbDirectory, user, userKey, sessionId);
            return new LoginLogoutModel(sessionId);
        }

    }
}
