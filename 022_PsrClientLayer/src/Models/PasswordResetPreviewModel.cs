using System.Collections.Generic;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Preview of a password reset with the passwords it resets; the collection is created once and
    /// only its contents change.
    /// </summary>
    public class PasswordResetPreviewModel : PreviewModel<JalrotorPasswordReset>
    {
        public PasswordResetPreviewModel(bool isQuickView) : base(isQuickView)
        {
            ResetPasswords = new AddRangeObservableCollection<JalrotorContainer>();
            IsFooterVisible = Session?.OptionHandler.GetBoolOption("DisplayFooterArea") ?? false;
        }

        public AddRangeObservableCollection<JalrotorContainer> ResetPasswords { get; }

        public bool IsFooterVisible { get; }

        /// <summary>
        /// The password containers bound to the reset.
        /// </summary>
        public List<JalrotorContainer> LoadLinkedContainers(JalrotorPasswordReset reset)
        {
            return Session.PasswordResetHandler.LoadLinkedContainers(reset.Id);
        }
    }
}
