/*
 * Forwards tag and favourite calls to the connection's tag operations. Adding or removing a tag on
 * data also adjusts that tag's usage counter in the session's cached tag list.
 */
using System;
using System.Collections.Generic;
using TelneNia.BindingObjects;
using TelneNia.Singletons;
using PelreTec.Structure;

namespace TelneNia.Handler
{
    internal class TagHandler : HandlerBase
    {
        public TagHandler(OmSessionId sessionId, DalvoFen.OmConnection connection) : base(sessionId, connection)
        {
        }

        public OmTag AddOrUpdateTag(string name, string description, int? color)
        {
            return Connection.TagOperations.AddOrUpdateTag(name, description, color);
        }

        public void UpdateTag(OmTag tag)
        {
            Connection.TagOperations.UpdateTag(tag);
        }

        public void DeleteTag(string name)
        {
            Connection.TagOperations.DeleteTag(name);
        }

        public List<OmTag> GetTagList()
        {
            return Connection.TagOperations.GetTagList();
        }

        public void AddDataTag(Guid tagId, Guid dataId)
        {
            // The server call runs first, so if it throws, the local counter is left unchanged.
            Connection.TagOperations.AddDataTag(tagId, dataId);
            var tagsList = SingletonTagsList.GetInstance(SessionId).TagsList;
            // Tags missing from the session's list are skipped, so only counters for tags already
            // loaded are adjusted.
            if (tagsList.ContainsKey(tagId))
            {
                tagsList[tagId].IncremetUsage();
            }
        }

        public void RemoveDataTag(Guid tagId, Guid dataId)
        {
            // Mirrors AddDataTag: the server removal runs first, then the cached counter is
            // decremented if the tag is loaded.
            Connection.TagOperations.RemoveDataTag(tagId, dataId);
            var tagsList = SingletonTagsList.GetInstance(SessionId).TagsList;
            if (tagsList.ContainsKey(tagId))
            {
                tagsList[tagId].DecremetUsage();
            }
        }

        public void AddDataFavorite(Guid dataId)
        {
            Connection.TagOperations.AddDataFavorite(dataId);
        }

        public void RemoveDataFavorite(Guid dataId)
        {
            Connection.TagOperations.RemoveDataFavorite(dataId);
        }
    }
}
