/*
 * Maintains binding records between data entities and their parents, using a repository taken from
 * the connection given at construction. Adding reuses an existing record for the same data and
 * parent pair, even one already deleted, rather than inserting a duplicate. Organisation-unit
 * bindings resolve the parent first as a group, then as a user. Each write sets the record's
 * EntityState before the repository call, and removals do nothing when nothing matches.
 */
using System;
using System.Collections.Generic;
using ElnoTra;
using PelreTec.Structure;

namespace DalvoFen.Manager
{
    internal class OmBindingManager : OmManagerBase
    {
        #region Fields

        private readonly IGenericDataRepository<OmDataBinding> _dataBindingRepository;

        #endregion

        #region Constructors

        public OmBindingManager(OmConnection connection) : base(connection)
        {
            _dataBindingRepository = OmDatabase.GetRepository<OmDataBinding>(connection);
        }

        #endregion

        #region Public Methods

        public void AddDataBinding(Guid dataId, AlleRo.JalrotorEntityObjectType dataType, Guid parentId,
            AlleRo.JalrotorEntityObjectType parentType)
        {
            // GetSingleWithDeleted is used so that a binding deleted earlier is found and revived
            // rather than added a second time for the same pair.
            var dataBinding = _dataBindingRepository.GetSingleWithDeleted(b => b.DataId == dataId && b.ParentDataId == parentId);
            if (dataBinding != null)
            {
                // Clearing the offline deletion flag and marking the record Modified turns the
                // removed binding back into a live one.
                dataBinding.DeletedInOfflineMode = false;
                dataBinding.EntityState = OmDataBinding.EntityStates.Modified;
                _dataBindingRepository.Update(dataBinding);
                return;
            }

            dataBinding = new OmDataBinding(dataId, dataType, parentId, parentType)
            {
                EntityState = OmDataBinding.EntityStates.Added
            };
            _dataBindingRepository.Add(dataBinding);
        }

        public void AddOrganisationUnitDataBinding(Guid dataId, AlleRo.JalrotorEntityObjectType dataType,
            Guid organisationUnitId)
        {
            // The id is looked up among groups first, and the user repository is tried only when
            // that lookup yields null.
            var organisationUnit =
                OmDatabase.GetRepository<OmOrganisationUnitGroup>(CurrentConnection)
                    .GetSingle(g => g.Id == organisationUnitId) as OmOrganisationUnit ??
                OmDatabase.GetRepository<OmOrganisationUnitUser>(CurrentConnection).GetSingle(u => u.Id == organisationUnitId);
            // An id that matches neither a group nor a user creates no binding and raises no
            // error.
            if (organisationUnit == null)
            {
                return;
            }
            // The parent type comes from the resolved unit itself, not from the caller.
            AddDataBinding(dataId, dataType, organisationUnit.Id, organisationUnit.DataType());
        }

        public IEnumerable<OmDataBinding> GetDataBindingByData(Guid dataId)
        {
            return _dataBindingRepository.GetList(b => b.DataId == dataId);
        }

        public IEnumerable<OmDataBinding> GetDataBindingsByParent(Guid parentId)
        {
            return _dataBindingRepository.GetList(b => b.ParentDataId == parentId);
        }

        public void RemoveAllDataBinding(Guid id)
        {
            var dataBindings = _dataBindingRepository.GetList(b => b.DataId == id);
            if (dataBindings == null)
            {
                return;
            }

            foreach (var binding in dataBindings)
            {
                // Each binding is marked Deleted before Remove, the same way RemoveDataBinding
                // does it.
                binding.EntityState = OmDataBinding.EntityStates.Deleted;
                _dataBindingRepository.Remove(binding);
            }
        }

        public void RemoveDataBinding(Guid id, Guid parentId)
        {
            var dataBinding = _dataBindingRepository.GetSingle(b => b.DataId == id && b.ParentDataId == parentId);
            if (dataBinding == null)
            {
                return;
            }
            dataBinding.EntityState = OmDataBinding.EntityStates.Deleted;
            _dataBindingRepository.Remove(dataBinding);
        }

        #endregion
    }
}
