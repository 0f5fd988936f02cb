/*
 * Edits one organisation unit group and keeps a cloned snapshot of it, together with the parent id
 * at snapshot time. The snapshot is compared with the live group to detect changes, and it is
 * restored by Undo. Reload replaces the live group from storage and takes a new snapshot.
 */
using TelneNia.Extensions;
using TelneNia.Handler;
using PelreTec.Structure;
using System;
using System.Collections.Generic;

namespace TelneNia.Model
{
    public class OrganisationUnitGroupModel : OrganisationUnitModel
    {
        #region Fields

        private OmOrganisationUnitGroup _originalGroup;
        private Guid _originalParentId;

        #endregion

        #region Constructor

        /// <summary>
        /// A new, empty group with no parent is the starting point for creating a group.
        /// </summary>
        public OrganisationUnitGroupModel(OmSessionId sessionId) : this(sessionId, new OmOrganisationUnitGroup(), Guid.Empty)
        {
        }

        public OrganisationUnitGroupModel(OmSessionId sessionId, OmOrganisationUnitGroup organisationUnitGroup, Guid parentId) : base(sessionId, organisationUnitGroup, parentId)
        {
            // A null group is replaced by an empty one, and DataTags is made non-null before the
            // snapshot, so the snapshot and live copy start out alike.
            OrganisationUnit = organisationUnitGroup ?? new OmOrganisationUnitGroup();
            if (OrganisationUnit.DataTags == null)
            {
                OrganisationUnit.DataTags = new List<OmDataTag>();
            }

            BackupGroup();
        }  
        #endregion

        #region Properties

        public string GroupName => (OrganisationUnit as OmOrganisationUnitGroup)?.GroupName;

        #endregion

        #region private functions

        private void BackupGroup()
        {
            OmOrganisationUnitGroup group = OrganisationUnit as OmOrganisationUnitGroup ?? new OmOrganisationUnitGroup();

            // Cloning keeps later edits to the live group from altering the snapshot.
            _originalGroup = group.Clone();
            _originalParentId = ParentId;
        }
        #endregion

        #region Public functions

        public bool HasModelChanged()
        {
            OmOrganisationUnitGroup currentGroup = OrganisationUnit as OmOrganisationUnitGroup;

            // The group counts as changed if the snapshot differs from the live group or the
            // parent id has moved.
            return _originalGroup != currentGroup || HasBindingChanged();
        }

        public void UseRightTemplate()
        {
        }

        public void Undo()
        {
            if (_originalGroup == null)
            {
                // Undo needs a snapshot to restore; without one it throws.
                throw new NullReferenceException("Undo not possible because the _originalGroup is null!");
            }
            // The snapshot object itself becomes the live group. The BackupGroup call below then
            // clones it again, so new edits stay separate from the new snapshot.
            OrganisationUnit = _originalGroup;
            ChangeParentId(_originalParentId);

            BackupGroup();

            IsReadonly = true;
        }

        public bool Reload()
        {
            // Loads the group from storage, applies it as the live unit and takes a new snapshot.
            var loadedGroup = Session.OrganisationUnitHandler.GetOrganisationUnitGroup(OrganisationUnit.Id);
            if (loadedGroup == null)
            {
                // When the group is not found, the live group and snapshot stay as they were.
                return false;
            }

            OrganisationUnit = loadedGroup;
            BackupGroup();

            return true;
        }

        #endregion

        #region override functions

        protected override void DisposeOrganisationUnitModel()
        {
        }

        #endregion
    }
}
