/*
 * Forwards tag, tagging and favourite calls to the service through one Connection: each method
 * captures its arguments in a lambda given to PsrServiceOperation, which calls a member on the
 * argument it receives. Most members share the wrapper's name, but the parameterless GetTagList
 * maps to GetTags. The bulk methods that take a list of data ids also carry an optional
 * organisation unit id and a tokenIdentity, both forwarded unchanged.
 */
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class TagOperations
    {
        /// <summary>
        /// Set once by the constructor and read by every method; nothing here checks it for null.
        /// </summary>
        private readonly Connection _connection;

        public TagOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// color is nullable and passed on as is; this class sets no default for a missing value.
        /// </summary>
        public JalrotorTag AddOrUpdateTag(string name, string description, int? color)
        {
            return _connection.PsrServiceOperation(x => x.AddOrUpdateTag(name, description, color));
        }

        public void UpdateTag(JalrotorTag tag)
        {
            _connection.PsrServiceOperation(x => x.UpdateTag(tag));
        }

        public void DeleteTag(string name)
        {
            _connection.PsrServiceOperation(x => x.DeleteTag(name));
        }

        /// <summary>
        /// This overload calls the service's GetTags rather than GetTagList, so no ListFilter is
        /// involved at all.
        /// </summary>
        public List<JalrotorTag> GetTagList()
        {
            return _connection.PsrServiceOperation(x => x.GetTags());
        }

        public List<JalrotorTag> GetTagList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetTagList(filter));
        }

        public List<JalrotorTag> GetTagsFromTagIds(List<Guid> tagIds)
        {
            return _connection.PsrServiceOperation(x => x.GetTagsFromTagIds(tagIds));
        }

        public ListFilter GetTagListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetTagListFilter(defaultFilter));
        }


        public TagGlobalUsageInfo GetTagGlobalUsageInfo(Guid tagId)
        {
             return _connection.PsrServiceOperation(x => x.GetTagGlobalUsageInfo(tagId));
        }
        /// <summary>
        /// take is forwarded without a range check, so zero or negative values reach the service as
        /// given.
        /// </summary>
        public List<TagGlobalUsageInfo> GetTagGlobalUsageInfos(int take)
        {
              return _connection.PsrServiceOperation(x => x.GetTagGlobalUsageInfos(take));

        }

        public void AddDataTag(Guid tagId, Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.AddDataTag(tagId, dataId));
        }

        public void RemoveDataTag(Guid tagId, Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveDataTag(tagId, dataId));
        }

        public IList<Guid> GetCurrentUserFavouriteDataIds()
        {
            return _connection.PsrServiceOperation(x => x.GetCurrentUserFavouriteDataIds());
        }

        public void AddDataFavorite(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.AddDataFavorite(dataId));
        }

        public void AddOrganisationUnitDataFavorite(Guid dataId, Guid organisationUnitId)
        {
            _connection.PsrServiceOperation(x => x.AddOrganisationUnitDataFavorite(dataId, organisationUnitId));
        }

        public void RemoveDataFavorite(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveDataFavorite(dataId));
        }

        /// <summary>
        /// A null organisationUnitId is forwarded as null; RemoveTagFromDatas and
        /// UpdateDataFavorites take the same argument shape.
        /// </summary>
        public void AddTagToDatas(Guid tagId, List<Guid> dataIds, Guid? organisationUnitId, Int32 tokenIdentity)
        {
            _connection.PsrServiceOperation(x => x.AddTagToDatas(tagId, dataIds, organisationUnitId, tokenIdentity));
        }

        public void RemoveTagFromDatas(Guid tagId, List<Guid> dataIds, Guid? organisationUnitId, Int32 tokenIdentity)
        {
            _connection.PsrServiceOperation(x => x.RemoveTagFromDatas(tagId, dataIds, organisationUnitId, tokenIdentity));
        }

        public void UpdateDataFavorites(List<Guid> dataIds, Guid? organisationUnitId, Int32 tokenIdentity)
        {
            _connection.PsrServiceOperation(x => x.UpdateDataFavorites(dataIds, organisationUnitId, tokenIdentity));
        }

        /// <summary>
        /// Returns the list produced by the service call for dataId rather than the list that was
        /// passed in.
        /// </summary>
        public List<JalrotorDataTag> SetDataTags(List<JalrotorDataTag> dataTags, Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x.SetDataTags(dataTags, dataId));
        }

    }
}
