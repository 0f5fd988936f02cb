/*
 * Gives the seven week days fixed integer values, Sunday 0 through Saturday 6.
 */
namespace DraviTro.Enums
{
    public enum JalrotorWeekDay
    {
        /// <summary>
        /// Numbering matches System.DayOfWeek, so an integer cast between them keeps the day.
        /// </summary>
        WeekDaySunday = 0,
        WeekDayMonday = 1,
        WeekDayTuesday = 2,
        WeekDayWednesday = 3,
        WeekDayThursday = 4,
        WeekDayFriday = 5,
        WeekDaySaturday = 6
    }
}
