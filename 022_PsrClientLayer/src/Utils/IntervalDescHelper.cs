/*
 * Turns sets of schedule values (weeks of the month, months, week days and days) into display
 * text, mostly by folding runs of neighbouring enum values into "start - end" ranges. The
 * single-value methods map one enum member to a text from IntervalResource, or, for days, to a
 * resource looked up by the member's name. The list methods call them while walking the enum range
 * in numeric order, so input order does not change the output. IntervalWeekDaysToString is the one
 * list method without ranges. All methods are static and share no state.
 */
using AlleLio;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PsrClientLayer.Utils
{
    public class IntervalDescHelper
    {
        /// <summary>
        /// Walks every value from First to Last by incrementing the enum and gives each present
        /// week a role in a run. A week whose predecessor is absent starts a segment and writes its
        /// name. A week with both neighbours present is skipped. A week with a present predecessor
        /// but an absent successor closes the segment with " - name, ". An empty list gives an
        /// empty string.
        /// </summary>
        public static string IntervalWeeksToString(IList<DraviTro.Enums.JalrotorMonthWeek> weeks)
        {
            string weekString = "";
            for (DraviTro.Enums.JalrotorMonthWeek week = DraviTro.Enums.JalrotorMonthWeek.First; week <= DraviTro.Enums.JalrotorMonthWeek.Last; week++)
            {
                if (weeks.Contains(week))
                {
                    // At the ends the neighbour is clamped to the week itself. The week != First
                    // and week != Last checks below stop that self-reference from counting as a
                    // present neighbour.
                    var prevWeek = week == DraviTro.Enums.JalrotorMonthWeek.First ? DraviTro.Enums.JalrotorMonthWeek.First : week - 1;
                    var nextWeek = week == DraviTro.Enums.JalrotorMonthWeek.Last ? DraviTro.Enums.JalrotorMonthWeek.Last : week + 1;
                    if (weeks.Contains(prevWeek) && week != DraviTro.Enums.JalrotorMonthWeek.First)
                    {
                        // previous week is present
                        if (weeks.Contains(nextWeek) && week != DraviTro.Enums.JalrotorMonthWeek.Last)
                        {
                            // next week is present -> jump not required
                        }
                        else
                        {
                            weekString = weekString + " - " + IntervalWeekToString(week) + ", ";
                        }
                    }
                    else
                    {
                        // previous week is not present
                        weekString += IntervalWeekToString(week);

                        // There is no week != Last guard here. At Last, nextWeek is Last itself,
                        // which is present, so no separator is added; the trim below leaves the
                        // result the same either way.
                        if (weeks.Contains(nextWeek))
                        {
                            // jump not required
                        }
                        else
                        {
                            weekString += ", ";
                        }
                    }
                }
            }

            // Segments end in ", ", so the trim removes the trailing separator. Example with
            // neighbouring values A, B, C present, D absent and E present as the last one: A
            // writes "A", B is skipped, C adds " - C, " and E adds "E, ", which trims to "A - C,
            // E".
            weekString = weekString.TrimEnd(',', ' ');

            return weekString;
        }

        /// <summary>
        /// Returns the resource text for each of the six week members; any other value gives an
        /// empty string.
        /// </summary>
        public static string IntervalWeekToString(DraviTro.Enums.JalrotorMonthWeek week)
        {
            switch (week)
            {
                case DraviTro.Enums.JalrotorMonthWeek.First:
                    return IntervalResource.MonthWeekFirst;
                case DraviTro.Enums.JalrotorMonthWeek.Second:
                    return IntervalResource.MonthWeekSecond;
                case DraviTro.Enums.JalrotorMonthWeek.Third:
                    return IntervalResource.MonthWeekThird;
                case DraviTro.Enums.JalrotorMonthWeek.Forth:
                    return IntervalResource.MonthWeekForth;
                case DraviTro.Enums.JalrotorMonthWeek.Fifth:
                    return IntervalResource.MonthWeekFifth;
                case DraviTro.Enums.JalrotorMonthWeek.Last:
                    return IntervalResource.MonthWeekLast;
            }
            return String.Empty;
        }

        /// <summary>
        /// Sorts by numeric value, then builds one entry per segment. A month equal to the previous
        /// one plus one only marks an interval as open. A gap, or the end of the list, closes the
        /// interval by appending "-" and the previous month's name. January always starts a new
        /// entry. Example: January, February, March, May gives "January-March, May" with names from
        /// GetMonthAbbrev. No months gives an empty string.
        /// </summary>
        public static string IntervalMonthsToString(IList<DraviTro.Enums.JalrotorMonth> months)
        {
            DraviTro.Enums.JalrotorMonth lastMonth = DraviTro.Enums.JalrotorMonth.December;
            var monthString = new List<string>();
            bool isIntervalString = false;

            foreach (var month in months.OrderBy(m => (int)m))
            {
                if (month == DraviTro.Enums.JalrotorMonth.January)
                {
                    monthString.Add(GetMonthAbbrev(month));
                }
                else if (month == lastMonth + 1)
                {
                    isIntervalString = true;
                }
                else
                {
                    if (isIntervalString)
                    {
                        // Extends the entry that opened the interval. lastMonth still holds the
                        // preceding month here because it is updated only at the end of the
                        // iteration.
                        monthString[monthString.Count - 1] += "-" + GetMonthAbbrev(lastMonth);
                        isIntervalString = false;
                    }

                    monthString.Add(GetMonthAbbrev(month));
                }

                // Updated for every month, including those inside an interval, so both the next
                // comparison and the closing name see the immediate predecessor.
                lastMonth = month;
            }

            // An interval still open after the loop ends at the largest month; for example, March
            // and April give "March-April".
            if (isIntervalString)
            {
                // use end of interval in the last month
                monthString[monthString.Count - 1] += "-" + GetMonthAbbrev(lastMonth);
            }

            // Entries are joined with ", ", while intervals use "-" without spaces, unlike the " -
            // " of the week and day methods.
            return string.Join(", ", monthString);
        }

        public static string GetMonthAbbrev(DraviTro.Enums.JalrotorMonth month)
        {
            // Takes the month name from the current culture and adds 1 because GetMonthName counts
            // months from 1, so the mapping lines up only if January has the value 0.
            // IntervalMonthToString is used only when CurrentInfo is null.
            return System.Globalization.DateTimeFormatInfo.CurrentInfo?.GetMonthName((int)month + 1) ?? IntervalMonthToString(month);
        }

        /// <summary>
        /// Resource text for each of the twelve months; unknown values give an empty string.
        /// </summary>
        public static string IntervalMonthToString(DraviTro.Enums.JalrotorMonth month)
        {
            switch (month)
            {
                case DraviTro.Enums.JalrotorMonth.January:
                    return IntervalResource.MonthJanuary;
                case DraviTro.Enums.JalrotorMonth.February:
                    return IntervalResource.MonthFebruary;
                case DraviTro.Enums.JalrotorMonth.March:
                    return IntervalResource.MonthMarch;
                case DraviTro.Enums.JalrotorMonth.April:
                    return IntervalResource.MonthApril;
                case DraviTro.Enums.JalrotorMonth.May:
                    return IntervalResource.MonthMay;
                case DraviTro.Enums.JalrotorMonth.June:
                    return IntervalResource.MonthJune;
                case DraviTro.Enums.JalrotorMonth.July:
                    return IntervalResource.MonthJuly;
                case DraviTro.Enums.JalrotorMonth.August:
                    return IntervalResource.MonthAugust;
                case DraviTro.Enums.JalrotorMonth.September:
                    return IntervalResource.MonthSeptember;
                case DraviTro.Enums.JalrotorMonth.October:
                    return IntervalResource.MonthOctober;
                case DraviTro.Enums.JalrotorMonth.November:
                    return IntervalResource.MonthNovember;
                case DraviTro.Enums.JalrotorMonth.December:
                    return IntervalResource.MonthDecember;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Resource text for each of the seven week days; unknown values give an empty string.
        /// </summary>
        public static string IntervalWeekDayToString(DraviTro.Enums.JalrotorWeekDay weekDay)
        {
            switch (weekDay)
            {
                case DraviTro.Enums.JalrotorWeekDay.WeekDaySunday:
                    return IntervalResource.WeekDaySunday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDayMonday:
                    return IntervalResource.WeekDayMonday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDayTuesday:
                    return IntervalResource.WeekDayTuesday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDayWednesday:
                    return IntervalResource.WeekDayWednesday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDayThursday:
                    return IntervalResource.WeekDayThursday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDayFriday:
                    return IntervalResource.WeekDayFriday;
                case DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday:
                    return IntervalResource.WeekDaySaturday;
            }
            return String.Empty;
        }

        /// <summary>
        /// Lists every present day in a fixed Monday-to-Sunday order, separated by ", ", without
        /// folding runs. Duplicates and input order do not change the result, and an empty list
        /// gives an empty string.
        /// </summary>
        public static string IntervalWeekDaysToString(IList<DraviTro.Enums.JalrotorWeekDay> weekDays)
        {
            string weekDayString = "";
            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDayMonday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDayMonday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDayTuesday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDayTuesday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDayWednesday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDayWednesday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDayThursday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDayThursday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDayFriday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDayFriday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDaySaturday;
            }

            if (weekDays.Contains(DraviTro.Enums.JalrotorWeekDay.WeekDaySunday))
            {
                if (weekDayString != String.Empty)
                {
                    weekDayString += ", ";
                }
                weekDayString += IntervalResource.WeekDaySunday;
            }

            return weekDayString;
        }

        /// <summary>
        /// Uses the same run-folding walk as IntervalWeeksToString, from WeekDaySunday to
        /// WeekDaySaturday. Sunday's predecessor is clamped to itself and the walk does not wrap,
        /// so Saturday and Sunday are never joined into one range.
        /// </summary>
        public static string IntervalWeekDaysToShortString(IList<DraviTro.Enums.JalrotorWeekDay> weekDays)
        {
            string weekDayString = "";
            for (DraviTro.Enums.JalrotorWeekDay weekDay = DraviTro.Enums.JalrotorWeekDay.WeekDaySunday; weekDay <= DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday; weekDay++)
            {
                var weekDayToCheck = weekDay;
                if (weekDays.Contains(weekDayToCheck))
                {
                    var prevWeekDay = weekDay == DraviTro.Enums.JalrotorWeekDay.WeekDaySunday ? DraviTro.Enums.JalrotorWeekDay.WeekDaySunday : weekDay - 1;
                    var nextWeekDay = weekDay == DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday ? DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday : weekDay + 1;
                    if (weekDays.Contains(prevWeekDay) && weekDay != DraviTro.Enums.JalrotorWeekDay.WeekDaySunday)
                    {
                        // previous week day is present
                        if (weekDays.Contains(nextWeekDay) && weekDay != DraviTro.Enums.JalrotorWeekDay.WeekDaySaturday)
                        {
                            // next week day is present -> jump not required
                        }
                        else
                        {
                            weekDayString = weekDayString + " - " + IntervalWeekDayToString(weekDay) + ", ";
                        }
                    }
                    else
                    {
                        // previous week day is not present
                        weekDayString += IntervalWeekDayToString(weekDay);

                        if (weekDays.Contains(nextWeekDay))
                        {
                            // jump not required
                        }
                        else
                        {
                            weekDayString += ", ";
                        }
                    }
                }
            }

            weekDayString = weekDayString.TrimEnd(',', ' ');

            return weekDayString;
        }

        /// <summary>
        /// Uses the same run-folding walk over First to Last, with names from IntervalDayToString.
        /// A list of exactly 32 entries returns the fixed text without its contents being checked.
        /// </summary>
        public static string IntervalDaysToString(IList<DraviTro.Enums.JalrotorDay> days)
        {
            if (days.Count == 32)
            {
                return "1. - 31.";
            }

            string dayString = "";
            for (DraviTro.Enums.JalrotorDay day = DraviTro.Enums.JalrotorDay.First; day <= DraviTro.Enums.JalrotorDay.Last; day++)
            {
                var dayToCheck = day;
                if (days.Contains(dayToCheck))
                {
                    var prevDay = day == DraviTro.Enums.JalrotorDay.First ? DraviTro.Enums.JalrotorDay.First : day - 1;
                    var nextDay = day == DraviTro.Enums.JalrotorDay.Last ? DraviTro.Enums.JalrotorDay.Last : day + 1;
                    if (days.Contains(prevDay) && day != DraviTro.Enums.JalrotorDay.First)
                    {
                        // previous day is present
                        if (days.Contains(nextDay) && day != DraviTro.Enums.JalrotorDay.Last)
                        {
                            // next day is present -> jump not required
                        }
                        else
                        {
                            dayString = dayString + " - " + IntervalDayToString(day) + ", ";
                        }
                    }
                    else
                    {
                        // previous day is not present
                        dayString += IntervalDayToString(day);

                        if (days.Contains(nextDay))
                        {
                            // jump not required
                        }
                        else
                        {
                            dayString += ", ";
                        }
                    }
                }
            }

            dayString = dayString.TrimEnd(',', ' ');

            return dayString;
        }

        /// <summary>
        /// Uses the enum member's name as the resource key and looks it up through LanguageHelper.
        /// A period is appended for every day except Last.
        /// </summary>
        public static string IntervalDayToString(DraviTro.Enums.JalrotorDay day)
        {
            string dayName = Convert.ToString(day);

            // The resource type is resolved from its assembly-qualified name on each call;
            // Type.GetType returns null if it cannot be found.
            Type type = Type.GetType("AlleLio.Language.IntervalResource, AlleLio");

            return (day != DraviTro.Enums.JalrotorDay.Last) ? LanguageHelper.GetStringResourceByName(dayName, type) + "." : LanguageHelper.GetStringResourceByName(dayName, type);
        }
    }
}
