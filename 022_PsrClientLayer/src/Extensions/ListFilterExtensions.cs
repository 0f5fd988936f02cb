/*
 * Sets a filter's time-stamp range from a named period and makes independent copies of objects
 * through data-contract serialization. SetTimeStampPeriod computes From and To in local time from
 * DateTime.Today or DateTime.Now. DeepClone round-trips any data-contract object through a memory
 * stream, and CopyListFilter uses it for filters and returns null for null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using QuaveVia.PsrService;
using MtoSerializationLib;

namespace PsrClientLayer.Extensions
{
    public static class ListFilterExtensions
    {
        public static void SetTimeStampPeriod(this ListFilter filter, ListFilterTimePeriod period)
        {
            // Clearing the upper bound first means the cases that set only TimeStampFrom end with
            // no upper bound.
            filter.TimeStampTo = null;

            switch (period)
            {
                case ListFilterTimePeriod.ListFilterTimePeriodAll:
                    filter.TimeStampFrom = null;
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodToday:
                    // Midnight at the start of the current day; To stays null.
                    filter.TimeStampFrom = DateTime.Today;
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodYesterday:
                    filter.TimeStampFrom = DateTime.Today.StartOfYesterday();
                    filter.TimeStampTo = DateTime.Today.EndOfYesterday();
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodTwoDaysAgo:
                    filter.TimeStampFrom = DateTime.Today.StartOfTwoDaysAgo();
                    filter.TimeStampTo = DateTime.Today.EndOfTwoDaysAgo();
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodActualWeek:
                    filter.TimeStampFrom = DateTime.Today.StartOfWeek(DayOfWeek.Monday);
                    filter.TimeStampTo = DateTime.Today.EndOfWeek(DayOfWeek.Monday);
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodLastWeek:
                    filter.TimeStampFrom = DateTime.Today.StartOfLastWeek(DayOfWeek.Monday);
                    filter.TimeStampTo = DateTime.Today.EndOfLastWeek(DayOfWeek.Monday);
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodLast14Days:
                    // Starts at midnight fourteen days before today and ends now; for example, on
                    // the 20th it begins on the 6th at 00:00.
                    filter.TimeStampFrom = DateTime.Today.AddDays(-14);
                    filter.TimeStampTo = DateTime.Now;
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodActualMonth:
                    DateTime startOfActualMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 00, 00, DateTimeKind.Local);
                    filter.TimeStampFrom = startOfActualMonth;
                    filter.TimeStampTo = DateTime.Now;

                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodLastMonth:
                    DateTime startOfActualMonthForLastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 00, 00, 00, DateTimeKind.Local);
                    // One millisecond before the first of this month is the last instant of last
                    // month; in March, for example, it is the last day of February at
                    // 23:59:59.999.
                    DateTime endOfLastMonth = startOfActualMonthForLastMonth.AddMilliseconds(-1);
                    // AddMonths(-1) on 1 January gives 1 December of the previous year, so January
                    // needs no special case.
                    filter.TimeStampFrom = (new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 00, 00, 00, DateTimeKind.Local)).AddMonths(-1);
                    filter.TimeStampTo = endOfLastMonth;

                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodActualQuarter:
                    DateTime dtStart = DateTime.Today;
                    // The result is used as a month number in the DateTime constructor below.
                    int currentQuarterStartMonth = dtStart.GetQuarterBegin();

                    DateTime currentQuarterStart = new DateTime(DateTime.Today.Year, currentQuarterStartMonth, 1, 0, 00, 00, DateTimeKind.Local);
                    filter.TimeStampFrom = currentQuarterStart;
                    // Three months on, minus one millisecond, is the quarter's last instant; 1
                    // April gives 30 June 23:59:59.999. Unlike the month and year cases, To lies
                    // in the future.
                    filter.TimeStampTo = currentQuarterStart.AddMonths(3).AddMilliseconds(-1);

                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodLastQuarter:
                    dtStart = DateTime.Today;
                    int lastQuarterStartMonth = dtStart.GetQuarterBegin();

                    // If the current quarter starts in January, last quarter is October to
                    // December of the previous year. Otherwise subtracting 3 stays within the same
                    // year; for example, 7 becomes 4.
                    if (lastQuarterStartMonth == 1)
                    {
                        DateTime startLastQuarterForFirstQuarter = new DateTime(DateTime.Today.Year - 1, 10, 1, 0, 00, 00, DateTimeKind.Local);

                        filter.TimeStampFrom = startLastQuarterForFirstQuarter;
                        filter.TimeStampTo = startLastQuarterForFirstQuarter.AddMonths(3).AddMilliseconds(-1);
                    }
                    else
                    {
                        DateTime startLastQuarter = new DateTime(DateTime.Today.Year, lastQuarterStartMonth - 3, 1, 0, 00, 00, DateTimeKind.Local);

                        filter.TimeStampFrom = startLastQuarter;
                        filter.TimeStampTo = startLastQuarter.AddMonths(3).AddMilliseconds(-1);
                    }

                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodActualYear:
                    DateTime startYear = new DateTime(DateTime.Today.Year, 1, 1, 0, 00, 00, DateTimeKind.Local);
                    filter.TimeStampFrom = startYear;
                    filter.TimeStampTo = DateTime.Now;
                    break;
                case ListFilterTimePeriod.ListFilterTimePeriodLastYear:
                    filter.TimeStampFrom = (new DateTime(DateTime.Today.Year, 1, 1, 0, 00, 00, DateTimeKind.Local)).AddYears(-1);
                    // The millisecond before this year's 1 January is the end of last year.
                    filter.TimeStampTo = (new DateTime(DateTime.Today.Year, 1, 1, 0, 00, 00, DateTimeKind.Local)).AddMilliseconds(-1);
                    break;
                default:
                    // Any other value throws, but TimeStampTo has already been cleared by this
                    // point.
                    throw new ArgumentOutOfRangeException(nameof(period), period, null);
            }
        }
        /// <summary>
        /// Deep-Clones an object with data contracts
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                // The serializer is built for the static type T, so a runtime subtype must be a
                // known type of T for serialization to succeed.
                var serializer = new DataContractSerializer(typeof(T));
                serializer.WriteObject(ms, obj);
                // Rewind so ReadObject reads the XML just written from its start.
                ms.Position = 0;
                return (T)serializer.ReadObject(ms);
            }
        }

        /// <summary>
        /// Copies a filter object
        /// </summary>
        public static TFilterType CopyListFilter<TFilterType>(this TFilterType listFilterToCopy)
            where TFilterType : ListFilter
        {
            if (listFilterToCopy != null)
            {
                return listFilterToCopy.DeepClone();
            }

            return null;
        }
    }
}
