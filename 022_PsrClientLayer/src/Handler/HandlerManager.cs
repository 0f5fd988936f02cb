using System;
using System.Collections.Generic;
using System.Linq;

using PsrCredentialExchangeLib;
using PrisaRio;

using PsrServiceClientLayer.Authentication.Models;
using PsrServiceClientLayer.Service;

using PsrServiceHelperLib;

using SessionId = PsrClientLayer.Handler.SessionId;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Keeps one HandlerSession per session id string. Every read and write of the dictionary takes
    /// a lock on the dictionary itself, so callers on different threads see a consistent map.
    /// </summary>
    internal static class HandlerManager
    {
        private static readonly Dictionary<string, HandlerSession> IdToSession = new Dictionary<string, HandlerSession>();

        /// <summary>
        /// Gets all Connections related to a session
        /// </summary>
        /// <returns>The list containing the Connections</returns>
        public static List<Connection> GetAllConnections()
        {
            // Returns a snapshot list, so the caller can enumerate it while sessions are added or
            // closed.
            lock (IdToSession)
                return IdToSession.Values.Select(x => x.Connection).ToList();
        }

        /// <summary>
        /// Creates a new connection for the server with the given parameters
        /// </summary>
        /// <param name="hostIp">Ip of the server</param>
        /// <param name="certificateCheckMode">Mode of ClientSideCertificateValidation</param>
        /// <param name="databaseName">Database name</param>
        /// <param name="userName">User name</param>
        /// <param name="clientType">Client type</param>
        /// <param name="sessionId">Unique id for the current session</param>
        /// <param name="connectionNotSecure">The connection not secure check</param>
        /// <param name="resolveHost">Toggle Hostname resolution off</param>
        /// <returns>HandlerSession containing everything needed to load data from the server (connection and handler instances)</returns>
        public static HandlerSession CreateSession(string hostIp, ClientSideCertificateValidation certificateCheckMode, string databaseName, string userName, string clientType, SessionId sessionId, Func<byte[], bool> connectionNotSecure = null, bool resolveHost = true)
        {
            //Remove any session with that id
            lock (IdToSession)
            {
                // A second login with the same id first closes the old session. The Add below
                // would otherwise throw on the duplicate key. CloseSession takes the same lock
                // again, which is allowed because the lock is reentrant.
                if (IdToSession.ContainsKey(sessionId.Id))
                    CloseSession(sessionId);
            }

            // The connection is built outside the lock, so a slow connect does not block other
            // session lookups.
            var connection = Connection.CreateConnection(hostIp, certificateCheckMode, databaseName, userName, clientType, connectionNotSecure, null, resolveHost);
            connection.SessionId = sessionId.Id;


            // The connection is registered with CurrentSession before the HandlerSession exists.
            CurrentSession.RegisterConnectionWithSession(sessionId, connection);
            // The login is reported once its connection belongs to the session, as CloseSession reports the logout.
            CredentialsExchangeController.Instance?.LoginStatusChanged(connection.DatabaseName, connection.UserName, LoginStatus.LoggedIn);

            HandlerSession session;
            // Another thread could add the same id between the check above and this Add. In that
            // case Add throws an ArgumentException.
            lock (IdToSession)
            {
                session = new HandlerSession(sessionId, connection);
                IdToSession.Add(sessionId.Id, session);
            }

            // Links are wired only after every handler has been constructed, so a handler can
            // reach any sibling in the same session.
            session.InitializeHandlerLinks();

            return session;
        }

        /// <summary>
        /// Variant for a login that has already been authenticated. It reuses the connection and
        /// session id carried by authData instead of opening a new connection.
        /// </summary>
        public static HandlerSession CreateSession(AuthenticatedLoginData authData)
        {
            var connection = authData.Connection;

            var sessionId = new SessionId(connection.SessionId);
            //Remove any session with that id
            lock (IdToSession)
            {
                if (IdToSession.ContainsKey(sessionId.Id))
                    CloseSession(sessionId);
            }


            CurrentSession.RegisterConnectionWithSession(sessionId, connection);
            // The login is reported once its connection belongs to the session, as CloseSession reports the logout.
            CredentialsExchangeController.Instance?.LoginStatusChanged(connection.DatabaseName, connection.UserName, LoginStatus.LoggedIn);

            HandlerSession session;
            lock (IdToSession)
            {
                session = new HandlerSession(sessionId, connection);
                IdToSession.Add(sessionId.Id, session);
            }

            session.InitializeHandlerLinks();

            return session;
        }

        /// <summary>
        /// Gets the connection of the corresponding SessionId-Session
        /// </summary>
        /// <param name="sessionId">Unique id for the current session</param>
        /// <returns>The connection of the session belonging to the id</returns>
        internal static Connection GetConnection(SessionId sessionId)
        {
            return GetSession(sessionId)?.Connection;
        }

        /// <summary>
        /// Gets the session for a given sessionid
        /// </summary>
        /// <param name="sessionId">Id of the session</param>
        /// <returns>The HandlerSession</returns>
        public static HandlerSession GetSession(SessionId sessionId)
        {
            lock (IdToSession)
            {
                // A null id or an unknown id gives null rather than an exception.
                if (sessionId == null || !IdToSession.ContainsKey(sessionId.Id))
                {
                    return null;
                }

                return IdToSession[sessionId.Id];
            }
        }

        /// <summary>
        /// Closes a handler session and removes it from the dictionary
        /// </summary>
        /// <param name="sessionId">Id of the session to close</param>
        public static void CloseSession(SessionId sessionId)
        {
            HandlerSession session;
            lock (IdToSession)
            {
                // Closing an unknown or null id does nothing, so closing twice is harmless.
                if (sessionId == null || !IdToSession.ContainsKey(sessionId.Id))
                    return;
                session = IdToSession[sessionId.Id];

                var userName = session.Connection.UserName;
                var databasename = session.Connection.DatabaseName;
                // The logout is reported while the lock is still held and before the entry is
                // removed. If the controller instance is null, nothing is reported.
                CredentialsExchangeController.Instance?.LoginStatusChanged(databasename, userName, LoginStatus.LoggedOut);

                // The entry is removed before the session is closed, so GetSession no longer
                // returns a session that is being torn down.
                IdToSession.Remove(sessionId.Id);
            }
            // Close runs outside the lock, so slow handler and connection shutdown does not block
            // other sessions.
            session.Close();
        }
    }
}
