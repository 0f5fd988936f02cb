using System;

namespace QuaveVia.PsrService
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Moves a date to the last second of its local day, so a validity date covers that whole
        /// day; null stays null.
        /// </summary>
        public static DateTime? LocalEndOfDay(this DateTime? date)
        {
            if (date == null)
                return null;
            var local = date.Value.Kind == DateTimeKind.Utc ? date.Value.ToLocalTime() : date.Value;
            return DateTime.SpecifyKind(local.Date.AddDays(1).AddSeconds(-1), DateTimeKind.Local);
        }
    }
}
