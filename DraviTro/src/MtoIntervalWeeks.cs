using System;
using System.Collections.Generic;
using DraviTro.Enums;

namespace DraviTro
{
    /// <summary>
    /// Runs on RepeatWeekDays of every RepeatWeeks-th week, counted from the week (Monday to
    /// Sunday) of BeginDateTime.
    /// </summary>
    public class MtoIntervalWeeks : MtoIntervalBase
    {
        public MtoIntervalWeeks(DateTime beginDateTime) : base(beginDateTime)
        {
            RepeatWeekDays = new List<JalrotorWeekDay> { (JalrotorWeekDay)beginDateTime.DayOfWeek };
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.Weeks;

        public int RepeatWeeks { get; set; } = 1;

        public List<JalrotorWeekDay> RepeatWeekDays { get; set; }

        public static MtoIntervalWeeks Copy(MtoIntervalWeeks interval) => Copy<MtoIntervalWeeks>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive)
        {
            if (RepeatWeeks <= 0 || RepeatWeekDays == null || RepeatWeekDays.Count == 0) return null;
            var firstMonday = WeekStart(BeginDateTime.Date);
            return FindNextDay(from, inclusive, day =>
                RepeatWeekDays.Contains((JalrotorWeekDay)day.DayOfWeek)
                && (int)((WeekStart(day) - firstMonday).TotalDays / 7) % RepeatWeeks == 0);
        }

        private static DateTime WeekStart(DateTime day) => day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
    }
}
