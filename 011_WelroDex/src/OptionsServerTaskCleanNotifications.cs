using WelroDex.Enums;

namespace WelroDex
{
    /// <summary>
    /// Stored under CleanNotificationsSettings; cleanup itself is off by default.
    /// </summary>
    public class OptionsServerTaskCleanNotifications
    {
        public bool CleanNotifications { get; set; }

        /// <summary>
        /// If <see langword="true"/>, then only delete read notifications. Otherwise delete ALL notifications. Default is true.
        /// </summary>
        public bool OnlyDeleteReadNotifications { get; set; } = true;

        /// <summary>
        /// Default age limit is 1 month, applied to read notifications only unless changed.
        /// </summary>
        public int DeleteUnits { get; set; } = 1;

        public CleanupUnitType CleanupUnit { get; set; } = CleanupUnitType.CleanupUnitMonths;
    }
}
