/*
 * Sends offline changes to data-tag links, which join a tag to a data item, to the server during
 * sync. Add, Delete and Edit share one check. A link that is in the snapshot but gone from Repo is
 * removed on the server. A link that is new in Repo is added. The favourite system tag uses
 * separate favourite calls instead of the generic tag calls.
 */
using ElnoTra;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    #region Using Directives

    #endregion

    internal class ItemHandlerDataTags : ItemHandlerBase<OmDataTag>
    {
        public ItemHandlerDataTags(ConnectionHelper<OmDataTag> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
        }

        /// <summary>
        /// Unlike the data-binding handler, this never asks the server first. A link that is new
        /// offline is always sent as an add.
        /// </summary>
        private void CheckUpdate(OmDataTag item)
        {
            if (Con.RepoWithoutChanges.Exists(item.IdAsString))
            {
                // The favourite test reads RepoWithoutChanges because the deleted link no longer
                // exists in Repo. The favourite case is a link whose tag is named SysTagFavorite
                // and flagged SystemTag.
                if (!Con.Repo.Exists(item.IdAsString))
                {
                    // Online create, offline delete
                    if (Con.RepoWithoutChanges.GetCount(dt => dt.Id == item.Id && dt.Tag.Name == "SysTagFavorite" && dt.Tag.SystemTag == true) > 0)
                    {
                        Con.ServerConnection.TagHandler.RemoveDataFavorite(item.DataId);    
                    }
                    else
                    {
                        Con.ServerConnection.TagHandler.RemoveDataTag(item.TagId, item.DataId);    
                    }
                    
                    MarkItemSynced(Con.OfflineDb, item);
                }
            }
            else
            {
                if (Con.Repo.Exists(item.IdAsString))
                {
                    // Offline and online create
                    if (Con.Repo.GetCount(dt => dt.Id == item.Id && dt.Tag.Name == "SysTagFavorite" && dt.Tag.SystemTag == true) > 0)
                    {
                        Con.ServerConnection.TagHandler.AddDataFavorite(item.DataId);    
                    }
                    else
                    {
                        Con.ServerConnection.TagHandler.AddDataTag(item.TagId, item.DataId);
                    }
                    // Links in both the snapshot and Repo (edits) get no server call and are not
                    // marked synced.
                    MarkItemSynced(Con.OfflineDb, item);
                }
                // else: online and offline delete, nothing to do
            }
        }

        protected override void Add(OmDataTag item)
        {
            CheckUpdate(item);
        }

        protected override void Delete(OmDataTag item)
        {
            CheckUpdate(item);
        }

        protected override void Edit(OmDataTag item)
        {
            CheckUpdate(item);
        }
    }
}
