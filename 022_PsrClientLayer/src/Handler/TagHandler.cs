/*
 * Handles tags and favorites on data for one session, and most methods forward to TagOperations.
 * AddDataTag and RemoveDataTag also keep the session's cached tag list from SingletonTagsList in
 * step. They adjust a tag's usage count only after the server call returns, and only if that tag
 * is already cached. The favorite methods and the bulk methods that take a tokenIdentity touch no
 * local state.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
  internal class TagHandler : HandlerBase
  {
    #region Constructors

    public TagHandler(SessionId sessionId, Connection connection)
       : base(sessionId, connection)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// The server decides whether the tag is added or updated from name, description and the
    /// optional color. The tag it returns is passed back unchanged.
    /// </summary>
    public JalrotorTag AddOrUpdateTag(string name, string description, int? color)
    {

      return this.Connection.TagOperations.AddOrUpdateTag(name, description, color);
    }

    public void UpdateTag(JalrotorTag tag)
    {
      this.Connection.TagOperations.UpdateTag(tag);
    }

    public void DeleteTag(string name)
    {
      this.Connection.TagOperations.DeleteTag(name);
    }

    public List<JalrotorTag> GetTagList()
    {
      return this.Connection.TagOperations.GetTagList();
    }

    public List<JalrotorTag> GetTagsFromTagIds(List<Guid> tagIds)
    {
      return this.Connection.TagOperations.GetTagsFromTagIds(tagIds);
    }

    public TagGlobalUsageInfo GetTagGlobalUsageInfo(Guid tagId)
    {
      return this.Connection.TagOperations.GetTagGlobalUsageInfo(tagId);
    }

    public List<TagGlobalUsageInfo> GetTagGlobalUsageInfos(int take)
    {
      return this.Connection.TagOperations.GetTagGlobalUsageInfos(take);
    }

    public void AddDataTag(Guid tagId, Guid dataId)
    {
      this.Connection.TagOperations.AddDataTag(tagId, dataId);

      // The server call comes first, so if it throws, the cached usage count is left as it was.
      ObservableDictionary<Guid, TagBinding> tagList = SingletonTagsList.GetInstance(this.SessionId).TagsList;

      // The increment runs through PsrBindableBase.RunOnUiThread. A tag missing from the cache is
      // skipped rather than added.
      PsrBindableBase.RunOnUiThread(() =>
      {
        if (tagList.ContainsKey(tagId))
          tagList[tagId].IncremetUsage();
      });

      var handlerSession = HandlerManager.GetSession(this.SessionId);

      // After tagging, an offline mode sync is queued with true, but only when offline sync is
      // enabled for the session.
      if (handlerSession.OfflineModeHandler.IsOfflineModeSyncEnabled)
      {
        handlerSession.OfflineModeHandler.QueueOfflineModeSync(true);
      }
    }

    public void RemoveDataTag(Guid tagId, Guid dataId)
    {
      this.Connection.TagOperations.RemoveDataTag(tagId, dataId);

      
      ObservableDictionary<Guid, TagBinding> tagList = SingletonTagsList.GetInstance(this.SessionId).TagsList;

      // Here the decrement runs on the calling thread, and no offline sync is queued.
      if (tagList.ContainsKey(tagId))
        tagList[tagId].DecremetUsage();
    }

    public void AddDataFavorite(Guid dataId)
    {
      this.Connection.TagOperations.AddDataFavorite(dataId);
    }

    public void AddOrganisationUnitDataFavorite(Guid dataId, Guid organisationUnitId)
    {
      this.Connection.TagOperations.AddOrganisationUnitDataFavorite(dataId, organisationUnitId);
    }

    public void RemoveDataFavorite(Guid dataId)
    {
      this.Connection.TagOperations.RemoveDataFavorite(dataId);
    }

    public void AddTagToDatas(Guid tagId, List<Guid> dataIds, Guid? organisationUnitId, int tokenIdentity)
    {
      this.Connection.TagOperations.AddTagToDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
    }

    public void RemoveTagFromDatas(Guid tagId, List<Guid> dataIds, Guid? organisationUnitId, int tokenIdentity)
    {
      this.Connection.TagOperations.RemoveTagFromDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
    }

    public void UpdateDataFavorites(List<Guid> dataIds, Guid? organisationUnitId, int tokenIdentity)
    {
      this.Connection.TagOperations.UpdateDataFavorites(dataIds, organisationUnitId, tokenIdentity);
    }

    public List<JalrotorDataTag> SetDataTags(List<JalrotorDataTag> dataTags, Guid dataId)
    {
      return this.Connection.TagOperations.SetDataTags(dataTags, dataId);
    }

    #endregion
  }
}
