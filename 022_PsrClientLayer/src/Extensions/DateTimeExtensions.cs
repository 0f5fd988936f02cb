using System;

namespace PsrClientLayer.Extensions
{
  /// <summary>
  /// Day, week and quarter bounds for the list filter periods; an end is one millisecond before the next start.
  /// </summary>
  public static class DateTimeExtensions
  {
    public static DateTime StartOfYesterday(this DateTime date) => date.Date.AddDays(-1);

    public static DateTime EndOfYesterday(this DateTime date) => date.Date.AddMilliseconds(-1);

    public static DateTime StartOfTwoDaysAgo(this DateTime date) => date.Date.AddDays(-2);

    public static DateTime EndOfTwoDaysAgo(this DateTime date) => date.Date.AddDays(-1).AddMilliseconds(-1);

    public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek) => date.Date.AddDays(-((7 + (date.DayOfWeek - startOfWeek)) % 7));

    public static DateTime EndOfWeek(this DateTime date, DayOfWeek startOfWeek) => date.StartOfWeek(startOfWeek).AddDays(7).AddMilliseconds(-1);

    public static DateTime StartOfLastWeek(this DateTime date, DayOfWeek startOfWeek) => date.StartOfWeek(startOfWeek).AddDays(-7);

    public static DateTime EndOfLastWeek(this DateTime date, DayOfWeek startOfWeek) => date.StartOfWeek(startOfWeek).AddMilliseconds(-1);

    /// <summary>
    /// First month of the date's quarter: 1, 4, 7 or 10.
    /// </summary>
    public static int GetQuarterBegin(this DateTime date) => (date.Month - 1) / 3 * 3 + 1;
  }
}
