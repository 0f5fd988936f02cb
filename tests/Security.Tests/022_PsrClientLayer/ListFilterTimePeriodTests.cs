using System;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ListFilterTimePeriodTests
    {
        [Fact]
        public void LastQuarterAndLastMonthEndJustBeforeTheCurrentOneStarts()
        {
            var today = DateTime.Today;
            var filter = new ListFilter { TimeStampTo = DateTime.Now };

            filter.SetTimeStampPeriod(ListFilterTimePeriod.ListFilterTimePeriodLastQuarter);
            var quarterStart = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
            Assert.Equal(quarterStart.AddMonths(-3), filter.TimeStampFrom);
            Assert.Equal(quarterStart.AddMilliseconds(-1), filter.TimeStampTo);

            filter.SetTimeStampPeriod(ListFilterTimePeriod.ListFilterTimePeriodLastMonth);
            var monthStart = new DateTime(today.Year, today.Month, 1);
            Assert.Equal(monthStart.AddMonths(-1), filter.TimeStampFrom);
            Assert.Equal(monthStart.AddMilliseconds(-1), filter.TimeStampTo);

            // A period with only a start clears the earlier upper bound.
            filter.SetTimeStampPeriod(ListFilterTimePeriod.ListFilterTimePeriodToday);
            Assert.Equal(today, filter.TimeStampFrom);
            Assert.Null(filter.TimeStampTo);
        }
    }
}
