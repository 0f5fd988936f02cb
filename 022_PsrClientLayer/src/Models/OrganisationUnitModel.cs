/*
 * Base for editing an organisation unit of type T together with the parent unit it sits under. The
 * constructor decides whether the unit is new and takes the parent id from the argument or from
 * the unit's first data binding. That parent is recorded as _oldParentId, so a later change is
 * detectable through HasBindingChanged. Binding and right events from the session aggregators feed
 * back in: while the unit is read-only, binding events update ParentId on the UI thread, and
 * losing the write right during editing calls DataRightWriteLost. Derived models validate with
 * CheckBasePlausibilities and apply parent changes with MoveDataToSelectedParentOu.
 */
using TorsaRo;
using JalrotorExceptionLib;
using MtoSerializationLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using DevExpress.Mvvm;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public abstract partial class OrganisationUnitModel<T> : PsrModelBase where T : JalrotorOrganisationUnit
    {
        /// <summary>
        /// A per-session node list, used for cached parent names. The descendant check fetches its
        /// own instance.
        /// </summary>
        private readonly SingletonOrganisationUnitNodesList _ouSingleton;

        private bool _isReadonly;
        private T _organisationUnit;
        private Guid _parentId;
        private bool _isNewOrganisationUnit;

        #region Abstract Roots

        /// <summary>
        /// Gets if the model is an active directory object.
        /// </summary>
        public abstract bool IsActiveDirectoryObject { get; }

        /// <summary>
        /// Saves the organisation unit.
        /// </summary>
        public abstract void SaveOrganisationUnit(Action<Exception> inheritanceExceptionOccurred = null);

        /// <summary>
        /// Derived models put back the state they backed up.
        /// </summary>
        public abstract void Undo();

        protected abstract void DisposeOrganisationUnitModel();

        #endregion

        /// <summary>
        /// Gets the old parent identifier.
        /// </summary>
        internal Guid _oldParentId { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="organisationUnit"></param>
        /// <param name="parentId"></param>
        protected OrganisationUnitModel(JalrotorOrganisationUnit organisationUnit, Guid parentId)
        {
            // A null unit or one without an id is treated as not yet saved.
            IsNewOrganisationUnit = organisationUnit == null || organisationUnit.Id == Guid.Empty;
            _ouSingleton = SingletonOrganisationUnitNodesList.GetInstance(SessionId);
            // Every model starts read-only. Derived models switch to edit mode through
            // EditOrganisationUnit.
            _isReadonly = true;

            // These subscriptions are made even when no unit is given. The handlers check for a
            // null unit themselves.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorDataBinding>(OnDataBindingAdded);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorDataBinding>(OnDataBindingRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);

            // With no unit, the parent id and _oldParentId both stay Guid.Empty.
            if (organisationUnit == null) //Start by adding a new OU via ou.ListContextMenu
            {
                return;
            }

            //Start by editing a OU via ou.ListContextMenu
            if (parentId == Guid.Empty)
            {
                //Start by editing a OU via Master key/MasterSlave/OuResolving.xaml
                List<JalrotorDataBinding> dataBindingList = Session?.DataBindingHandler.GetDataBindingByData(organisationUnit.Id);
                // A null list leaves the parent empty. An empty list also does, because
                // FirstOrDefault then yields Guid.Empty and the check below returns.
                if (dataBindingList == null)
                {
                    return;
                }
                // Only the first binding's parent is used. For example, bindings with parents P1
                // and P2 give P1.
                var newParentId = dataBindingList.Select(b => b.ParentDataId).FirstOrDefault();

                if (newParentId == Guid.Empty)
                {
                    return;
                }

                // The field is set directly, so no property change is raised while the model is
                // still being built.
                _parentId = newParentId;
            }
            else
            {
                _parentId = parentId;
            }
            // Records the starting parent, which is what HasBindingChanged and
            // MoveDataToSelectedParentOu compare against.
            _oldParentId = _parentId;
        }

        /// <summary>
        /// Gets / Sets whether the OU is readonly or not
        /// </summary>
        public bool IsReadonly
        {
            get
            {
                return _isReadonly;
            }
            protected set
            {
                SetProperty(ref _isReadonly, value, nameof(IsReadonly));
                // The move check depends on IsReadonly, so the view is told to re-read it.
                OnPropertyChanged(nameof(IsParentOrganisationUnitEnabled));
            }
        }

        /// <summary>
        /// Gets / Sets whether the parent organisation unit is enabled or not.
        /// </summary>
        public bool IsParentOrganisationUnitEnabled
        {
            get
            {
                // Computed on every read, so it follows the current read-only state and rights.
                return CheckIfOrganisationUnitCanMove();
            }
        }

        /// <summary>
        /// Gets the organisation unit.
        /// </summary>
        public T OrganisationUnit
        {
            get
            {
                return _organisationUnit;
            }
            protected set
            {
                // The master-key flag is worked out again for every new unit.
                SetProperty(ref _organisationUnit, value, nameof(OrganisationUnit));

                try
                {
                    IsMasterKeyOrganisationUnit = value != null &&
                                                  Session?.OrganisationUnitHandler.IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(value) == true;
                }
                catch (Exception exception)
                {
                    // If the handler throws, the failure is traced and IsMasterKeyOrganisationUnit
                    // keeps its previous value.
                    PsrTrace.ReportMessage(null, "Exception on OrganisationUnitModel SetOrganisationUnit", exception, PsrTraceCategories.Client);
                }
            }
        }

        /// <summary>
        /// Gets whether the OU is in master key mode or not.
        /// </summary>
        public bool IsMasterKeyOrganisationUnit { get; private set; }

        /// <summary>
        /// Gets the parent identifier.
        /// </summary>
        public Guid ParentId
        {
            get
            {
                return _parentId;
            }
            private set
            {
                SetProperty(ref _parentId, value, nameof(ParentId));
                // The displayed parent name follows the id, so its binding is refreshed too.
                OnPropertyChanged(nameof(ParentGroupName));
            }
        }

        /// <summary>
        /// Gets the name of the parent group
        /// </summary>
        public string ParentGroupName
        {
            get
            {
                // Falls back to the root node's label when there is no session or no cached name,
                // as for an empty parent id.
                return Session?.OrganisationUnitHandler.GetCachedOrganisationUnitName(ParentId, _ouSingleton) ??
                       HandlerResource.RootOrganisationUnitNode;
            }
        }

        /// <summary>
        /// Gets / Sets whether the model is a new organisation unit or not.
        /// </summary>
        public bool IsNewOrganisationUnit
        {
            get
            {
                return _isNewOrganisationUnit;
            }
            private set
            {
                SetProperty(ref _isNewOrganisationUnit, value, nameof(IsNewOrganisationUnit));
            }
        }

        /// <summary>
        /// Gets / Sets a action that is called when the DataRight is changed and there is no WriteRight anymore.
        /// </summary>
        public Action DataRightWriteLost { get; set; }

        /// <summary>
        /// Is called if Data rights are changed.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            // Right changes for other data are ignored.
            if (rightBinding.DataId != OrganisationUnit.Id)
            {
                return;
            }

            try
            {
                bool hasWriteRight = OrganisationUnit.CheckRights(SessionId, Rights.RightWrite);

                // The move right may have changed, so the parent selector's enabled state is
                // refreshed.
                OnPropertyChanged(nameof(IsParentOrganisationUnitEnabled));

                // Losing the write right matters only while the user is editing.
                if (!IsReadonly && !hasWriteRight)
                {
                    DataRightWriteLost?.Invoke();
                }
            }
            catch (Exception exception)
            {
                // Failures are traced as warnings and are not rethrown to the event source.
                PsrTrace.ReportMessage(null, "OrganisationUnitModel->OnDataRightsChanged", exception, PsrTraceCategories.WpfAndUi, EscalationLevels.WarningMessage);
            }
        }

        /// <summary>
        /// Collects every descendant depth-first, each child followed by its own subtree. For
        /// example, with A over B and B over C, a call for A returns B and then C. A null node list
        /// gives an empty list.
        /// </summary>
        private static List<OrganisationUnitNode> GetRecursiveChilds(Guid organisationUnitId, IReadOnlyCollection<OrganisationUnitNode> allNodes)
        {
            var nodes = new List<OrganisationUnitNode>();
            if (allNodes == null)
            {
                return nodes;
            }

            foreach (OrganisationUnitNode node in allNodes.Where(n => n.ParentOrganisationUnitId == organisationUnitId))
            {
                nodes.Add(node);
                List<OrganisationUnitNode> childNodes = GetRecursiveChilds(node.OrganisationUnit.Id, allNodes);
                if (childNodes != null && childNodes.Count > 0)
                {
                    nodes.AddRange(childNodes);
                }
            }
            return nodes;
        }

        /// <summary>
        /// The OU plausibility is checked.
        /// </summary>
        /// <param name="isNewOrganisationUnit"></param>
        /// <exception cref="JalrotorExceptionPlausibility"></exception>
        protected void CheckBasePlausibilities(bool isNewOrganisationUnit)
        {
            if (OrganisationUnit == null)
            {
                // A missing unit is reported as a NullReferenceException, not as a plausibility
                // error.
                throw new NullReferenceException("The OrganisationUnit must not be null!");
            }

            if (OrganisationUnit.Id != Guid.Empty && OrganisationUnit.Id == ParentId)
            {
                throw new JalrotorExceptionPlausibility("The parent organizational unit must not be equal to this organizational unit!", JalrotorExceptionCode.PlausibilityParentOrganisationUnitEqlToOrganisationUnit);
            }

            // A unit without an id cannot have descendants or rights yet, so the remaining checks
            // are skipped.
            if (OrganisationUnit.Id == Guid.Empty)
            {
                return;
            }

            var parentOrganisationUnitId = ParentId;
            if (parentOrganisationUnitId != Guid.Empty)
            {
                // Stops a unit from being moved under one of its own descendants. For example,
                // moving A under C, where C lies below A, throws.
                List<OrganisationUnitNode> nodes = GetRecursiveChilds(OrganisationUnit.Id, SingletonOrganisationUnitNodesList.GetInstance(SessionId).GetAllNodes());
                if (nodes != null && nodes.Count > 0 && nodes.Any(n => n.OrganisationUnit.Id == parentOrganisationUnitId))
                {

                    throw new JalrotorExceptionPlausibility("The parent organizational unit must not be equal to a sub organizational unit!", JalrotorExceptionCode.PlausibilityParentOrganisationUnitEqualToSubOrganisationUnit);
                }
            }

            // The non-short-circuit | evaluates both sides. The right check runs only for an
            // existing unit whose parent has changed.
            if (!HasBindingChanged() | isNewOrganisationUnit)
            {
                return;
            }

            if (!CheckIfOrganisationUnitCanMove())
            {
                throw new JalrotorExceptionPlausibility("Cannot change the group due to missing rights!", JalrotorExceptionCode.PlausibilityDataChangeGroupRightMissing);
            }
        }

        /// <summary>
        /// Gets whether the binding has changed.
        /// </summary>
        protected bool HasBindingChanged()
        {
            // Compares the current parent with the last committed one, not with the backup used by
            // Undo.
            return ParentId != _oldParentId;
        }

        /// <summary>
        /// Checks if the unit may be put into another parent unit: new units always, existing
        /// ones in edit mode with the Move right.
        /// </summary>
        public bool CheckIfOrganisationUnitCanMove()
        {
            // The == true comparison makes a null unit or a failed rights lookup count as not
            // movable.
            return IsNewOrganisationUnit || (!IsReadonly && OrganisationUnit?.CheckRights(SessionId, Rights.RightMove) == true);
        }

        /// <summary>
        /// Checks if the OU exists.
        /// </summary>
        /// <returns>true if the OU was found, else false</returns>
        public bool DataAvailable()
        {
            // Dispatches on the runtime type so the matching handler lookup is used.
            switch (OrganisationUnit)
            {
                case JalrotorOrganisationUnitUser organisationUnitUser:
                    {
                        if (organisationUnitUser.Id != Guid.Empty)
                        {
                            return Session?.OrganisationUnitHandler.GetOrganisationUnitUser(organisationUnitUser.Id) != null;
                        }
                        // A unit without an id has not been saved yet and counts as available.
                        return true;
                    }
                case JalrotorOrganisationUnitGroup organisationUnitGroup:
                    {
                        if (organisationUnitGroup.Id != Guid.Empty)
                        {
                            return Session?.OrganisationUnitHandler.GetOrganisationUnitGroup(organisationUnitGroup.Id) != null;
                        }
                        return true;
                    }
            }
            // Any other unit type, or a null unit, is reported as not available.
            return false;
        }

        /// <summary>
        /// Changes the parent identifier from this model.
        /// </summary>
        /// <param name="newParentId"></param>
        public void ChangeParentId(Guid newParentId)
        {
            // Goes through the setter so the parent name updates. Because _oldParentId is left
            // alone, HasBindingChanged then reports the change.
            ParentId = newParentId;
        }

        /// <summary>
        /// Moves the data to the selected parent OU.
        /// </summary>
        public void MoveDataToSelectedParentOu()
        {
            if (IsNewOrganisationUnit) //Add
            {
                return;
            }

            // Nothing moves for a new unit or when the parent is unchanged.
            if (ParentId == _oldParentId) //Update and not changed
            {
                return;
            }

            if (ParentId != Guid.Empty) //Update and changed
            {
                // A non-empty parent that the handler cannot find as a group stops the move. An
                // empty parent id moves the data to the root.
                if (Session?.OrganisationUnitHandler.GetOrganisationUnitGroup(ParentId) == null)
                {
                    return;
                }            
            }

            Session?.DataHandler.MoveData(OrganisationUnit.Id, ParentId);
            // The new parent becomes the baseline, so HasBindingChanged turns false and a second
            // call does nothing. Without a session the baseline is updated anyway.
            _oldParentId = ParentId;
        }

        /// <summary>
        /// Enables the interaction on the OU.
        /// </summary>
        public void EditOrganisationUnit()
        {
            // Goes through the setter, so IsParentOrganisationUnitEnabled is refreshed as well.
            IsReadonly = false;
        }

        #region Events

        private void OnDataBindingAdded(JalrotorDataBinding dataBinding)
        {
            if (dataBinding == null || OrganisationUnit == null)
            {
                return;
            }

            // Only a binding with both ids set that names this unit as data is applied, and only
            // while the model is read-only so pending edits are not overwritten.
            if (dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty || dataBinding.DataId != OrganisationUnit.Id || !IsReadonly)
            {
                return;
            }

            // The assignment raises property-change notifications, so it runs on the UI thread.
            PsrBindableBase.RunOnUiThread(new System.Action(delegate
            {
                // _oldParentId is not updated here, so HasBindingChanged reports this outside
                // change.
                ParentId = dataBinding.ParentDataId;
            }));
        }

        private void OnDataBindingRemoved(JalrotorDataBinding dataBinding)
        {
            if (dataBinding == null || OrganisationUnit == null)
            {
                return;
            }

            // Only the removal of the binding to the current parent clears it. Removing some other
            // parent binding leaves ParentId as it is.
            if (dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty || dataBinding.DataId != OrganisationUnit.Id || dataBinding.ParentDataId != ParentId || !IsReadonly)
            {
                return;
            }

            PsrBindableBase.RunOnUiThread(new System.Action(delegate
            {
                // An empty parent id means the unit now sits at the root.
                ParentId = Guid.Empty;
            }));
        }

        #endregion

        protected override void DisposeModel()
        {
            // Passes disposal on to the derived model's own clean-up.
            DisposeOrganisationUnitModel();
        }
    }
}
