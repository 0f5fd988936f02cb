/*
 * Offline mode operations that also expose the inherited warning and progress events: checks for
 * an offline database, a user's profile and the database password, and a sync call taking session,
 * connection, encrypted password, settings and a progress task.
 */
using System;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrServiceClientLayer.Service;

namespace PsrClientLayer.Interfaces
{
    public interface IOfflineModeOperations : IOfflineModeEvents
    {
        /// <summary>
        /// DoCancel is write-only, so callers can set it but not read it back.
        /// </summary>
        bool DoCancel { set; }

        bool DoesDbExist(Connection connection, OfflineModeSettings offlineSettings);

        bool DoesProfileForUserExist(Guid userId, string dbName);

        void DoOfflineSync(SessionId sessionId, Connection connection, byte[] encryptedUserPassword, OfflineModeSettings offlineSettings, ProgressTask task);

        bool IsCorrectOfflineDbPassword(Guid userId, string dbName, byte[] password);
    }
}
