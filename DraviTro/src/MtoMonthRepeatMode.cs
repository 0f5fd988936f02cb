namespace DraviTro
{
    /// <summary>
    /// MonthDate repeats on days of the month (1st, 15th, last); MonthWeekday on weekdays of
    /// weeks of the month (e.g. the first Monday).
    /// </summary>
    public enum MtoMonthRepeatMode
    {
        MonthDate,
        MonthWeekday
    }
}
