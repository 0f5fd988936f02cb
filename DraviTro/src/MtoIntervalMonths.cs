using System;
using System.Collections.Generic;
using System.Linq;
using DraviTro.Enums;

namespace DraviTro
{
    /// <summary>
    /// Runs in RepeatMonths, either on RepeatDays of the month (Last = the month's last day) or,
    /// in MonthWeekday mode, on RepeatWeekDays of RepeatMonthWeeks (Last = the last such weekday).
    /// </summary>
    public class MtoIntervalMonths : MtoIntervalBase
    {
        public MtoIntervalMonths(DateTime beginDateTime) : base(beginDateTime)
        {
            RepeatMonths = Enum.GetValues(typeof(JalrotorMonth)).Cast<JalrotorMonth>().ToList();
            RepeatDays = new List<JalrotorDay> { (JalrotorDay)(beginDateTime.Day - 1) };
            RepeatMonthWeeks = new List<JalrotorMonthWeek>();
            RepeatWeekDays = new List<JalrotorWeekDay>();
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.Months;

        public MtoMonthRepeatMode RepeatMode { get; set; }
        public List<JalrotorMonth> RepeatMonths { get; set; }
        public List<JalrotorDay> RepeatDays { get; set; }
        public List<JalrotorMonthWeek> RepeatMonthWeeks { get; set; }
        public List<JalrotorWeekDay> RepeatWeekDays { get; set; }

        public static MtoIntervalMonths Copy(MtoIntervalMonths interval) => Copy<MtoIntervalMonths>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive)
        {
            if (RepeatMonths == null || RepeatMonths.Count == 0) return null;
            return FindNextDay(from, inclusive, day => RepeatMonths.Contains((JalrotorMonth)(day.Month - 1)) && IsRunDayOfMonth(day));
        }

        private bool IsRunDayOfMonth(DateTime day)
        {
            var isLastDay = day.Day == DateTime.DaysInMonth(day.Year, day.Month);
            if (RepeatMode == MtoMonthRepeatMode.MonthDate)
            {
                return RepeatDays != null && (RepeatDays.Contains((JalrotorDay)(day.Day - 1)) || (isLastDay && RepeatDays.Contains(JalrotorDay.Last)));
            }

            if (RepeatWeekDays == null || RepeatMonthWeeks == null || !RepeatWeekDays.Contains((JalrotorWeekDay)day.DayOfWeek)) return false;
            var isLastWeek = day.Day + 7 > DateTime.DaysInMonth(day.Year, day.Month);
            return RepeatMonthWeeks.Contains((JalrotorMonthWeek)((day.Day - 1) / 7)) || (isLastWeek && RepeatMonthWeeks.Contains(JalrotorMonthWeek.Last));
        }
    }
}
