/*
 * Time ranges a list filter can apply, from all time through days, weeks, months, quarters and
 * years. Values are implicit, so ListFilterTimePeriodAll is 0 and ListFilterTimePeriodLastYear is
 * 12.
 */
namespace PsrClientLayer.Extensions
{
    public enum ListFilterTimePeriod
    {
        ListFilterTimePeriodAll,
        ListFilterTimePeriodToday,
        ListFilterTimePeriodYesterday,
        ListFilterTimePeriodTwoDaysAgo,
        ListFilterTimePeriodActualWeek,
        ListFilterTimePeriodLastWeek,
        ListFilterTimePeriodLast14Days,
        ListFilterTimePeriodActualMonth,
        ListFilterTimePeriodLastMonth,
        ListFilterTimePeriodActualQuarter,
        ListFilterTimePeriodLastQuarter,
        ListFilterTimePeriodActualYear,
        ListFilterTimePeriodLastYear
    }
}
