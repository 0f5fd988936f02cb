namespace PsrClientLayer.Models
{
    public class PasswordResetEditModel
    {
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
