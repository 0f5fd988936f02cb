using System;
using PelreTec.Structure;

namespace JalneRio.SyncToServer
{
    internal partial class SyncBase<T>
    {
        /// <summary>
        /// A failed right or tag gets the data object (and legitimate) it belongs to, so it is
        /// reported under that object's name.
        /// </summary>
        private T GetMatchingItemsWithDataNameInformation(T item)
        {
            switch (item)
            {
                case OmDataRight right:
                    right.Data = FindData(right.DataId);
                    right.Legitimate = FindData(right.LegitimateId);
                    break;
                case OmDataTag tag:
                    tag.Data = FindData(tag.DataId);
                    break;
            }
            return item;
        }

        private OmDataEntity FindData(Guid id)
        {
            return Find<OmContainer>(id) ?? Find<OmContainerItem>(id) ?? Find<OmOrganisationUnitUser>(id)
                ?? Find<OmOrganisationUnitGroup>(id) ?? Find<OmRole>(id) ?? Find<OmTag>(id) ?? Find<OmApplication>(id);
        }

        private OmDataEntity Find<TData>(Guid id) where TData : OmDataEntity
        {
            return Con.OfflineDb.GetRepository<TData>().GetSingle(d => d.Id == id);
        }
    }
}
