namespace DraviTro.Enums
{
    /// <summary>
    /// Week of a month; in ascending order, so a range can be walked from First to Last.
    /// </summary>
    public enum JalrotorMonthWeek
    {
        First = 0,
        Second = 1,
        Third = 2,
        Forth = 3,
        Fifth = 4,
        Last = 5
    }
}
