/*
 * Pushes offline changes to the server for one session. The constructor resolves the server
 * session and opens a second connection on the offline database's "_BASE" directory, which is
 * handed to each SyncBase as the synced-without-changes connection. DoSync builds a fixed queue of
 * one SyncBase per entity type and runs it in two passes over the progress task: first counting
 * items for every type, then collecting and syncing each type in queue order. All SyncBase
 * instances share the two offline connections, the server session and SyncItemInfo.
 * CloseConnection releases the "_BASE" connection afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElnoTra;
using PsrClientLayer.Handler;
using PsrClientLayer.Extensions;
using PelreTec.Structure;
using JalneRio.SyncFromServer;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using AlleLio.Language;
using PsrClientLayer.Utils;
using JalneRio.SyncToServer;

namespace JalneRio.SyncToServer
{
    internal class SyncToServer
    {
        /// <summary>
        /// _offlineDb comes from the caller; _offlineDbSyncedWithoutChanges is opened in the
        /// constructor and is the only one CloseConnection closes.
        /// </summary>
        private readonly OmConnectionBase _offlineDb, _offlineDbSyncedWithoutChanges;
        private readonly HandlerSession _serverConnection;

        public string ServerDatabaseName
        {
            get { return _serverConnection.Connection.DatabaseName; }
        }

        private DateTime _lastProgressFireTime = DateTime.MinValue;

        /// <summary>
        /// Null until BuildProcessQueue and again after ProcessQueue finishes, so each DoSync
        /// builds a fresh queue.
        /// </summary>
        private List<ISyncProcess> _processQueue;

        private readonly ProgressTask _progressTask;
        /// <summary>
        /// Handed to every SyncBase, which adds the items that failed to sync.
        /// </summary>
        public SyncedItemInfo SyncItemInfo;

        public SyncToServer(SessionId sessId, OmConnectionBase offlineDbConnection, string offlineDbConnectionString, ProgressTask task, SyncedItemInfo syncItemInfo)
        {
            _progressTask = task;
            SyncItemInfo = syncItemInfo;
            // SyncBase takes the current user id and database name from this session.
            _serverConnection = HandlerManager.GetSession(sessId);

            _offlineDb = offlineDbConnection;
            OmOrganisationUnitUser loggedInUser = _offlineDb.User;
            // Opens the "_BASE" directory next to the offline database with the same user, keys
            // and encryption setting; loggedInUser goes by ref into a local, so _offlineDb.User is
            // not reassigned.
            _offlineDbSyncedWithoutChanges = OmDatabase.GetConnection(offlineDbConnectionString,
                _offlineDb.DatabaseDirectory + "_BASE", ref loggedInUser,
                _offlineDb.UserKeys, false, _offlineDb.UseHardwareEncryption);
        }

        public void CloseConnection()
        {
            // Only the "_BASE" connection is closed; _offlineDb stays open for the caller that
            // owns it.
            if (_offlineDbSyncedWithoutChanges != null)
                OmDatabase.CloseConnection(_offlineDbSyncedWithoutChanges);
        }

        /// <summary>
        /// Die Reihenfolge ist nötig um folgende Fremdschlüsselconstraints zu erfüllen
        /// Datenverknüpfungen			DataBinding → (Data, FunctionTemplate, Folder, Table) | beides eine Datenstruktur
        /// Datenzuordnung				DataRight → (Data, Ou)   | beides eine Datenstruktur
        /// Datenelementsymbole			DataTag → (Data, OmTag)  | beides eine Datenstruktur
        /// </summary>
        private void BuildProcessQueue()
        {
            _processQueue = new List<ISyncProcess>();
            // Plain data types are queued before the link types DataTag, DataBinding and
            // DataRight. Saved events, which write logbook entries for containers, run after
            // containers.
            _processQueue.Add(new SyncBase<OmTag>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmContainer>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmApplication>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmOption>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmOrganisationUnitGroup>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmOrganisationUnitUser>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmPolicy>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmRole>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmDataTag>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmDataBinding>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmDataRight>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
            _processQueue.Add(new SyncBase<OmSavedEvent>(_serverConnection, _offlineDb, _offlineDbSyncedWithoutChanges, SyncItemInfo));
        }

        private void ProcessQueue()
        {
            if (_processQueue == null)
            {
                // Guards against running before BuildProcessQueue or running twice, since the
                // queue is cleared at the end.
                throw new InvalidOperationException("BuildProcessQueue was not called!");
            }

            // One behaviour object for both passes; the selector turns a process into its
            // localized type name with the same fallback as in SyncBase.
            ProgressLoopBehaviour<ISyncProcess> defaultLoopBehaviour = new ProgressLoopBehaviour<ISyncProcess>()
            {
                HandleLoopException = false,
                DataProgressInfoSelector = (processQueue) =>
                {
                    string dataTypeName = OfflineModeSyncResource.ResourceManager.GetString(processQueue.ProcessType.Name);
                    if (string.IsNullOrWhiteSpace(dataTypeName))
                        dataTypeName = "<Unknown type " + processQueue.ProcessType.Name + ">";

                    return dataTypeName;
                }
            };

            this._progressTask.SetProgressInfo(OfflineModeSyncResource.Step2CollectingItems, true);
            // The counting pass runs first, so every process's RemainingItemsCount has a
            // provisional total before any item is synced.
            _progressTask.Foreach(_processQueue,
                (ISyncProcess process, ILoopHandle<ISyncProcess> handle) =>
                {
                    process.CountItems();
                },
                defaultLoopBehaviour,
                false);

            this._progressTask.SetProgressInfo(OfflineModeSyncResource.Step3SyncItems, true);
            // Collection happens per type inside this pass, so a type's items are read only after
            // all earlier types in the queue were synced.
            _progressTask.Foreach(_processQueue,
                (ISyncProcess process, ILoopHandle<ISyncProcess> handle) =>
                {
                    process.CollectItems();
                    // The outer loop handle is passed in so SyncBase runs its per-item loop and
                    // error reporting under it.
                    process.DoSync(handle);
                },
                defaultLoopBehaviour,
                false);

            _processQueue = null;
        }

        public void DoSync()
        {
            // Serializes concurrent DoSync calls on one instance, which would otherwise build, run
            // and clear the same _processQueue.
            lock (this)
            {
                this._progressTask.SetProgressInfo(OfflineModeSyncResource.Step1PreparingQueue, true);
                this.BuildProcessQueue();
                this.ProcessQueue();
            }
        }
    }
}
