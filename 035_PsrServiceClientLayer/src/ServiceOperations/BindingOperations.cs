/*
 * Forwards data-binding calls to the remote service through a shared Connection, where each
 * binding links a data id and type to a parent id and type. Each method wraps one service call in
 * a lambda passed to PsrServiceOperation and returns its result unchanged, with no checks or state
 * here.
 */
using AlleRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;


namespace PsrServiceClientLayer.ServiceOperations
{
    public class BindingOperations
    {
        private readonly PsrServiceClientLayer.Service.Connection _connection;

        public BindingOperations(PsrServiceClientLayer.Service.Connection connection)
        {
            _connection = connection;
        }

        public void AddDataBinding(Guid dataId,
                                JalrotorEntityObjectType dataType,
                                Guid parentId,
                                JalrotorEntityObjectType parentType)
        {
            _connection.PsrServiceOperation(x => x.AddDataBinding(dataId, dataType, parentId, parentType));
        }

        public IEnumerable<JalrotorDataBinding> GetDataBindingsByIdList(List<Guid> dataOrParentIds)
        {
            return _connection.PsrServiceOperation(x => x.GetDataBindingsByIdList(dataOrParentIds));
        }

        /// <summary>
        /// A null parentType is forwarded as is, and the service decides how to treat it.
        /// </summary>
        public List<JalrotorDataBinding> GetDataBindingByData(Guid dataId,
                                                        JalrotorEntityObjectType? parentType = null)
        {
            return _connection.PsrServiceOperation(x => x.GetDataBindingByData(dataId, parentType));
        }

        public List<JalrotorDataBinding> GetDataBindingByParent(Guid parentId,
                                                        JalrotorEntityObjectType? dataType = null)
        {
            // Calls the service's plural GetDataBindingsByParent. The optional dataType is passed
            // through, null included.
            return _connection.PsrServiceOperation(x => x.GetDataBindingsByParent(parentId, dataType));
        }

        public List<JalrotorDataBinding> GetDataBindingsByParentType(JalrotorEntityObjectType type)
        {
            return _connection.PsrServiceOperation(x => x.GetDataBindingsByParentType(type));
        }

        public void RemoveDataBinding(Guid id, Guid parentId)
        {
            // Needs both the data id and the parent id, unlike RemoveAllDataBinding, which takes
            // one id and an optional parent type.
            _connection.PsrServiceOperation(x => x.RemoveDataBinding(id, parentId));
        }

        public void RemoveAllDataBinding(Guid id, JalrotorEntityObjectType? parentType = null)
        {
            _connection.PsrServiceOperation(x => x.RemoveAllDataBinding(id, parentType));
        }
    }
}
