/*
 * Wraps one organisation unit group for editing. The constructor works on a deep copy of the group
 * it is given and reloads an existing group from Session.OrganisationUnitHandler. It also makes
 * sure a tag list exists, puts a group without an id straight into edit mode, and stores a backup
 * copy with the parent id for change detection and Undo. SaveOrganisationUnit validates the group
 * and then adds or updates it through the handler, backs up the stored result and publishes an add
 * or edit event on the session aggregators. The model is then set back to read-only. Edit events
 * raised elsewhere replace the group only while the model is read-only and already saved.
 */
using System;
using MiriTra;
using TorsaRo;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using DevExpress.Mvvm;
using System.Collections.Generic;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class OrganisationUnitGroupModel : OrganisationUnitModel<JalrotorOrganisationUnitGroup>
    {
        private JalrotorOrganisationUnitGroup _originalGroup;
        private Guid _originalParentId;
        private Action<Exception> _inheritanceExceptionOccurred;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OrganisationUnitGroupModel() : this(new JalrotorOrganisationUnitGroup(), Guid.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="organisationUnitGroup"></param>
        /// <param name="parentId"></param>
        public OrganisationUnitGroupModel(JalrotorOrganisationUnitGroup organisationUnitGroup, Guid parentId)
            : base(organisationUnitGroup, parentId)
        {
            // The subscription is made before OrganisationUnit is set, which is why OnGroupChanged
            // checks for a null unit.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitGroup>(OnGroupChanged);

            // Working on a copy keeps edits away from the caller's object until they are saved.
            OrganisationUnit = organisationUnitGroup == null ? new JalrotorOrganisationUnitGroup() : organisationUnitGroup.DeepClone();

            // For an existing group the copy is replaced by the handler's current version, or by
            // an empty group when none is found. A new group keeps the copy.
            Reload();

            // The clone or the reloaded group can come without tags, and the view works on this
            // list.
            if (OrganisationUnit.DataTags == null)
            {
                OrganisationUnit.DataTags = new System.Collections.Generic.List<JalrotorDataTag>();
            }

            // A group without an id has never been saved, so it opens in edit mode.
            if (OrganisationUnit.Id == Guid.Empty)
            {
                EditOrganisationUnit();
            }

            // The backup is taken after all the adjustments above, so they do not count as user
            // changes.
            BackupGroup();
            // Validation errors are filled in at once, so an empty name is flagged before the user
            // types anything.
            CheckPlausi();
        }

        /// <summary>
        /// Gets if the model is an active directory object.
        /// </summary>
        public override bool IsActiveDirectoryObject
        {
            get
            {
                // an AD user has a organisation unit so this method can call null safe
                return OrganisationUnit != null && OrganisationUnit.IsActiveDirectoryObject();
            }
        }

        /// <summary>
        /// Gets / Sets the name of the group.
        /// </summary>
        public string GroupName
        {
            get
            {
                return OrganisationUnit?.GroupName;
            }
            set
            {
                // Without a unit there is nothing to rename, so the value is dropped and no
                // notification is raised.
                if (OrganisationUnit == null)
                {
                    return;
                }

                OrganisationUnit.GroupName = value;
                // Errors are rebuilt on every change, so the view always shows the state of the
                // current name.
                CheckPlausi();
                OnPropertyChanged(nameof(GroupName));
            }
        }

        /// <summary>
        /// Sets the group backup.
        /// </summary>
        private void BackupGroup()
        {
            //a clone so that the HasModelChanged method does not
            //allways return false because the objects are the same

            JalrotorOrganisationUnitGroup group = OrganisationUnit ?? new JalrotorOrganisationUnitGroup();
            // The parent id is saved together with the group so that Undo can restore both.
            _originalGroup = group.Clone();
            _originalParentId = ParentId;
        }

        /// <summary>
        /// Gets whether the group has changed.
        /// </summary>
        private bool HasGroupChanged()
        {
            // The comparison is made against the copy held by the service, not against the local
            // backup.
            JalrotorOrganisationUnitGroup group = Session.OrganisationUnitHandler.GetOrganisationUnitGroup(OrganisationUnit.Id);

            if (group == null)
            {
                // A group the service does not know counts as changed, so UpdateGroup goes on and
                // sends it.
                return true;
            }

            return !(group == OrganisationUnit);
        }

        /// <summary>
        /// The plausibility check for the group.
        /// </summary>
        /// <param name="group"></param>
        /// <exception cref="JalrotorExceptionPlausibility"></exception>
        public static void CheckGroupPlausibilities(JalrotorOrganisationUnitGroup group)
        {
            // Being static, this check can validate any group without a model. Each failure throws
            // JalrotorExceptionPlausibility with its own code.
            if (group == null)
            {
                throw new JalrotorExceptionPlausibility("The group is invalid!", JalrotorExceptionCode.PlausibilityGroupIsInvalid);
            }

            if (string.IsNullOrWhiteSpace(group.GroupName))
            {
                throw new JalrotorExceptionPlausibility("The group name must not be empty.", JalrotorExceptionCode.PlausibilityNameIsEmpty);
            }

            // For example, a 256-character name passes and a 257-character name throws.
            if (group.GroupName != null && group.GroupName.Length > 256)
            {
                throw new JalrotorExceptionPlausibility("The group name must not exceed the length of 256 characters.", JalrotorExceptionCode.PlausibilityNameExceedsPropertySize);
            }
        }

        /// <summary>
        /// Adds the group.
        /// </summary>
        private void AddGroup()
        {
            if (OrganisationUnit == null)
            {
                throw new JalrotorExceptionPlausibility("The group is invalid!", JalrotorExceptionCode.PlausibilityGroupIsInvalid);
            }

            // Both checks throw JalrotorExceptionPlausibility before the handler is called, so an
            // invalid group never reaches the service.
            CheckGroupPlausibilities(OrganisationUnit);
            CheckBasePlausibilities(true);

            // The returned group replaces the local one, so it carries what the service assigned,
            // such as the stored id.
            JalrotorOrganisationUnitGroup newGroup = Session.OrganisationUnitHandler.AddOrganisationUnitGroup(OrganisationUnit, ParentId);
            OrganisationUnit = newGroup;
            // Applies the parent's inheritance to the new group. Any errors go to the callback
            // stored by SaveOrganisationUnit.
            UseRightTemplate();
            BackupGroup();

            // A null result still leaves OrganisationUnit null and the backup as an empty group,
            // but no add event is published.
            if (newGroup == null)
            {
                return;
            }
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, newGroup);
        }

        /// <summary>
        /// Updates the group.
        /// </summary>
        private void UpdateGroup()
        {
            if (OrganisationUnit == null)
            {
                throw new JalrotorExceptionPlausibility("The group is invalid!", JalrotorExceptionCode.PlausibilityGroupIsInvalid);
            }

            // Validation runs before the change check, so an invalid group throws even when
            // nothing differs from the service copy.
            CheckGroupPlausibilities(OrganisationUnit);
            CheckBasePlausibilities(false);

            if (!HasGroupChanged())
            {
                // Nothing is sent and no edit event is published when the service copy already
                // equals the local group.
                return;
            }

            if (!IsNewOrganisationUnit)
            {
                if (_oldParentId != ParentId)
                {
                    if (ParentId != Guid.Empty)
                    {
                        // Data is moved only to a real parent. MoveDataToSelectedParentOu also
                        // updates _oldParentId once the move is done.
                        MoveDataToSelectedParentOu();
                    }
                }
            }
            
            Session.OrganisationUnitHandler.UpdateOrganisationUnitGroup(OrganisationUnit);
            // The saved group is read back so the model holds the service's version. It keeps the
            // local object if the read returns null.
            OrganisationUnit = Session.OrganisationUnitHandler.GetOrganisationUnitGroup(OrganisationUnit.Id) ?? OrganisationUnit;
            BackupGroup();

            CurrentSession.Aggregators?.PublishEditEvent(SessionId, OrganisationUnit);
        }

        /// <summary>
        /// Checks if the values of all properties are correct and valid
        /// </summary>
        private void CheckPlausi()
        {
            // Clearing first stops errors from earlier names from piling up. Both checks below
            // report against GroupName.
            ClearErrorsForAllProperties();

             AddError(GetErrorForNullOrWhitespace(GroupName), nameof(GroupName));
            AddError(GetErrorForValueIsTooLong(GroupName, 255), nameof(GroupName));
        }

        /// <summary>
        /// Gets if the model has changed.
        /// </summary>
        /// <returns></returns>
        public bool HasModelChanged()
        {
            // Covers both kinds of edits: the group data compared with its backup, and a parent id
            // that differs from the one recorded as current.
            return _originalGroup != OrganisationUnit || HasBindingChanged();
        }

        public override void SaveOrganisationUnit(Action<Exception> inheritanceExceptionOccurred = null)
        {
            // Kept in a field because inheritance errors are reported later, through
            // InheritanceErrorOccurred.
            _inheritanceExceptionOccurred = inheritanceExceptionOccurred;

            if (IsNewOrganisationUnit)
            {
                // Add and update throw on invalid input, so on failure the lines below are skipped
                // and the model stays editable.
                AddGroup();
            }
            else
            {
                UpdateGroup();
            }

            IsReadonly = true;
            OnPropertyChanged(nameof(IsParentOrganisationUnitEnabled));
        }

        /// <summary>
        /// Uses the right template.
        /// </summary>
        public void UseRightTemplate()
        {
            // ParentId is passed both as the source and as the parent for the new group's
            // inheritance run.
            var inheritance = new InheritanceModel(ParentId, JalrotorEntityObjectType.EntityObjectTypeGroup, ParentId, default, OrganisationUnit, null);
            inheritance.InheritanceErrorOccurred += InheritanceErrorOccurred;
            // The handler is removed once the run finishes, so each call's subscription lasts only
            // for that run.
            inheritance.OnFinished = delegate
            {
                inheritance.InheritanceErrorOccurred -= InheritanceErrorOccurred;
            };
            inheritance.Start();
        }

        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            // Does nothing when SaveOrganisationUnit was called without a callback.
            _inheritanceExceptionOccurred?.Invoke(args.Exception);
        }

        public override void Undo()
        {
            if (_originalGroup == null)
            {
                throw new NullReferenceException("Undo not possible because the _originalGroup is null!");
            }

            // The backup object itself becomes the current group. BackupGroup below then stores a
            // fresh copy, so later edits cannot alter the new backup.
            OrganisationUnit = _originalGroup;
            OnPropertyChanged(nameof(GroupName));
            // Goes through the setter so ParentId and ParentGroupName notifications fire.
            // _oldParentId is left as it is.
            ChangeParentId(_originalParentId);

            BackupGroup();

            IsReadonly = true;
        }

        public bool Reload()
        {
            // An unsaved group has nothing on the service to reload.
            if (IsNewOrganisationUnit)
            {
                return false;
            }

            if (OrganisationUnit != null && OrganisationUnit.Id != Guid.Empty)
            {
                JalrotorOrganisationUnitGroup group;
                // Existence is recorded before the null result is swapped for an empty group, so
                // the return value still reports a missing group.
                bool groupExists = (group = Session.OrganisationUnitHandler.GetOrganisationUnitGroup(OrganisationUnit.Id)) != null;

                if (group == null)
                {
                    group = new JalrotorOrganisationUnitGroup();
                }

                // Even a missing group replaces the local one, which leaves an empty group that is
                // backed up as the new baseline.
                OrganisationUnit = group;
                BackupGroup();

                if (!groupExists)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public void NotifyTriggerViewClose()
        {
            // Tells listeners which group the trigger view was showing and whether that group
            // still has a trigger.
            var triggerConfig = new BindingTriggerConfig { DataId = OrganisationUnit.Id, ObjectType = JalrotorEntityObjectType.EntityObjectTypeGroup, HasTrigger = OrganisationUnit.HasTrigger };
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, triggerConfig);
        }

        public bool UserCanAddTag()
        {
            try
            {
                // Reads the tag right from the session options, with false as the default.
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", exception, PsrTraceCategories.Tags);
                // Any failure to read the option is traced and treated as not having the right.
                return false;
            }
        }

        private void OnGroupChanged(JalrotorOrganisationUnitGroup changedGroup)
        {
            // Outside changes are taken only for a saved group that is read-only and has the same
            // id. While the user edits, the event is ignored so the edits are not overwritten.
            if (OrganisationUnit == null || changedGroup == null || IsNewOrganisationUnit || !IsReadonly || OrganisationUnit.Id != changedGroup.Id)
            {
                return;
            }

            OrganisationUnit = changedGroup;
        }

        #region Overrides of OrganisationUnitModel<JalrotorOrganisationUnitGroup>

        /// <inheritdoc />
        protected override void DisposeOrganisationUnitModel()
        {
        }

        #endregion
    }
}
