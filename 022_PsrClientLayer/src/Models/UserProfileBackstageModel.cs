using System;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;
using PsrLicenseLib;
using PrisaRio;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Decides which account actions the user profile page of the backstage offers.
    /// </summary>
    public class UserProfileBackstageModel : PsrModelBase
    {
        public bool IsChangePasswordVisible()
        {
            try
            {
                // Users in master-key mode cannot change their password.
                return !OrganisationUnitHelper.IsCurrentUserInMasterKeyMode(SessionId);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on IsChangePasswordVisible", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        public bool IsManageSecondFactorVisible()
        {
            return CurrentSession.HasLicenseModule(Modules.SecondFactor, SessionId);
        }

        public bool IsMobileDatabaseEnabled()
        {
            return Session.MaintenanceHandler.IsMobileDatabaseEnabled();
        }
    }
}
