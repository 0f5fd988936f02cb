using System;
using Newtonsoft.Json;

namespace DraviTro
{
    /// <summary>
    /// A recurring schedule starting at BeginDateTime, optionally ending at EndDateTime. Each run
    /// falls on the time of day of BeginDateTime (the minute and hour steps count from it).
    /// </summary>
    public abstract class MtoIntervalBase
    {
        protected MtoIntervalBase(DateTime beginDateTime)
        {
            BeginDateTime = beginDateTime;
        }

        public abstract MtoIntervalType IntervalType { get; }

        public DateTime BeginDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public bool UseEndDateTime { get; set; }

        [JsonIgnore]
        public DateTime BeginDateTimeUtc => BeginDateTime.ToUniversalTime();

        /// <summary>
        /// The settings as text, read back by FromIntervalConfiguration with the same IntervalType.
        /// </summary>
        public string GetIntervalConfiguration()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static MtoIntervalBase FromIntervalConfiguration(string configuration, MtoIntervalType intervalType)
        {
            return (MtoIntervalBase)JsonConvert.DeserializeObject(configuration, GetIntervalClass(intervalType),
                new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }

        private static Type GetIntervalClass(MtoIntervalType intervalType)
        {
            switch (intervalType)
            {
                case MtoIntervalType.Minutes:
                    return typeof(MtoIntervalMinutes);
                case MtoIntervalType.Hours:
                    return typeof(MtoIntervalHours);
                case MtoIntervalType.Days:
                    return typeof(MtoIntervalDays);
                case MtoIntervalType.Weeks:
                    return typeof(MtoIntervalWeeks);
                case MtoIntervalType.Months:
                    return typeof(MtoIntervalMonths);
                case MtoIntervalType.OneTime:
                    return typeof(MtoIntervalOneTime);
                default:
                    throw new ArgumentOutOfRangeException(nameof(intervalType), intervalType, null);
            }
        }

        protected static T Copy<T>(T interval) where T : MtoIntervalBase
        {
            return (T)FromIntervalConfiguration(interval.GetIntervalConfiguration(), interval.IntervalType);
        }

        /// <summary>
        /// Moves dateTime to the next run after it; with includeCurrent a run at dateTime itself
        /// counts. Before BeginDateTime the first run is found. False, and dateTime unchanged, when
        /// no run is left (past EndDateTime, or a one-time run already passed).
        /// </summary>
        public bool NextDateTime(ref DateTime dateTime, bool includeCurrent)
        {
            var inclusive = includeCurrent || dateTime < BeginDateTime;
            var from = dateTime < BeginDateTime ? BeginDateTime : dateTime;
            var next = FindNext(from, inclusive);
            if (next == null || (UseEndDateTime && next.Value > EndDateTime))
            {
                return false;
            }

            dateTime = next.Value;
            return true;
        }

        /// <summary>
        /// The first run at or after (inclusive) or strictly after from; from is never before BeginDateTime.
        /// </summary>
        protected abstract DateTime? FindNext(DateTime from, bool inclusive);

        /// <summary>
        /// Runs every step from BeginDateTime on.
        /// </summary>
        protected DateTime? FindNextStep(DateTime from, TimeSpan step, bool inclusive)
        {
            if (step <= TimeSpan.Zero) return null;
            var steps = (from - BeginDateTime).Ticks / step.Ticks;
            var next = BeginDateTime.AddTicks(steps * step.Ticks);
            if (next < from || (!inclusive && next == from)) next = next.Add(step);
            return next;
        }

        /// <summary>
        /// Walks day by day (at most ten years) to the first day that isRunDay accepts, at the time
        /// of day of BeginDateTime.
        /// </summary>
        protected DateTime? FindNextDay(DateTime from, bool inclusive, Func<DateTime, bool> isRunDay)
        {
            for (var day = from.Date; day < from.Date.AddYears(10); day = day.AddDays(1))
            {
                var run = day + BeginDateTime.TimeOfDay;
                if ((run > from || (inclusive && run == from)) && isRunDay(day)) return run;
            }

            return null;
        }
    }
}
