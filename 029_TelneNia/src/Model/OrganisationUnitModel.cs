/*
 * Abstract base for models that edit one organisation unit: it holds the live unit, its parent id
 * and a read-only flag. When no parent id is given, the parent is looked up from the unit's data
 * bindings. The starting parent is remembered so that moves can be detected and the binding
 * rewritten. The parent's display name comes from the session's shared organisation unit node
 * list.
 */
using AlleRo;
using PrisaRio;
using TelneNia.BindingObjects;
using TelneNia.Base;
using TelneNia.Handler;
using TelneNia.Singletons;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using BridaTix.Helpers;
using AlleLio.Language;
using System;
using System.Linq;

namespace TelneNia.Model
{
    public abstract class OrganisationUnitModel : PsrModelBase
    {
        #region Fields

        private Guid _oldParentId;
        SingletonOrganisationUnitNodesList _ouSingleton;

        #endregion

        #region Constructor

        protected OrganisationUnitModel(OmSessionId sessionId, OmOrganisationUnit organisationUnit, Guid parentId) : base(sessionId)
        {
            // The node list is fetched before the null check, so ParentGroupName works even when
            // no unit was passed.
            _ouSingleton = SingletonOrganisationUnitNodesList.GetInstance(SessionId);

            if (organisationUnit == null)
            {
                // The early returns here and below leave both the parent id and the remembered
                // original parent at Guid.Empty, which means root.
                return;
            }

            OrganisationUnit = organisationUnit;

            if (parentId == Guid.Empty)
            {
                var dataBindings = Session.DataBindingHandler.GetDataBindingByData(organisationUnit.Id);
                if (dataBindings == null)
                {
                    return;
                }

                // Only the first binding's parent is used. An empty binding list gives Guid.Empty
                // and so ends as a root unit.
                Guid bindingParentId = dataBindings.Select(b => b.ParentDataId).FirstOrDefault();
                if (bindingParentId == Guid.Empty)
                {
                    return;
                }
                _parentId = bindingParentId;
            }
            else
            {
                _parentId = parentId;
            }

            // Records the starting parent so HasBindingChanged and ModifyBinding can tell whether
            // the unit was moved.
            _oldParentId = _parentId;
        }
        #endregion

        #region Properties

        private bool _isReadonly;
        public bool IsReadonly
        {
            get { return _isReadonly; }
            set { SetProperty(ref _isReadonly, value); }
        }

        private OmOrganisationUnit _organisationUnit;
        public OmOrganisationUnit OrganisationUnit
        {
            get { return _organisationUnit; }
            protected set { SetProperty(ref _organisationUnit, value); }
        }
                
        private Guid _parentId;

        public Guid ParentId
        {
            get { return _parentId; }
            // ParentGroupName derives from ParentId, so its change is raised as well.
            private set { SetProperty(ref _parentId, value); OnPropertyChanged("ParentGroupName");}
        }

        public string ParentGroupName
        {
            get {

                // If ParentId is empty or not in the shared node list, the root node's resource
                // name is shown instead.
                var parentGroup = _ouSingleton.OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit.Id == ParentId);
                if (parentGroup?.OrganisationUnit != null)
                {
                    return parentGroup.OrganisationUnit.DataName();
                }

                return HandlerResource.RootOrganisationUnitNode;
            }
        }

        public bool IsNewOrganisationUnit
        {
            get
            {
                // A missing unit or an unsaved one with an empty id counts as new.
                if (OrganisationUnit == null)
                {
                    return true;
                }
                return OrganisationUnit.Id == Guid.Empty;
            }
        }
        #endregion

        #region private functions

        /// <summary>
        /// Binds the unit under ParentId, with the parent typed as a group. Returns false without
        /// writing when there is no parent (root) or the binding already exists. The duplicate case
        /// is logged.
        /// </summary>
        private bool AddBinding()
        {
            if (ParentId == Guid.Empty)
            {
                return false;
            }

            if (Session.DataBindingHandler.BindingExists(OrganisationUnit.Id, ParentId))
            {
                DebugHelper.AddDebugEntry(
                    string.Format("The Binding {0} - {1} already exists!", OrganisationUnit.Id, ParentId), PsrTraceCategories.Data);
                return false;
            }

            Session.DataBindingHandler.AddDataBinding(OrganisationUnit.Id, OrganisationUnit.DataType(), ParentId, 
                    JalrotorEntityObjectType.EntityObjectTypeGroup);

            return true;
        }

        /// <summary>
        /// Moves an existing unit's binding from the starting parent to the current one. Returns
        /// false when the unit is unsaved, the parent is unchanged, or a non-empty new parent is
        /// not a known group.
        /// </summary>
        private bool ModifyBinding()
        {
            if (OrganisationUnit.Id == Guid.Empty)
            {
                return false;
            }

            if (ParentId == _oldParentId)
            {
                return false;
            }

            if (ParentId != Guid.Empty)
            {
                if (Session.OrganisationUnitHandler.GetOrganisationUnitGroup(ParentId) == null)
                {
                    return false;
                }
            }
            
            // The old binding is removed first. When the new parent is Guid.Empty, AddBinding adds
            // nothing, which leaves the unit at root, and the method still returns true.
            Session.DataBindingHandler.RemoveDataBinding(OrganisationUnit.Id,_oldParentId);
            AddBinding();
            return true;
        }

        #endregion

        #region protected functions

        protected bool HasBindingChanged()
        {
            return ParentId != _oldParentId;
        }
        #endregion

        #region public functions

        public bool DataAvailable()
        {
            return false;
        }

        public void ChangeParentId(Guid newParentId)
        {
            ParentId = newParentId;
        }

        public void EditOrganisationUnit()
        {
            IsReadonly = false;
        }
        #endregion

        #region override functions
        /// <summary>
        /// Disposal is passed to the subclass hook, so each subclass frees its own resources.
        /// </summary>
        protected override void DisposeModel()
        {
            DisposeOrganisationUnitModel();
        }

        protected abstract void DisposeOrganisationUnitModel();
        #endregion

    }
}
