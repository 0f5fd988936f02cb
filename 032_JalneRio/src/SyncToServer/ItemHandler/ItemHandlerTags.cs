/*
 * Sends offline tag changes to the server during sync. Add lets the server create or update the
 * tag by name. It stores the returned server tag offline and repoints offline references from the
 * local id to the server id. It then removes the local tag. Delete and Edit compare the server
 * timestamp with the offline change time, and a newer server copy wins. Server tags are read from
 * a shared list that is cached for 300 seconds.
 */
using JalrotorExceptionLib;
using AlleRo;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.DataConversion;
using JalneRio.Extensions;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    #endregion

    internal class ItemHandlerTags : ItemHandlerBase<OmTag>
    {
        private const string SvrTagsCacheKey = "SvrTags";
        /// <summary>
        /// Cache lifetime in seconds. A tag created or deleted on the server within this window may
        /// not show up in GetServerTag.
        /// </summary>
        private const int SvrTagsCacheTimeoutInSeconds = 300;

        public ItemHandlerTags(ConnectionHelper<OmTag> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
        }

        /// <summary>
        /// A plausibility exception from the server delete is swallowed, so the local tag and its
        /// data tags are removed either way.
        /// </summary>
        private void DeleteFinaly(OmTag srcItem)
        {
            try
            {
                Con.ServerConnection.TagHandler.DeleteTag(srcItem.Name);
            }
            catch (JalrotorExceptionPlausibility)
            {
                // ignored
            }
            RemoveTagForResync(srcItem);
        }

        /// <summary>
        /// Loads the whole server tag list once per cache period, then looks the tag up by id.
        /// Returns null when no tag matches.
        /// </summary>
        private JalrotorTag GetServerTag(Guid tagId)
        {
            List<JalrotorTag> tags = ObjectCacheByNameAndKey.Get<List<JalrotorTag>>("ItemHandlerTags", SvrTagsCacheKey);
            if (tags == null)
            {
                tags = Con.ServerConnection.TagHandler.GetTagList();
                ObjectCacheByNameAndKey.Add("ItemHandlerTags", SvrTagsCacheKey, tags, SvrTagsCacheTimeoutInSeconds);
            }
            return tags.FirstOrDefault(i => i.Id == tagId);
        }

        /// <summary>
        /// Marking each repointed data tag Modified makes it sync later with the server tag id.
        /// </summary>
        private void RepairDataTags(Guid oldTagId, Guid newTagId)
        {
            // rename everywhere the tags get renamed
            IGenericDataRepository<OmDataTag> dtDb = OmDatabase.GetRepository<OmDataTag>(Con.OfflineDb);
            foreach (OmDataTag dataTag in dtDb.GetList(i => i.TagId == oldTagId))
            {
                dataTag.TagId = newTagId;
                dataTag.EntityState = OmDataTag.EntityStates.Modified;
                dtDb.Update(dataTag);
            }
        }

        /// <summary>
        /// GetListWithDeleted also gathers data tags already marked deleted, so none is left
        /// pointing to the removed tag id.
        /// </summary>
        private void RemoveTagForResync(OmTag tag)
        {
            IGenericDataRepository<OmDataTag> dtDb = OmDatabase.GetRepository<OmDataTag>(Con.OfflineDb);
            List<OmDataTag> existingDataTags = dtDb.GetListWithDeleted(dt => dt.TagId == tag.Id);
            if (existingDataTags.Count > 0)
            {
                dtDb.Remove(true, existingDataTags.ToArray());
            }

            RemoveItemForResync(tag);
        }

        /// <summary>
        /// The server may return an existing tag with the same name, and its id differs from the
        /// local one. The repairs must run before RemoveTagForResync. That call removes every data
        /// tag still holding the old id, and only the repointed ones survive.
        /// </summary>
        protected override void Add(OmTag item)
        {
            JalrotorTag svrTag = Con.ServerConnection.TagHandler.AddOrUpdateTag(item.Name, item.Description, item.Color);
            OmTag tagSvr = svrTag.Convert();
            tagSvr.EntityState = OmTag.EntityStates.Added;
            Con.Repo.Add(true, tagSvr);

            RepairDataTags(item.Id, svrTag.Id);
            RepairDataTags(item, svrTag); // Nodes
            RepairDataRights(item, svrTag);
            RepairDataBindings(item.DataType(), item.Id, svrTag.Id);
            RepairSavedEvents(item, svrTag);
            RemoveTagForResync(item);
        }

        protected override void Delete(OmTag srcItem)
        {
            if (srcItem.LastOfflineChangeTime == null)
            {
                throw new InvalidOperationException(string.Format("{0} <{1}> is marked for deletion but has no OfflineChangeTime!", srcItem.GetType().Name, srcItem.Id));
            }
            JalrotorTag svrTag = GetServerTag(srcItem.Id);
            if (svrTag != null)
            {
                // The node is available on the server
                if (svrTag.TimeStamp > srcItem.LastOfflineChangeTime)
                {
                    // the server item was edited online
                    RemoveTagForResync(srcItem); // online wins
                }
                else
                {
                    DeleteFinaly(srcItem);
                }
            }
            else if (Con.RepoWithoutChanges.Exists(srcItem.IdAsString))
            {
                PrisaRio.PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName, string.Format("Warning: {0} <{1}> was deleted offline and online. History not yet implemented", srcItem.GetType().Name, srcItem.Id));
                RemoveTagForResync(srcItem);
            }
        }

        protected override void Edit(OmTag srcItem)
        {
            if (srcItem.LastOfflineChangeTime == null)
            {
                throw new InvalidOperationException(string.Format("{0} <{1}> is marked for edit but has no OfflineChangeTime!", srcItem.GetType().Name, srcItem.Id));
            }
            JalrotorTag svrTag = GetServerTag(srcItem.Id);
            // If the server tag is gone, a new offline tag is re-added. A tag that existed before
            // is deleted locally.
            if (svrTag == null)
            {
                // the online node is deleted
                if (IsItemNewOfflineData(srcItem))
                {
                    Add(srcItem);
                    return;
                }
                DeleteFinaly(srcItem);
            }
            else
            {
                // The node is available server side
                if (svrTag.TimeStamp > srcItem.LastOfflineChangeTime)
                {
                    // the server item was edited online
                    PrisaRio.PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName, string.Format("Warning: {0} <{1}> was changed offline, but is newer on server. History not yet implemented", srcItem.GetType().Name, srcItem.Id));
                    RemoveTagForResync(srcItem); // online wins
                    return;
                }
                else
                {
                    // The offline change is newer or equal, so the converted tag overwrites the
                    // server copy.
                    JalrotorTag tag = srcItem.Convert();

                    Con.ServerConnection.TagHandler.UpdateTag(tag);
                    MarkItemSynced(srcItem);
                    
                }
                
            }
        }
    }
}
