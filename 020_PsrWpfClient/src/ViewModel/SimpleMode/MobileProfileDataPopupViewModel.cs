using DevExpress.Mvvm;
using PsrClientLayer;
using AlleLio.Language;
using BridaTix.Helpers;
using MtoSerializationLib;
using PsrWpfClient.ViewModel.Profiles;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    /// <summary>
    /// Shows the code that pairs the mobile app with the current session in a popup.
    /// </summary>
    public class MobileProfileDataPopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Host, database and user name of the current session as JSON, as the profile backstage
        /// shows it.
        /// </summary>
        public string QrCodeText => JsonSerializer.SerializeObject(
            new MobileProfileData(CurrentSession.HostIp, CurrentSession.DatabaseName, CurrentSession.User.UserName));

        public static void OpenQrCodePopup()
        {
            // The empty text and title are used because the popup supplies its own header.
            JalrotorMessageBoxHelper.ShowDialog("", "", new SimplePopupViewModel(new MobileProfileDataPopupViewModel(), QrCodeViewResource.GenerateQrCode), false);
        }
    }
}
