/*
 * Sends offline data rights to the server during sync. Add creates the right with its flags, then
 * pushes key, owner right, secured data and validity dates through separate calls. It then marks
 * the item synced. Delete removes only the flags the offline right carries.
 */
using AlleRo;
using PsrClientLayer.Handler;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.Extensions;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    #region Using Directives

    using System;
    using System.Linq;

    #endregion

    internal class ItemHandlerRights : ItemHandlerBase<OmDataRight>
    {
        private readonly Rights _allRights;
        public ItemHandlerRights(ConnectionHelper<OmDataRight> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
            // ORs every Rights value together: for values 1, 2 and 4 this gives 7. Aggregate
            // throws InvalidOperationException if the enum has no values.
            _allRights = Enum.GetValues(typeof(Rights)).Cast<Rights>().Aggregate((combined, right) => combined | right);
    }

        /// <summary>
        /// Removes only the flags of the converted offline right, not every flag the server holds
        /// for this pair.
        /// </summary>
        private void DeleteFinaly(OmDataRight srcItem)
        {
            JalrotorDataRight dr = srcItem.Convert();

            Con.ServerConnection.RightHandler.RemoveLegitimateDataRight(srcItem.DataId, srcItem.LegitimateId, dr.Rights);
            MarkItemSynced(srcItem);
        }

        private JalrotorDataRight GetServerObject(OmDataRight right)
        {
            return Con.ServerConnection.RightHandler.GetLegitimateDataRight(right.DataId, right.LegitimateId, _allRights);
        }

        /// <summary>
        /// With svrItem null, every null-conditional comparison counts as different. So owner
        /// right, secured data and valid dates are always sent, and the key is sent when it is
        /// non-null. With a server copy, only changed properties are sent, and keys are compared
        /// byte by byte with SequenceEqual.
        /// </summary>
        private void CheckUpdateRightProperties(OmDataRight item, JalrotorDataRight svrItem = null)
        {
            RightHandler rH = Con.ServerConnection.RightHandler;
            if (item.RightKey != null)
            {
                if (svrItem?.RightKey == null || !item.RightKey.SequenceEqual(svrItem.RightKey))
                {
                    rH.UpdateLegitimateDataRightKey(item.DataId, item.LegitimateId, item.RightKey);
                }
            }
            if (item.OwnerRight != svrItem?.OwnerRight)
            {
                rH.UpdateLegitimateDataRightOwnerRight(item.DataId, item.LegitimateId, item.OwnerRight);
            }
            if (item.SecuredData != svrItem?.SecuredData)
            {
                rH.UpdateLegitimateDataRightSecuredData(item.DataId, item.LegitimateId, item.SecuredData);
            }
            if (!item.ValidFrom.DateEquals(svrItem?.ValidFrom) || !item.ValidTo.DateEquals(svrItem?.ValidTo))
            {
                rH.UpdateLegitimateDataRightValidDate(item.DataId, item.LegitimateId, item.ValidFrom, item.ValidTo);
            }
        }

        protected override void Add(OmDataRight item)
        {
            JalrotorDataRight dr = item.Convert();
            Con.ServerConnection.RightHandler.AddLegitimateDataRight(item.DataId, item.LegitimateId, dr.Rights);
            // Called without a server copy, so all properties are pushed after the flags are
            // created.
            CheckUpdateRightProperties(item);
            MarkItemSynced(item);
        }

        protected override void Delete(OmDataRight srcItem)
        {
        }

        protected override void Edit(OmDataRight srcItem)
        {
        }
    }
}
