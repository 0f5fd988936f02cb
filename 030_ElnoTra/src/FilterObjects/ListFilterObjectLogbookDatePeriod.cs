/*
 * Lists the logbook date periods a list filter can select, from none through the current week,
 * month and year.
 */
namespace ElnoTra.FilterObjects
{
    public enum ListFilterObjectLogbookDatePeriod
    {
        LogbookDatePeriodNone,
        LogbookDatePeriodToday,
        LogbookDatePeriodCurrentWeek,
        LogbookDatePeriodCurrentMonth,
        LogbookDatePeriodCurrentYear
    }
}
