namespace WelroDex.Enums
{
    /// <summary>
    /// Unit of measure for time intervals such a cleanup, period etc
    /// </summary>
    public enum CleanupUnitType {
        /// <summary>
        /// Days
        /// </summary>
        CleanupUnitDays, 
        /// <summary>
        /// Weeks
        /// </summary>
        CleanupUnitWeeks, 
        /// <summary>
        /// Months
        /// </summary>
        CleanupUnitMonths, 
        /// <summary>
        /// Years
        /// </summary>
        CleanupUnitYears
    }
}
