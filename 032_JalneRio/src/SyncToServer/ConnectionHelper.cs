/*
 * Bundles, for one entity type T, the server session with two offline connections: the working
 * database and one synced without changes. The constructor opens a repository of T on each, and
 * all properties are get-only, so the set is fixed once built.
 */
#region

using PsrClientLayer.Handler;
using ElnoTra;
using PelreTec.Structure;

#endregion

namespace JalneRio.SyncToServer
{
    /// <summary>
    /// Data Object containing readonly information for sync to server
    /// </summary>
    internal class ConnectionHelper<T> where T : OmEntityWithStringId
    {
        #region Constructor

        public ConnectionHelper(HandlerSession serverConnection, OmConnectionBase offlineDb, OmConnectionBase offlineDbSyncedWithoutChanges)
        {
            this.ServerConnection = serverConnection;
            this.OfflineDb = offlineDb;
            this.OfflineDbSyncedWithoutChanges = offlineDbSyncedWithoutChanges;

            // Each repository is created once here, one per connection, so every user of this
            // helper shares the same two repository instances.
            this.Repo = OmDatabase.GetRepository<T>(offlineDb);
            this.RepoWithoutChanges = OmDatabase.GetRepository<T>(offlineDbSyncedWithoutChanges);
        }

        #endregion

        #region Properties

        public HandlerSession ServerConnection { get; }
        public OmConnectionBase OfflineDb { get; }
        public OmConnectionBase OfflineDbSyncedWithoutChanges { get; }

        public IGenericDataRepository<T> Repo { get; }
        public IGenericDataRepository<T> RepoWithoutChanges { get; }

        #endregion
    }
}
