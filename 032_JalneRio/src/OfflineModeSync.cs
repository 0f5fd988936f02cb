/*
 * Synchronizes the offline database with the server. Under one static lock, DoOfflineSync first
 * pushes local changes from an existing offline database to the server and applies tag and rights
 * templates to containers the push created there. It then rebuilds the local copy from the server.
 * The download works on a "_temp" copy of the database directory, which replaces the live
 * directory only after the import succeeds, and a "_BASE" copy is refreshed alongside. Finally the
 * user's offline profiles in the registry are rewritten, one for each distinct login name. The
 * progress and warning handlers forward events and mark them cancelled while DoCancel is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.Devices;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using PsrClientLayer;
using PsrClientLayer.Handler;
using AlleRo;
using WelroDex;
using JalrotorStringLib;
using JalrotorThreadingLib;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using ElnoTra;
using ElnoTra.Registry;
using PelreTec.Structure;
using JalneRio.DataConversion;
using JalneRio.SyncFromServer;
using JalneRio.SyncToServer;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using static PelreTec.Structure.OmDatabaseInfo;

namespace JalneRio
{
    public class OfflineModeSync : IOfflineModeOperations, IOfflineModeEvents
    {
        /// <summary>
        /// Passed to every OmDatabase.GetConnection call made through GetConnection.
        /// </summary>
        private readonly bool UseHardwareEncryption = true;
        /// <summary>
        /// Static, so every instance serializes on it; DoOfflineSync calls DoesDbExist while
        /// holding it, which works because C# lock is reentrant on the same thread.
        /// </summary>
        private static readonly object LockToken = new object();

        #region private methods

        /// <summary>
        /// Imports server data into a "_temp" directory, then swaps that directory in as the live
        /// database and rewrites the registry profiles. Any import exception propagates before the
        /// swap, so the live directory stays untouched.
        /// </summary>
        private void DoGetFromServer(SessionId sessionId, Connection connection, OfflineModeSettings offlineSettings, OmUserKey key, byte[] encryptedUserPassword,
            string conString, string offlineDbPath, DateTime lastFullSyncTime, ProgressTask task, IList<OmEntityWithStringId> failedItemsFromSyncToServer)
        {
            string tempPath = offlineDbPath + "_temp";
            string baseDbPath = offlineDbPath + "_BASE";


            var comp = new Computer();

            var lockTimeout = this.GetLockTimeout(sessionId);

            // A temp directory left behind by a failed or aborted earlier run is removed, so the
            // import never starts from stale data.
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }

            // Example: last full sync on day 1 with a 7-day timeout, checked on day 10, gives day
            // 8 < day 10. Only a message is logged, nothing is copied, and the import starts from
            // an empty database. Otherwise the existing database is copied first.
            if (Directory.Exists(offlineDbPath) && lastFullSyncTime + lockTimeout < DateTime.Now)
            {
                string message = string.Format(OfflineModeSyncResource.DoingFullGet, lastFullSyncTime.ToShortDateString());
                PsrTrace.ReportMessage(connection.DatabaseName, message, EscalationLevels.NormalMessage, PsrTraceCategories.ClientOfflineMode);
            }
            else if (Directory.Exists(offlineDbPath))
            {
                // The third argument overwrites existing files; the target was just deleted
                // anyway.
                comp.FileSystem.CopyDirectory(offlineDbPath, tempPath, true);
            }

            // createIfNotExists is true so that an empty database is created in tempPath when
            // nothing was copied.
            OmConnectionBase offlineConnection = this.GetConnection(connection, offlineSettings, true, dbPath: tempPath);
            try
            {
                var syncFromServer = new SyncFromServer.SyncFromServer(connection, offlineConnection, task, sessionId,
                    failedItemsFromSyncToServer);
                syncFromServer.ImportDataFromServer();
            }
            catch (System.Threading.ThreadAbortException)
            {
                PsrTrace.ReportMessage(connection.DatabaseName, OfflineModeSyncResource.ThreadAbortedDuringSyncFromServer, EscalationLevels.DebugMessage, PsrTraceCategories.ClientOfflineMode);
                throw;
            }
            catch (Exception e)
            {
                string message = string.Format(OfflineModeSyncResource.ErrorDuringSyncFromServer, e.Message);
                PsrTrace.ReportMessage(connection.DatabaseName, message, e, PsrTraceCategories.ClientOfflineMode, EscalationLevels.DebugMessage);
                throw;
            }
            finally
            {
                // Close failures are swallowed so they neither hide the import's own exception nor
                // stop the directory swap.
                try
                {
                    if (offlineConnection != null)
                    {
                        OmDatabase.CloseConnection(offlineConnection);
                    }
                }
                catch (Exception)
                {
                   //ignore
                }
            }

            // The swap only happens when the temp database directory exists after the import.
            if (offlineConnection != null && Directory.Exists(offlineConnection.DatabaseDirectory))
            {
                // "_BASE" gets an overwriting copy of the freshly imported data before the temp
                // directory is moved away.
                comp.FileSystem.CopyDirectory(tempPath, baseDbPath, true);

                // Directory.Move fails if the target exists, so the old live database is deleted
                // first.
                if (Directory.Exists(offlineDbPath))
                {
                    Directory.Delete(offlineDbPath, true);
                }

                Directory.Move(tempPath, offlineDbPath);
            }

            // The password is decrypted with the RSA key registered for the current user id, and
            // the plain bytes go into every profile written below.
            byte[] password = key.GetRsaWithId(connection.CurrentUserId).Decrypt(encryptedUserPassword);

            var dbList = OfflineDatabaseProfileList.LoadFromRegistry();

            // Names are upper-cased so Distinct merges case variants. Example: "user1" and "USER1"
            // give one entry, and domain "CORP" adds a second, "CORP\USER1".
            var mtoNames = new List<string>
            {
                connection.CurrentUser.UserName.ToUpper(),
                connection.UserName.ToUpper()
            };
            if (connection.CurrentUser.ActiveDirectoryDomain != null)
            {
                mtoNames.Add((connection.CurrentUser.ActiveDirectoryDomain + "\\" + connection.CurrentUser.UserName).ToUpper());
            }

            var uniqueMtoNames = mtoNames.Distinct();

            // Old profiles for this user and database are removed first, so a repeated sync
            // replaces profiles rather than duplicating them.
            dbList.DeleteAllProfilesForUser(connection.CurrentUserId, connection.DatabaseName);

            foreach (var userName in uniqueMtoNames)
            {
                dbList.AddProfile(conString, offlineDbPath, connection.DatabaseName, connection.CurrentUserId,
                    userName, key, password, lockTimeout);
            }

            // Profiles are persisted only once, after all of them have been added.
            dbList.SaveToRegistry();


        }

        /// <summary>
        /// Does nothing if the offline database directory is missing. A DoSync exception propagates
        /// to the caller, but the server-sync connection is closed either way and close errors are
        /// ignored. syncedItemInfo is handed to SyncToServer, and the caller later reads its new
        /// containers and failed items.
        /// </summary>
        private void DoSyncToServer(SessionId sessionId, string conString, OmConnectionBase offlineDb, ProgressTask task, SyncedItemInfo syncedItemInfo)
        {
            if (!Directory.Exists(offlineDb.DatabaseDirectory))
            {
                return;
            }

            var syncToServer = new SyncToServer.SyncToServer(sessionId, offlineDb, conString, task, syncedItemInfo);

            try
            {
                syncToServer.DoSync();

            }
            finally
            {
                try
                {
                    syncToServer.CloseConnection();
                }
                catch (Exception)
                {
                   //ignore
                }
            }
        }

        /// <summary>
        /// dbPath defaults to the configured directory. The current user's key pairs are copied
        /// into an OmUserKey, and the converted user is passed by ref, so OmDatabase.GetConnection
        /// can replace it.
        /// </summary>
        private OmConnectionBase GetConnection(Connection connection, OfflineModeSettings offlineSettings, bool createIfNotExists, string dbPath = null)
        {
            var conString = offlineSettings.OdbcConnectionString;
            dbPath = dbPath ?? offlineSettings.DbDirectoryPath;

            var offlineUserKey = new OmUserKey(connection.CurrentUserKey.Keys.Select(k => new KeyValuePair<Guid, JalrotorRsa>(k.Id, k.Rsa)));
            var omCurrentUser = connection.CurrentUser.Convert();

            return OmDatabase.GetConnection(conString, dbPath, ref omCurrentUser, offlineUserKey, createIfNotExists, UseHardwareEncryption);
        }

        /// <summary>
        /// The option's selected item is parsed into the lock-timeout enum, and that member's
        /// numeric value is used as a number of days. For example, a member valued 7 gives 7 days.
        /// </summary>
        private TimeSpan GetLockTimeout(SessionId sessionId)
        {
            var lockTimeout = OptionHelper.GetInstance(sessionId).GetOption("OfflineModeLockTimeout", CurrentSession.User, false, true) as MtoOptionList;
            var lockTimeoutSelectedItem = lockTimeout?.ValueSelectedItem;
            return TimeSpan.FromDays((int)EnumUtils<OptionListDefaults.OfflineModeLockTimeouts>.ParseEnum(lockTimeoutSelectedItem));
        }

        /// <summary>
        /// Uses a case-sensitive exact match against the database names stored in the registry
        /// profiles.
        /// </summary>
        public static bool HasOfflineDatabase(string databaseName)
        {
            var profiles = OfflineDatabaseProfileList.LoadFromRegistry();
            return profiles.DatabaseNames.Any(db => db.Equals(databaseName));
        }

        #endregion

        #region IOfflineModeOperations

        public bool DoesDbExist(Connection connection, OfflineModeSettings offlineSettings)
        {
            // This opens the database without creating it and closes it at once. Any exception,
            // including one thrown while closing, is reported as false.
            lock (LockToken)
            {
                try
                {
                    var probeConnection = GetConnection(connection, offlineSettings, false);
                    OmDatabase.CloseConnection(probeConnection);
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }

        public bool DoesProfileForUserExist(Guid userId, string dbName)
        {
            var userProfiles = OfflineDatabaseProfileList.LoadFromRegistry().GetAllProfilesForUser(userId, dbName);
            return userProfiles.Any();
        }

        /// <summary>
        /// Applies the templates to each container that the push to the server created.
        /// </summary>
        internal void EditDataAfterSyncToServer(SessionId session, SyncedItemInfo syncItemInfo)
        {
            HandlerSession srvConnection = HandlerManager.GetSession(session);

            foreach (var data in syncItemInfo.NewJalrotorContainers)
            {
                UseTemplate(srvConnection, data);
            }
        }

        /// <summary>
        /// The parent organisation unit comes from the container's own bindings, or else from the
        /// server's bindings for it. Guid.Empty is used when none is found. Tags are applied before
        /// rights.
        /// </summary>
        internal void UseTemplate(HandlerSession srvConnection, JalrotorContainer data)
        {
            Guid parentOrganisationUnitId = Guid.Empty;

            if (data.ParentDataBindings == null)
            {//find the parent
                parentOrganisationUnitId = srvConnection.DataBindingHandler.GetDataBindingByData(data.Id).FirstOrDefault()?.ParentDataId ?? Guid.Empty;
            }
            else
            {
                parentOrganisationUnitId = data.ParentDataBindings.FirstOrDefault()?.ParentDataId ?? Guid.Empty;
            }

            var templateId = srvConnection.TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(parentOrganisationUnitId);
            Guid baseContainer = data.BaseContainerId ?? Guid.Empty;

            UseTagTemplate(srvConnection, data, parentOrganisationUnitId, baseContainer, templateId);

            UseRightTemplate(srvConnection, data, parentOrganisationUnitId, baseContainer, templateId);
        }
        internal void UseRightTemplate(HandlerSession srvConnection, JalrotorContainer data, Guid parentOrganisationUnitId, Guid dataBaseContainer, Guid templateId)
        {

            // The callback runs for each container id. It fetches that container's legitimate
            // rights, decrypts their keys with the current user's key, and re-encrypts them
            // through a right handler for the matching item. The flag passed is true only for ASP
            // applications.
            var task = new InheritanceModel(parentOrganisationUnitId, data.DataType(), dataBaseContainer, templateId, data, (containerId) =>
            {
                //get encrypted key
                var rights = srvConnection.RightHandler.GetLegitimateDataRights(containerId, false, false).ToList();
                var keys = srvConnection.CurrentUserKey.DecryptDataRight(rights);

                var item = data.Items.FirstOrDefault(x => x.Id == containerId);
                using (var handler = new GenericRightHandler(srvConnection.SessionId, srvConnection.Connection, item))
                {
                    handler.EncryptRightKeys(keys, CurrentSession.ApplicationType == ApplicationType.Asp);
                }
            });
            // Runs synchronously, so all rights are written before UseTemplate returns.
            task.StartInCurrentThread();

        }

        internal void UseTagTemplate(HandlerSession srvConnection, JalrotorContainer data, Guid parentOrganisationUnitId, Guid dataBaseContainer, Guid templateId)
        {
            var tagTemplates = srvConnection.TemplateHandler.GetHierarchyDataTagTemplate(parentOrganisationUnitId, data.DataType(), dataBaseContainer, templateId);
            // Distinct ensures that a tag listed by several templates is added only once.
            var tagIds = tagTemplates.SelectMany(x => x.TagIds).Distinct();

            foreach (var tagId in tagIds)
            {
                srvConnection.TagHandler.AddDataTag(tagId, data.Id);
            }
        }

        /// <summary>
        /// Order matters: push local changes, apply templates on the server, then download. This
        /// way the server already holds the local edits when the new local copy is built.
        /// </summary>
        public void DoOfflineSync(SessionId sessionId, Connection connection, byte[] encryptedUserPassword, OfflineModeSettings offlineSettings, ProgressTask task)
        {
            lock (LockToken)
            {
                OmConnectionBase offlineDb = null;
                try
                {
                    var conString = offlineSettings.OdbcConnectionString;
                    var rootDbPath = offlineSettings.DbDirectoryPath;

                    var offlineUserKey = new OmUserKey(connection.CurrentUserKey.Keys.Select(k => new KeyValuePair<Guid, JalrotorRsa>(k.Id, k.Rsa)));

                    var omCurrentUser = connection.CurrentUser.Convert();

                    var dbPath = OmDatabase.GetDbDirectory(rootDbPath, omCurrentUser.Id);
                    // Defaults to now, so when no database or no full-sync record exists, the
                    // full-get check in DoGetFromServer is false. In that case an existing
                    // directory, if any, is copied.
                    var lastSyncTime = DateTime.Now;

                    var syncItemInfo = new SyncedItemInfo();
                    // Takes LockToken again, which is allowed because the same thread already
                    // holds it.
                    if (DoesDbExist(connection, offlineSettings))
                    {
                        offlineDb = GetConnection(connection, offlineSettings, createIfNotExists: false);
                        DoSyncToServer(sessionId, conString, offlineDb, task, syncItemInfo);

                        // Picks the newest LastFullSyncFromServer record by DateValue. A record
                        // with a null DateValue leaves the time at now.
                        var lastFullSyncTime = offlineDb.GetRepository<OmDatabaseInfo>().GetList(dbi => dbi.InfoType == OmDatabaseInfoType.LastFullSyncFromServer).OrderByDescending(i => i.DateValue).FirstOrDefault();
                        if (lastFullSyncTime != null)
                        {
                            lastSyncTime = lastFullSyncTime.DateValue ?? lastSyncTime;
                        }

                        // Closed before the download copies, deletes and moves its files.
                        OmDatabase.CloseConnection(offlineDb);
                        // Clearing the reference keeps the finally block from closing the
                        // connection a second time.
                        offlineDb = null;
                    }
                    
                    // Also runs when no offline database existed, with the SyncedItemInfo that no
                    // push has filled.
                    this.EditDataAfterSyncToServer(sessionId, syncItemInfo);
                    var failedItemsFromSyncToServer = syncItemInfo.FailedItemsFromSyncToServer;
                    //must be after SyncToServer
                    DoGetFromServer(sessionId, connection, offlineSettings, offlineUserKey, encryptedUserPassword, conString, dbPath, lastSyncTime, task, failedItemsFromSyncToServer);
                }
                finally
                {
                    try
                    {
                        if (offlineDb != null)
                        {
                            OmDatabase.CloseConnection(offlineDb);
                        }
                    }
                    catch (Exception)
                    {
                       //ignore
                    }
                }
            }
        }

        /// <summary>
        /// The supplied password is first transformed by GetUserKeyPassword. The method returns
        /// true on the first profile whose stored user key decrypts to a non-empty result.
        /// Decryption exceptions count as a mismatch for that profile, and having no profiles gives
        /// false.
        /// </summary>
        public bool IsCorrectOfflineDbPassword(Guid userId, string dbName, byte[] password)
        {
            password = OfflineDatabaseProfileList.GetUserKeyPassword(password);

            var userProfiles = OfflineDatabaseProfileList.LoadFromRegistry().GetAllProfilesForUser(userId, dbName);

            foreach (var profile in userProfiles)
            {
                try
                {
                    var userKey = TimedEncryption.Decrypt(Convert.FromBase64String(profile.EncryptedBase64UserKey), password);
                    if (userKey != null && userKey.Any())
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                   //ignore
                }
            }

            return false;
        }

        #endregion

        #region IOfflineModeEvents

        /// <summary>
        /// Read by both event handlers below on every event they receive.
        /// </summary>
        public bool DoCancel { get; set; }

        public event EventHandler<MessageEventArgs> Warning;
        public event EventHandler<DoubleProgressEventArgs> Progress;

        /// <summary>
        /// The cancel flag is set on the event arguments before Progress is raised, so whoever
        /// raised the event can see the request.
        /// </summary>
        private void ConverterOnProgress(object sender, DoubleProgressEventArgs doubleProgressEventArgs)
        {
            if (DoCancel)
            {
                doubleProgressEventArgs.Cancel.DoCancel = true;
            }

            Progress?.Invoke(sender, doubleProgressEventArgs);
        }

        /// <summary>
        /// Mirrors ConverterOnProgress for warnings: the cancel flag is set before Warning is
        /// raised.
        /// </summary>
        private void ConverterOnWarning(object sender, MessageEventArgs messageEventArgs)
        {
            if (DoCancel)
            {
                messageEventArgs.Cancel.DoCancel = true;
            }

            Warning?.Invoke(sender, messageEventArgs);
        }



        #endregion

        public SyncedItemInfo SyncItemInfo;
    }



}
