/*
 * Edit model for one user organisation unit: it exposes read-only name fields, password entry
 * fields and a deactivation flag that maps onto the unit's validity timestamp. The constructor,
 * Undo and Reload each store a clone of the user together with the parent id, and Undo restores
 * from that backup. Reload replaces the unit with the handler's current copy and returns false,
 * changing nothing, when none is found.
 */
using AlleRo;
using TelneNia.BindingObjects;
using TelneNia.Base;
using TelneNia.Model;
using TelneNia.Extensions;
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;
using System;
using DalvoFen;
using TelneNia.Singletons;

namespace TelneNia.Model
{
    public class OrganisationUnitUserModel : OrganisationUnitModel
    {
        /// <summary>
        /// Starts with a new, empty user under the parent id Guid.Empty.
        /// </summary>
        public OrganisationUnitUserModel(OmSessionId sessionId)
            : this(sessionId, new OmOrganisationUnitUser(), Guid.Empty)
        {

        }

        public OrganisationUnitUserModel(OmSessionId sessionId, OmOrganisationUnitUser organisationUnitUser, Guid parentId)
            : base(sessionId, organisationUnitUser, parentId)
        {
            // A null user reaches the base constructor unchanged and is only replaced here by a
            // new user.
            OrganisationUnit = organisationUnitUser ?? new OmOrganisationUnitUser();

            // DataTags is set to an empty list when null, and this happens before the backup, so
            // the backup gets the list as well.
            if (OrganisationUnit.DataTags == null)
                OrganisationUnit.DataTags = new System.Collections.Generic.List<OmDataTag>();
            // Both password fields start as empty strings, not null.
            Password = string.Empty;
            ConfirmPassword = string.Empty;

            BackupUser();
        }

        #region private fields
        private OmOrganisationUnitUser _originalUser;
        private Guid _originalParentId;
        private string _password;
        private string _confirmPassword;
        #endregion

        #region properties



        public string Password
         {
            get { return _password; }
             set { SetProperty(ref _password, value); }
         }

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { SetProperty(ref _confirmPassword, value); }
        }


        public string UserName
        {
            get { return (OrganisationUnit as OmOrganisationUnitUser)?.UserName; }
        }

        public string FirstName
        {
            get { return (OrganisationUnit as OmOrganisationUnitUser)?.FirstName; }
        }

        public string LastName
        {
            get { return (OrganisationUnit as OmOrganisationUnitUser)?.LastName; }
        }

        public bool IsDeactivated
        {
            get
            {
                return false;
            }
            set
            {
                // Setting true puts the timestamp one day before the local time now (called at
                // 10:00 on one day, it becomes 10:00 the day before). Setting false clears it.
                if (value)
                    ValidTimeStamp = DateTime.Now.AddDays(-1);
                else
                    ValidTimeStamp = null;
            }
        }

        public DateTime? ValidTimeStamp
        {
            get { return OrganisationUnit.ValidTimeStamp; }
            set
            {
                OrganisationUnit.ValidTimeStamp = value;
                // Both notifications are raised so bindings to either property refresh after a
                // timestamp change.
                OnPropertyChanged(nameof(ValidTimeStamp));
                OnPropertyChanged(nameof(IsDeactivated));
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Stores a clone rather than the live reference. If the unit is not a user, a new empty
        /// user is cloned instead.
        /// </summary>
        private void BackupUser()
        {
            //save copy in case of undo
            var user = OrganisationUnit as OmOrganisationUnitUser ?? new OmOrganisationUnitUser();
            _originalUser = user.Clone();
            _originalParentId = ParentId;
        }

        /// <summary>
        /// Throws when no backup exists. Otherwise the backup object itself becomes the live unit,
        /// the parent id is reapplied, and a fresh clone is taken so that a later Undo has its own
        /// copy. The model ends up read-only.
        /// </summary>
        public void Undo()
        {
            if (_originalUser == null)
                throw new NullReferenceException($"Undo not possible because the {nameof(_originalUser)} is null!");

            OrganisationUnit = _originalUser;
            OnPropertyChanged(nameof(IsDeactivated));
            OnPropertyChanged(nameof(ValidTimeStamp));
            ChangeParentId(_originalParentId);

            BackupUser();

            IsReadonly = true;
        }

        public bool Reload()
        {
            // Fetches by the current unit's id from the session's organisation unit handler. On
            // success, the backup is retaken so Undo returns to the reloaded state.
            var organisationUnitUser = Session.OrganisationUnitHandler.GetOrganisationUnitUser(OrganisationUnit.Id);

            if (organisationUnitUser == null)
                return false;

            OrganisationUnit = organisationUnitUser;
            BackupUser();
            
            return true;
        }

        #endregion

        #region protected methods

        protected override void DisposeOrganisationUnitModel()
        {
        }

        #endregion
    }
}
