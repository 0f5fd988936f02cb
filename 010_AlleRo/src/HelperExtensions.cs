/*
 * Extension methods that compare DateTime values across kinds and set a value's Kind to UTC or to
 * local. The nullable overloads deal with null and then pass the value to the non-nullable
 * versions, which do the work.
 */
using System;

namespace AlleRo
{
    public static class HelperExtensions
    {
        public static bool DateEquals(this DateTime? date, DateTime? otherDate)
        {
            if (date != null && otherDate != null)
                return date.Value.DateEquals(otherDate.Value);

            // Reached only when at least one side is null, so two nulls are equal and null against
            // a value is not.
            return (date == otherDate);
        }
        public static bool DateEquals(this DateTime date, DateTime? otherDate)
        {
            if (otherDate == null)
                return false;

            return date.DateEquals(otherDate.Value);
        }
        /// <summary>
        /// Both sides are converted to UTC before comparing, and ToUniversalTime treats Unspecified
        /// values as local. Values within 0.4 seconds count as equal: 12:00:00.3 and 12:00:00.6
        /// differ by 0.3 s and match.
        /// </summary>
        public static bool DateEquals(this DateTime date, DateTime otherDate)
        {
            if (date.Kind == DateTimeKind.Local)
                date = date.ToUniversalTime();

            if (otherDate.Kind == DateTimeKind.Local)
                otherDate = otherDate.ToUniversalTime();

            if (date.Kind == DateTimeKind.Unspecified)
                date = date.ToUniversalTime();

            if (otherDate.Kind == DateTimeKind.Unspecified)
                otherDate = otherDate.ToUniversalTime();

            if (Math.Abs((date - otherDate).TotalSeconds) > 0.4)
                return false;

            return true;
        }

        public static DateTime ToLocalTimeIgnoreMinValue(this DateTime date)
        {
            // The MinValue sentinel is returned unchanged instead of being shifted by the local
            // offset.
            return date == DateTime.MinValue ? DateTime.MinValue : date.ToLocalTime();
        }

        public static DateTime CorrectDateTimeKind(this DateTime date)
        {
            // Unspecified is relabeled as UTC and the clock value is kept, while Local is actually
            // converted.
            if (date.Kind == DateTimeKind.Unspecified)
                date = DateTime.SpecifyKind(date, DateTimeKind.Utc);

            if (date.Kind == DateTimeKind.Local)
                date = date.ToUniversalTime();

            return date;
        }
        public static DateTime? CorrectDateTimeKind(this DateTime? date)
        {
            if (date == null)
                return null;

            return date.Value.CorrectDateTimeKind();
        }
        public static DateTime CorrectDateTimeKindLocal(this DateTime date)
        {
            // This is the reverse of CorrectDateTimeKind: Unspecified is relabeled as Local and
            // keeps its clock value, while Utc is converted to local time.
            if (date.Kind == DateTimeKind.Unspecified)
                date = DateTime.SpecifyKind(date, DateTimeKind.Local);

            if (date.Kind == DateTimeKind.Utc)
                date = date.ToLocalTime();

            return date;
        }
        public static DateTime? CorrectDateTimeKindLocal(this DateTime? date)
        {
            if (date == null)
                return null;

            return date.Value.CorrectDateTimeKindLocal();
        }
    }
}
