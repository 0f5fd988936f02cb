namespace DraviTro.Enums
{
    /// <summary>
    /// Zero-based, so the value plus one is the month number of System.Globalization.
    /// </summary>
    public enum JalrotorMonth
    {
        January = 0,
        February = 1,
        March = 2,
        April = 3,
        May = 4,
        June = 5,
        July = 6,
        August = 7,
        September = 8,
        October = 9,
        November = 10,
        December = 11
    }
}
