using System;

namespace AlleRo
{
    public static class HelperExtensions
    {
        public static bool DateEquals(this DateTime? obj1, DateTime? obj2)
        {
            if (obj1 != null && obj2 != null)
                return obj1.Value.DateEquals(obj2.Value);

            // Reached when at least one side is null, so two nulls are equal and a null never
            // equals a value.
            return (obj1 == obj2);
        }
        public static bool DateEquals(this DateTime obj1, DateTime? obj2)
        {
            if (obj2 == null)
                return false;

            return obj1.DateEquals(obj2.Value);
        }
        /// <summary>
        /// Compares two instants after converting both to UTC, treating them as equal when they
        /// differ by at most 0.4 seconds.
        /// </summary>
        public static bool DateEquals(this DateTime obj1, DateTime obj2)
        {
            if (obj1.Kind == DateTimeKind.Local)
                obj1 = obj1.ToUniversalTime();

            if (obj2.Kind == DateTimeKind.Local)
                obj2 = obj2.ToUniversalTime();

            // Unspecified values are taken as local time by ToUniversalTime, so they get shifted
            // by the local offset here.
            if (obj1.Kind == DateTimeKind.Unspecified)
                obj1 = obj1.ToUniversalTime();

            if (obj2.Kind == DateTimeKind.Unspecified)
                obj2 = obj2.ToUniversalTime();

            if (Math.Abs((obj1 - obj2).TotalSeconds) > 0.4)
                return false;

            return true;
        }

        public static DateTime ToLocalTimeIgnoreMinValue(this DateTime date)
        {
            // MinValue is kept as is, since converting it to local time could shift it below the
            // valid range or change its meaning as "no date".
            return date == DateTime.MinValue ? DateTime.MinValue : date.ToLocalTime();
        }

        public static DateTime CorrectDateTimeKind(this DateTime date)
        {
            // Unspecified values are relabelled as UTC without shifting the clock value, unlike
            // DateEquals.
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
            // Unspecified values are relabelled as local without shifting the clock value.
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
