/*
 * Wraps the connection's binding operations for one session and mirrors each server-side add,
 * remove and lookup of a data-to-parent binding in a local cache. Lookup results are added to the
 * cache. Existence checks read the cache first and only query the server by parent on a miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using TelneNia.Caches;
using TelneNia.Extensions;
using PelreTec.Structure;
using DalvoFen;

namespace TelneNia.Handler
{
    internal class DataBindingHandler : HandlerBase
    {
        private readonly DataBindingCache _dataBindingCache;

        public DataBindingHandler(OmSessionId sessionId, OmConnection connection) : base(sessionId, connection)
        {
            // Each handler starts with its own empty cache, so nothing is shared between handler
            // instances.
            _dataBindingCache = new DataBindingCache();
        }

        public void AddDataBinding(Guid dataId, JalrotorEntityObjectType dataType, Guid parentId, JalrotorEntityObjectType parentType)
        {
            Connection.BindingOperations.AddDataBinding(dataId, dataType, parentId, parentType);
            _dataBindingCache.AddDataBinding(dataId, parentId);
        }

        public void RemoveDataBinding(Guid id, Guid parentId)
        {
            // The server removal is skipped when no binding is found, but the cache entry is
            // removed either way.
            if (BindingExists(id, parentId))
            {
                Connection.BindingOperations.RemoveDataBinding(id, parentId);
            }

            _dataBindingCache.RemoveDataBinding(id, parentId);
        }

        public void RemoveAllDataBinding(Guid id)
        {
            Connection.BindingOperations.RemoveAllDataBinding(id);
            _dataBindingCache.RemoveAllDataBindingsOfData(id);
        }

        public bool MoveDataBinding(Guid dataId, JalrotorEntityObjectType dataType, Guid parentId, JalrotorEntityObjectType parentType)
        {
            // Without move rights the method returns false and changes no bindings.
            if (!Connection.User.HasLegitimateDataRight(SessionId, dataId, OmRights.RightMove))
            {
                return false;
            }

            // Every existing parent of the data is dropped first, so afterwards the data is bound
            // only to the new parent.
            RemoveAllDataBinding(dataId);
            AddDataBinding(dataId, dataType, parentId, parentType);
            return true;
        }

        public List<OmDataBinding> GetDataBindingByData(Guid dataId)
        {
            List<OmDataBinding> dataBindingData = Connection.BindingOperations.GetDataBindingByData(dataId);
            _dataBindingCache.AddDataBindingsRange(dataBindingData);
            return dataBindingData;
        }

        public List<OmDataBinding> GetDataBindingByParent(Guid parentId)
        {
            List<OmDataBinding> dataBindingData = Connection.BindingOperations.GetDataBindingByParent(parentId);
            _dataBindingCache.AddDataBindingsRange(dataBindingData);
            return dataBindingData;
        }

        public bool BindingExists(Guid id, Guid parentId)
        {
            // A cache miss does not mean the binding is absent; the parent's bindings are fetched,
            // which also caches them.
            if (_dataBindingCache.DataBindingExistsInCache(id, parentId))
            {
                return true;
            }

            List<OmDataBinding> parentData = GetDataBindingByParent(parentId);
            return parentData.Any(b => b.DataId == id);
        }
    }
}
