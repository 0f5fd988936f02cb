/*
 * Form model for creating or editing a database connection profile. It wraps a given settings
 * object, or a fresh one when none is passed. Each property setter runs the full validation again,
 * so the errors always reflect all three fields after any edit. SaveProfile writes trimmed values
 * back to the wrapped object only when there are no errors, and it gives new profiles a fresh Id.
 * The object it returns is the wrapped instance, so a caller holding the original settings sees
 * the changes.
 */
using System;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class DatabaseProfileModel : BaseErrorCheckedModel
    {
        private readonly DatabaseProfileSettings _databaseProfile;
        private string _profileName;
        private string _hostIp;
        private string _databaseName;

        public DatabaseProfileModel(DatabaseProfileSettings databaseProfile)
        {
            // Must be set before the null-coalescing line, which replaces a null argument. The
            // three property assignments below already run validation, so errors are present right
            // after construction.
            IsNewProfile = databaseProfile == null;
            _databaseProfile = databaseProfile ?? new DatabaseProfileSettings();
            ProfileName = _databaseProfile.ProfileName;
            HostIp = _databaseProfile.HostIp;
            DatabaseName = _databaseProfile.DatabaseName;
        }

        /// <summary>
        /// Tries to save the profile and returns it
        /// </summary>
        /// <returns>The saved profile or NULL if it couldn't be saved</returns>
        public DatabaseProfileSettings SaveProfile()
        {
            if (HasErrors)
            {
                return null;
            }

            if (IsNewProfile)
            {
                // Only new profiles get an Id; an existing profile keeps its own.
                _databaseProfile.Id = Guid.NewGuid();
            }

            // Values are stored trimmed, while the model's own properties keep the text as
            // entered.
            _databaseProfile.ProfileName = ProfileName.Trim();
            _databaseProfile.HostIp = HostIp.Trim();
            _databaseProfile.DatabaseName = DatabaseName.Trim();
            return _databaseProfile;
        }

        private void CheckPlausibility()
        {
            // Clears all errors, then adds two checks for each field, so errors from an earlier
            // edit of another field do not linger.
            ClearErrorsForAllProperties();
            AddError(GetErrorForNullOrWhitespace(ProfileName), nameof(ProfileName));
            AddError(GetErrorForNonPrintableChars(ProfileName), nameof(ProfileName));
            AddError(GetErrorForNullOrWhitespace(HostIp), nameof(HostIp));
            AddError(GetErrorForNonPrintableChars(HostIp), nameof(HostIp));
            AddError(GetErrorForNullOrWhitespace(DatabaseName), nameof(DatabaseName));
            AddError(GetErrorForNonPrintableChars(DatabaseName), nameof(DatabaseName));
        }

        public bool IsNewProfile { get; }

        public string ProfileName
        {
            get => _profileName;
            set
            {
                SetProperty(ref _profileName, value);
                CheckPlausibility();
            }
        }

        public string HostIp
        {
            get => _hostIp;
            set
            {
                SetProperty(ref _hostIp, value);
                CheckPlausibility();
            }
        }

        public string DatabaseName
        {
            get => _databaseName;
            set
            {
                SetProperty(ref _databaseName, value);
                CheckPlausibility();
            }
        }
    }
}
