#region

using System.Collections.Generic;
using ElnoTra;
using PelreTec.Structure;
using DalvoFen;

#endregion

namespace TelneNia.Handler
{
    /// <summary>
    /// Holds every open session in one process-wide map keyed by the session id string, with no
    /// locking around it.
    /// </summary>
    internal static class HandlerManager
    {
        private static readonly Dictionary<string, HandlerSession> IdToSession = new Dictionary<string, HandlerSession>();

        /// <summary>
        /// Creates a new Session.
        /// </summary>
        /// <param name="connectionString">the connection string</param>
        /// <param name="dbDirectory">the absolite path to the database</param>
        /// <param name="user">the user</param>
        /// <param name="userKey">the key of the user</param>
        /// <param name="sessionId">the unique id of the session</param>
        /// <returns></returns>
        public static HandlerSession CreateSession(string connectionString, string dbDirectory, OmOrganisationUnitUser user, OmUserKey userKey, OmSessionId sessionId)
        {
            // An id that is already open is closed first, so the Add below never throws on a
            // duplicate key and the new session replaces the old one.
            if (IdToSession.ContainsKey(sessionId.Id))
            {
                CloseSession(sessionId);
            }

            // The connection is built before the session is registered, so if this call throws, no
            // entry is left in the map.
            var connection = OmConnection.CreateConnection(connectionString, dbDirectory, user, userKey);
            var session = new HandlerSession(sessionId, connection);

            IdToSession.Add(sessionId.Id, session);

            // Links are set up only after the session is in the map, so handlers can already find
            // it through GetSession while linking.
            session.InitializeHandlerLinks();

            return IdToSession[sessionId.Id];
        }

        /// <summary>
        /// Gets the connection of the given session.
        /// </summary>
        /// <param name="sessionId">the unique id to the session</param>
        /// <returns></returns>
        internal static OmConnection GetConnection(OmSessionId sessionId)
        {
            var session = GetSession(sessionId);
            return session?.Connection;
        }

        /// <summary>
        /// Gets the session of the given id.
        /// </summary>
        /// <param name="sessionId">the id of the session</param>
        /// <returns></returns>
        public static HandlerSession GetSession(OmSessionId sessionId)
        {
            // A null id or an unknown id gives null instead of throwing.
            if (sessionId == null || !IdToSession.ContainsKey(sessionId.Id))
            {
                return null;
            }

            return IdToSession[sessionId.Id];
        }

        /// <summary>
        /// Closes the given session.
        /// </summary>
        /// <param name="sessionId">The id of the session to be closed</param>
        public static void CloseSession(OmSessionId sessionId)
        {
            if (sessionId == null || !IdToSession.ContainsKey(sessionId.Id))
            {
                return;
            }

            // Only drops the entry from the map; the session's connection is not disposed here.
            IdToSession.Remove(sessionId.Id);
        }
    }
}
