using System.Globalization;
using AlleLio.Language;
using DraviTro.Enums;
using PsrClientLayer.Utils;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class IntervalDescHelperTests
    {
        [Fact]
        public void NeighbouringWeeksAndMonthsAreJoinedIntoRanges()
        {
            var weeks = new[] { JalrotorMonthWeek.Last, JalrotorMonthWeek.First, JalrotorMonthWeek.Second, JalrotorMonthWeek.Third };
            Assert.Equal(IntervalResource.MonthWeekFirst + " - " + IntervalResource.MonthWeekThird + ", " + IntervalResource.MonthWeekLast,
                IntervalDescHelper.IntervalWeeksToString(weeks));

            string Name(int month) => DateTimeFormatInfo.CurrentInfo.GetMonthName(month);
            var months = new[] { JalrotorMonth.July, JalrotorMonth.March, JalrotorMonth.May, JalrotorMonth.April, JalrotorMonth.November, JalrotorMonth.December };
            Assert.Equal(Name(3) + "-" + Name(5) + ", " + Name(7) + ", " + Name(11) + "-" + Name(12),
                IntervalDescHelper.IntervalMonthsToString(months));
        }
    }
}
