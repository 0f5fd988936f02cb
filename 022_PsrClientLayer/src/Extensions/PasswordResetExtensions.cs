/*
 * Makes a shallow copy of a password reset and returns null for null input.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.Extensions
{
    public static class PasswordResetExtensions
    {
        public static JalrotorPasswordReset Clone(this JalrotorPasswordReset passwordReset)
        {
            if (passwordReset == null)
            {
                return null;
            }

            // Only the properties listed here are carried over; any others keep their defaults.
            // Reference-type members are shared with the original, not duplicated, so changing
            // their contents through the copy also changes the original. Only reassigning a
            // property on the copy is isolated.
            return new JalrotorPasswordReset
            {
                Items = passwordReset.Items,
                Id = passwordReset.Id,
                Name = passwordReset.Name,
                TimeStamp = passwordReset.TimeStamp,
                PublicKey = passwordReset.PublicKey,
                IsFavorite = passwordReset.IsFavorite,
                HasTriggerAlert = passwordReset.HasTriggerAlert,
                ExtensionData = passwordReset.ExtensionData,
                DataRights = passwordReset.DataRights,
                ChangedOrganisationUnit = passwordReset.ChangedOrganisationUnit,
                ChangedOrganisationUnitId = passwordReset.ChangedOrganisationUnitId,
                ChildDataBindings = passwordReset.ChildDataBindings,
                DataStates = passwordReset.DataStates,
                DataTags = passwordReset.DataTags,
                EntityState = passwordReset.EntityState,
                HasTrigger = passwordReset.HasTrigger,
                LogbookEntries = passwordReset.LogbookEntries,
                ParentDataBindings = passwordReset.ParentDataBindings,
                ResetTrigger = passwordReset.ResetTrigger,
                ResetTriggerExpiredDays = passwordReset.ResetTriggerExpiredDays,
                ResetUser = passwordReset.ResetUser,
                ResetUserId = passwordReset.ResetUserId,
                ServerKey = passwordReset.ServerKey,
                ServerKeyId = passwordReset.ServerKeyId,
                TimeStampUtc = passwordReset.TimeStampUtc,
                ValidTimeStamp = passwordReset.ValidTimeStamp,
                ValidTimeStampUtc = passwordReset.ValidTimeStampUtc
            };
        }
    }
}
