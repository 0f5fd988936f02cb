namespace PsrClientLayer.Models
{
    /// <summary>
    /// Trigger offsets before a record expires, ordered from shortest to longest: 1, 7, 30, 90 and
    /// 365 days.
    /// </summary>
    public enum PasswordResetAfterExpiredTrigger
    {
        /// <summary>
        /// Trigger is the 1 day before record expired
        /// </summary>
        ResetTriggerExpired1Day,

        /// <summary>
        /// Trigger is the 7 day before record expired
        /// </summary>
        ResetTriggerExpired7Days,

        /// <summary>
        /// Trigger is the 30 day before record expired
        /// </summary>
        ResetTriggerExpired30Days,

        /// <summary>
        /// Trigger is the 90 day before record expired
        /// </summary>
        ResetTriggerExpired90Days,

        /// <summary>
        /// Trigger is the 365 day before record expired
        /// </summary>
        ResetTriggerExpired365Days
    }
}
