using PelreTec.Structure;
using JalneRio.Extensions;
using QuaveVia.PsrService;
using System;
using System.Text;
using ElnoTra;
using PrisaRio;
using PsrClientLayer.Utils;

namespace JalneRio.SyncToServer.ItemHandler
{
    internal class ItemHandlerApplication : ItemHandlerBase<OmApplication>
    {
        public ItemHandlerApplication(ConnectionHelper<OmApplication> con, SyncedItemInfo syncItemInfo)
            :base(con, syncItemInfo)
        {
        }

        protected override void Add(OmApplication srcApp)
        {
            // The server returns the stored application, which may carry a new id. The repairs
            // below repoint the offline rights, tags, bindings and events from srcApp.Id to that
            // id.
            JalrotorApplication srvApplication = srcApp.Convert();
            srvApplication = Con.ServerConnection.ApplicationHandler.AddApplication(srvApplication, Con.ServerConnection.CurrentUserId);

            this.RepairDataRights(srcApp, srvApplication);
            this.RepairDataTags(srcApp, srvApplication);
            this.RepairDataBindings(srcApp.DataType(), srcApp.Id, srvApplication.Id);
            this.RepairSavedEvents(srcApp, srvApplication);

            RemoveItemForResync(srcApp);
        }

        protected override void Delete(OmApplication srcApp)
        {
            // The change time is needed for the comparison with the server timestamp below.
            if (srcApp.LastOfflineChangeTime == null) throw new InvalidOperationException($"{srcApp.GetType().Name} <{srcApp.Id}> is marked for deletion but has no OfflineChangeTime!");

            JalrotorApplication srvApplication = Con.ServerConnection.ApplicationHandler.GetApplication(srcApp.Id);

            //Check if application is already deleted on the server
            if (srvApplication != null)
            {
                //If online part is edited after we deleted it
                if (srvApplication.TimeStamp > srcApp.LastOfflineChangeTime)
                {
                    RemoveItemForResync(srcApp);
                    return;
                }

                //Fix references inside offlinedb before deleting application. Set ids of new offline tags on the online tags and keep ids of previously synced tags
                this.ConvertDataTags(srcApp, srvApplication);

                JalrotorApplication toDelete = srcApp.Convert();
                Con.ServerConnection.ApplicationHandler.DeleteApplication(toDelete);
                RemoveItemForResync(srcApp);
                return;
            }
            else
            {
                // The item is only in the base copy if it came from the server and was later
                // deleted there too. A new offline item deleted before syncing never reached the
                // server, so no warning is traced.
                if (Con.RepoWithoutChanges.Exists(srcApp.IdAsString))
                {
                    PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                        ($"Warning: {srcApp.GetType().Name} <{srcApp.Id}> was deleted offline and online."
                        + " History not yet implemented"),
                        EscalationLevels.WarningMessage,
                        PsrTraceCategories.Data);
                }

                RemoveItemForResync(srcApp);
            }
        }

        protected override void Edit(OmApplication srcApp)
        {
            if (srcApp.LastOfflineChangeTime == null) throw new InvalidOperationException($"{srcApp.GetType().Name} <{srcApp.Id}> is marked for edit but has no OfflineChangeTime!");

            JalrotorApplication srvApplication = Con.ServerConnection.ApplicationHandler.GetApplication(srcApp.Id);

            //If an old application with this id is deleted on server, but we have new changes in offline mode, restore the old deleted application
            if (null == srvApplication)
            {
                // Gone on the server: an item created offline is added. One that existed before is
                // taken to be deleted on the server and is dropped.
                if (IsItemNewOfflineData(srcApp))
                {
                    this.Add(srcApp);
                    return;
                }

                RemoveItemForResync(srcApp);
                return;
            }

            //If online part is edited after we edited it
            if (srvApplication.TimeStamp > srcApp.LastOfflineChangeTime)
            {
                PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                    ($"Warning: {srcApp.GetType().Name} <{srcApp.Id}> was changed offline, but is newer on server."
                    + " History not yet implemented"),
                    EscalationLevels.WarningMessage,
                    PsrTraceCategories.Data);

                RemoveItemForResync(srcApp);
                return;
            }

            //Set ids of tags for data panels for the tags with newly created ids
            this.ConvertDataTags(srcApp, srvApplication);

            // The server object, after ConvertDataTags, is what gets sent; the offline changes are
            // copied onto it first, so they reach the server.
            srvApplication.SyncJalrotorDataProperties(srcApp);
            srvApplication.Name = srcApp.Name;
            srvApplication.Description = srcApp.Description;
            srvApplication.ApplicationType = (JalrotorApplicationType)srcApp.ApplicationType;
            srvApplication.ApplicationSettings = srcApp.ApplicationSettings;
            srvApplication = Con.ServerConnection.ApplicationHandler.UpdateApplication(srvApplication);
            RemoveItemForResync(srcApp);
        }
    }
}
