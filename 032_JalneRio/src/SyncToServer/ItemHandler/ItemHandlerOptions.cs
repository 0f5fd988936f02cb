/*
 * Sends offline option changes to the server during sync. Add and Edit write the value through the
 * type-specific update call in UpdateOption. Delete and Edit look up the server copy with
 * GetSvrOption, which finds the owner through the option's DataId. They then decide between
 * updating, deleting or re-adding. Each successful server write is followed by MarkItemSynced.
 */
using TorsaRo;
using AlleRo;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.Extensions;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    #region Using Directives

    using System;

    using JalneRio.DataConversion;

    #endregion

    internal class ItemHandlerOptions : ItemHandlerBase<OmOption>
    {
        public ItemHandlerOptions(ConnectionHelper<OmOption> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
        }

        /// <summary>
        /// One update call per option type. Each cast relies on OptionType matching the concrete
        /// subclass; a mismatch throws InvalidCastException. An OptionType with no case sends
        /// nothing but is still marked synced.
        /// </summary>
        private void UpdateOption(OmOption src)
        {
            // The server call takes its group from the converted option, because OmOption is not
            // read for a group here.
            JalrotorOption option = src.GetOption();
            switch (src.OptionType)
            {
                case OmOptionTypes.OmOptionString:
                    Con.ServerConnection.Connection.OptionOperations.UpdateStringOption(src.Name, src.Category, option.Group, ((OmOptionString)src).ValueString, src.DataId);
                    break;
                case OmOptionTypes.OmOptionInteger:
                    Con.ServerConnection.Connection.OptionOperations.UpdateIntegerOption(src.Name, src.Category, option.Group, ((OmOptionInteger)src).ValueInteger, src.DataId);
                    break;
                case OmOptionTypes.OmOptionDouble:
                    Con.ServerConnection.Connection.OptionOperations.UpdateDoubleOption(src.Name, src.Category, option.Group, ((OmOptionDouble)src).ValueDouble, src.DataId);
                    break;
                case OmOptionTypes.OmOptionBoolean:
                    Con.ServerConnection.Connection.OptionOperations.UpdateBooleanOption(src.Name, src.Category, option.Group, ((OmOptionBoolean)src).ValueBoolean, src.DataId);
                    break;
                case OmOptionTypes.OmOptionDateTime:
                    Con.ServerConnection.Connection.OptionOperations.UpdateDateTimeOption(src.Name, src.Category, option.Group, ((OmOptionDateTime)src).ValueDateTime, src.DataId);
                    break;
                case OmOptionTypes.OmOptionFile:
                    Con.ServerConnection.Connection.OptionOperations.UpdateFileOption(src.Name, src.Category, option.Group, ((OmOptionFile)src).ValueFilePath, src.DataId);
                    break;
                case OmOptionTypes.OmOptionFolder:
                    Con.ServerConnection.Connection.OptionOperations.UpdateFolderOption(src.Name, src.Category, option.Group, ((OmOptionFolder)src).ValueFolderPath, src.DataId);
                    break;
                case OmOptionTypes.OmOptionList:
                    Con.ServerConnection.Connection.OptionOperations.UpdateListOption(src.Name, src.Category, option.Group, ((OmOptionList)src).ValueSelectedItem, src.DataId);
                    break;
                case OmOptionTypes.OmOptionTime:
                    // Time options are sent as whole seconds, with the fraction dropped: 1 min
                    // 30.7 s becomes 90.
                    Con.ServerConnection.Connection.OptionOperations.UpdateTimeOption(src.Name, src.Category, option.Group, (int)((OmOptionTime)src).ValueTime.TotalSeconds, src.DataId);
                    break;
            }
            MarkItemSynced(src);
        }

        /// <summary>
        /// Deletes the option on the server by name and owner DataId, then marks it synced offline.
        /// </summary>
        private void DeleteFinaly(OmOption srcItem)
        {
            Con.ServerConnection.OptionHandler.DeleteOption(srcItem.Name, srcItem.DataId);
            MarkItemSynced(srcItem);
        }

        protected override void Add(OmOption src)
        {
            UpdateOption(src);
        }

        /// <summary>
        /// DataId is looked up only among offline organisation units. With no DataId, ownerEntity
        /// stays null, and the null-conditional passes null as the owner.
        /// </summary>
        private JalrotorOption GetSvrOption(OmOption srcItem)
        {
            OmDataEntity ownerEntity = null;
            
            if (srcItem.DataId.HasValue)
            {
                ownerEntity = OmDatabase.GetRepository<OmOrganisationUnit>(Con.OfflineDb).GetSingle(ou => ou.Id == srcItem.DataId.Value);
            }
            return Con.ServerConnection.OptionHandler.GetOption(srcItem.Name, ownerEntity?.Convert(ownerEntity.DataType()), false, false);
        }

        protected override void Delete(OmOption srcItem)
        {
            // Both Delete and Edit need the offline change time and fail fast without it.
            if (srcItem.LastOfflineChangeTime == null)
            {
                throw new InvalidOperationException(string.Format("{0} <{1}> is marked for deletion but has no OfflineChangeTime!", srcItem.GetType().Name, srcItem.Id));
            }
            JalrotorOption svrItem = GetSvrOption(srcItem);
            // If the server still has the option, the delete is sent. If it is gone but existed in
            // the snapshot, it was deleted on both sides. Only a warning is logged, and the item
            // is not marked synced.
            if (svrItem != null)
            {
                DeleteFinaly(srcItem);
            }
            else if (Con.RepoWithoutChanges.Exists(srcItem.IdAsString))
            {
                PrisaRio.PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName, string.Format("Warning: {0} <{1}> was deleted offline and online. History not yet implemented", srcItem.GetType().Name, srcItem.Id));
            }
        }

        protected override void Edit(OmOption srcItem)
        {
            if (srcItem.LastOfflineChangeTime == null)
            {
                throw new InvalidOperationException(string.Format("{0} <{1}> is marked for edit but has no OfflineChangeTime!", srcItem.GetType().Name, srcItem.Id));
            }
            JalrotorOption svrItem = GetSvrOption(srcItem);
            // If the server copy is gone, a new offline option is added. An option that existed
            // before is deleted on the server instead.
            if (svrItem == null)
            {
                // the online option is deleted
                if (IsItemNewOfflineData(srcItem))
                {
                    Add(srcItem);
                    return;
                }
                DeleteFinaly(srcItem);
            }
            else
            {
                // No timestamp comparison is made, so the offline value overwrites the server
                // value.
                UpdateOption(srcItem);
            }
        }
    }
}
