namespace DraviTro
{
    /// <summary>
    /// Kind of a recurring schedule; stored with the schedule's configuration to read it back.
    /// </summary>
    public enum MtoIntervalType
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        OneTime
    }
}
