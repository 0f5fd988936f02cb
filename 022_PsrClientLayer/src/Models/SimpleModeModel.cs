/*
 * Supplies a simplified client view with the signed-in user's name, picture, search text and
 * permission flags, read from the session's handlers. Initialize must run first: it starts loading
 * the image and fills in the flags. The bindable properties raise change notifications through
 * SetProperty. The Get methods read per-user options and organisation data on demand, and return
 * null or Guid.Empty when nothing usable is stored.
 */
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;
using PsrLicenseLib;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace PsrClientLayer.Models
{
    public class SimpleModeModel : PsrModelBase
    {
        private ImageSource _userImage;
        private String _userName;
        private string _searchValue;
        private bool _canSwitchToFullMode;
        private bool _canManageImages;

        public SimpleModeModel()
        {
        }

        /// <summary>
        /// Initialize can return before UserImage is set, because LoadUserImage is async void and
        /// is not awaited; the picture reaches bindings later through its change notification.
        /// </summary>
        public void Initialize()
        {
            LoadUserImage();
            LoadSettings();

            // Only normal users can switch at all. For them the result then depends on whether
            // they may change the UseLightClient option, so a normal user without that right also
            // gets false.
            CanSwitchToFullMode = (CurrentSession.User.UserType == JalrotorOrganisationUnitUserType.NormalUser);
            if (CanSwitchToFullMode)
            {
                var option = Session.OptionHandler.GetOption("UseLightClient", null, false, false);
                CanSwitchToFullMode = Session.OptionHandler.UserCanChangeOption(option);
            }
        }

        public ImageSource UserImage
        {
            get => _userImage;
            set => SetProperty(ref _userImage, value, nameof(UserImage));
        }

        public String UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value, nameof(UserName));
        }

        public string SearchValue
        {
            get => _searchValue;
            set => SetProperty(ref _searchValue, value, nameof(SearchValue));
        }

        public Guid GetCurrentUserId()
        {
            return this.Session.CurrentUserId;
        }

        public List<Guid> GetLastOpenedTabs()
        {
            // The option holds the list as JSON text. A missing option, or one that is not a
            // string option, yields null, so callers must tell null apart from an empty list.
            if (!(this.Session.OptionHandler.GetOption("LightClientOpenedTabs", CurrentSession.User, false, false) is JalrotorOptionString option))
            {
                // no option exists
                return null;
            }

            return MtoSerializationLib.JsonSerializer.DeserializeObject<List<Guid>>(option.ValueString);
        }

        public Guid GetLastSelectedTab()
        {
            if (!(this.Session.OptionHandler.GetOption("LightClientSelectedTab", CurrentSession.User, false, false) is JalrotorOptionString option))
            {
                // no option exists
                return Guid.Empty;
            }

            // A stored value that does not parse as a Guid is treated the same as a missing option
            // and gives Guid.Empty.
            var guid = Guid.TryParse(option.ValueString, out var selectedGuid);
            if (!guid)
            {
                return Guid.Empty;
            }

            return selectedGuid;
        }

        public JalrotorOrganisationUnit GetOrganisationUnit(Guid id)
        {
            return this.Session.OrganisationUnitHandler.GetOrganisationUnit(id, JalrotorEntityObjectType.EntityObjectTypeGroup);
        }

        public JalrotorOrganisationUnit GetCurrentUserParentOrganisationUnit()
        {
            var userBindings = this.Session.DataBindingHandler.GetDataBindingByData(this.Session.CurrentUserId, JalrotorEntityObjectType.EntityObjectTypeGroup);
            // Only the first group binding counts as the parent. If there are no bindings, or the
            // handler returns null, the method returns null.
            var parentBinding = userBindings?.FirstOrDefault();
            if (parentBinding != null)
            {
                return this.Session.OrganisationUnitHandler.GetOrganisationUnit(parentBinding.ParentDataId, JalrotorEntityObjectType.EntityObjectTypeGroup);
            }

            return null;
        }

        public bool IsMobileDatabaseEnabled()
        {
            // A missing session gives false instead of throwing.
            return this.Session?.MaintenanceHandler.IsMobileDatabaseEnabled() ?? false;
        }

        private async void LoadUserImage()
        {
            UserName = CurrentSession.User.ExtendedDataName();
            ImageSource imgSource = await LoadAsync(() =>
            {
                return Session.OrganisationUnitHandler.GetOrganisationUnitImage(Session.CurrentUserId, false);
            });
            UserImage = imgSource;
        }

        private void LoadSettings()
        {
            // This always sets the flag to false, and nothing else in this class sets it to true.
            CanManageImages = false;
        }

        public bool CanSwitchToFullMode
        {
            get => _canSwitchToFullMode;
            set => SetProperty(ref _canSwitchToFullMode, value, nameof(CanSwitchToFullMode));
        }

        public bool CanManageImages
        {
            get => _canManageImages;
            set => SetProperty(ref _canManageImages, value, nameof(CanManageImages));
        }

        /// <summary>
        /// This is read from the option handler on every access, not cached, so it reflects the
        /// option's current value.
        /// </summary>
        public bool CanCloseOuTab =>
            Session.OptionHandler.GetBoolOption("UserRightOptionCanRemoveLightClientOuTab", false, false, false);

        public bool CanChangePassword()
        {
            // A user in master-key mode cannot change the password. Any exception is traced and
            // treated as no permission.
            try
            {
                return !OrganisationUnitHelper.IsCurrentUserInMasterKeyMode(this.SessionId);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on CanChangePassword", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                return false;
            }
        }
        public bool CanManageSecondFactor()
        {
            // The result depends only on whether the session's license includes the second-factor
            // module.
            return CurrentSession.HasLicenseModule(Modules.SecondFactor, SessionId);
        }
    }
}
