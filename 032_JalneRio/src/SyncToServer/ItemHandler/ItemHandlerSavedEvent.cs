using PsrClientLayer.Utils;
using PrisaRio;
using PelreTec.Structure;
using JalneRio.Extensions;
using QuaveVia.PsrService;
using System;

namespace JalneRio.SyncToServer.ItemHandler
{
    internal class ItemHandlerSavedEvent : ItemHandlerBase<OmSavedEvent>
    {
        public ItemHandlerSavedEvent(ConnectionHelper<OmSavedEvent> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
        }

        protected override void Add(OmSavedEvent srcItem)
        {
            //Only events for changed container are supported
            if (srcItem.EventType == OmSavedEvent.EventTypes.ContainerChange)
            {
                Guid contId = srcItem.DataObjectId;
                string summary = srcItem.AdditionalEventData;
                LogbookHelper.AddLogbookEntryForContainer(this.Con.ServerConnection.SessionId, JalrotorLogbookEvent.MtoLogbookEventChange, contId, summary);
            }
            else
            {
                //Other event types are not supported
                PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                    ($"Warning: {srcItem.GetType().Name}"
                    + $" EventType <{srcItem.EventType}> is not yet implemented!"),
                    EscalationLevels.WarningMessage,
                    PsrTraceCategories.Data);
            }
            RemoveItemForResync(Con.OfflineDb, srcItem);

            //Also Delete all similar events, because they should all have same content and require the same container to be added
            
            foreach (OmSavedEvent similarItem in Con.Repo.GetList(e => e.EventType == srcItem.EventType 
                && e.DataObjectId == srcItem.DataObjectId
                && e.AdditionalEventData == srcItem.AdditionalEventData))
            {
                RemoveItemForResync(Con.OfflineDb, similarItem);
            }
        }

        protected override void Delete(OmSavedEvent srcItem)
        {
            //Nothing to do: Does not get deleted offline
        }

        protected override void Edit(OmSavedEvent srcItem)
        {
            //If editet in offline, we need to register it online to avoid facing the same event twice later
            Add(srcItem);
        }
    }
}
