/*
 * Passes data-binding calls for one session to Connection.BindingOperations, linking a data item
 * to a parent entity. Only removal adds logic. RemoveDataBinding first asks BindingExists, which
 * reads the parent's bindings and looks for the data id. As a result, removing a missing binding
 * does nothing instead of reaching the service.
 */
using System;
using AlleRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Linq;
using static PsrClientLayer.Handler.SessionId;

namespace PsrClientLayer.Handler
{
    internal class DataBindingHandler : HandlerBase
    {
        public DataBindingHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public void AddDataBinding(Guid dataId, JalrotorEntityObjectType dataType, Guid parentId, JalrotorEntityObjectType parentType)
        {
            Connection.BindingOperations.AddDataBinding(dataId, dataType, parentId, parentType);
        }

        public void RemoveDataBinding(Guid id, Guid parentId)
        {
            // Each removal costs an extra read of the parent's bindings.
            if (BindingExists(id, parentId))
            {
                Connection.BindingOperations.RemoveDataBinding(id, parentId);
            }
        }

        public void RemoveAllDataBinding(Guid id, JalrotorEntityObjectType? parentType = null)
        {
            Connection.BindingOperations.RemoveAllDataBinding(id, parentType);
        }

        public List<JalrotorDataBinding> GetDataBindingByData(Guid dataId, JalrotorEntityObjectType? parentType = null)
        {
            return Connection.BindingOperations.GetDataBindingByData(dataId, parentType);
        }

        public List<JalrotorDataBinding> GetDataBindingByParent(Guid parentId, JalrotorEntityObjectType? dataType = null)
        {
            return Connection.BindingOperations.GetDataBindingByParent(parentId, dataType);
        }

        public bool BindingExists(Guid id, Guid parentId)
        {
            // No data type filter is passed, so the parent's bindings of every data type are
            // searched; an empty list gives false.
            var res = GetDataBindingByParent(parentId);
            return res.Any(b => b.DataId == id);
        }
    }
}
