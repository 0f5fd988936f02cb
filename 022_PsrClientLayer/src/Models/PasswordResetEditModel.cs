using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class PasswordResetEditModel : Base.PsrModelBase
    {
        /// <summary>
        /// Loads the reset with the given id and its passwords; without id a new reset is edited.
        /// </summary>
        public PasswordResetEditModel(Guid? passwordResetId = null)
        {
            PasswordReset = passwordResetId.HasValue ? Session.PasswordResetHandler.GetPasswordReset(passwordResetId.Value) : new JalrotorPasswordReset();
            ResetPasswords = passwordResetId.HasValue ? Session.PasswordResetHandler.LoadLinkedContainers(passwordResetId.Value) : new List<JalrotorContainer>();
        }

        public JalrotorPasswordReset PasswordReset { get; private set; }

        public List<JalrotorContainer> ResetPasswords { get; }

        public bool IsNewPasswordReset => PasswordReset.Id == Guid.Empty;

        /// <summary>
        /// A new reset is added below the parent unit together with its passwords; an existing one is updated.
        /// </summary>
        public void Save(Guid? parentOrganisationUnitId)
        {
            if (!IsNewPasswordReset)
            {
                PasswordReset = Session.PasswordResetHandler.UpdatePasswordReset(PasswordReset);
                return;
            }
            PasswordReset = Session.PasswordResetHandler.AddPasswordReset(PasswordReset, parentOrganisationUnitId);
            foreach (var container in ResetPasswords)
            {
                Session.PasswordResetHandler.AddPasswordResetContainer(container, PasswordReset);
            }
        }

        /// <summary>
        /// The days before expiry of the selected trigger; null for a value without days.
        /// </summary>
        public static int? SetAfterExpiredTrigger(PasswordResetAfterExpiredTrigger trigger)
        {
            switch (trigger)
            {
                case PasswordResetAfterExpiredTrigger.ResetTriggerExpired1Day:
                    return 1;
                case PasswordResetAfterExpiredTrigger.ResetTriggerExpired7Days:
                    return 7;
                case PasswordResetAfterExpiredTrigger.ResetTriggerExpired30Days:
                    return 30;
                case PasswordResetAfterExpiredTrigger.ResetTriggerExpired90Days:
                    return 90;
                case PasswordResetAfterExpiredTrigger.ResetTriggerExpired365Days:
                    return 365;
                default:
                    return null;
            }
        }
    }
}
