using System;
using PsrClientLayer.ClientEmulation;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class StressTestThreadTests
    {
        [Fact]
        public void PauseBetweenPassesVariesByFifteenPercentAndAnOverrunStillWaitsTwoSeconds()
        {
            var rnd = new Random(1);
            var start = DateTime.Now;
            var end = StressTestThread.CalculateEndTime(start, TimeSpan.FromSeconds(10), rnd);
            Assert.InRange(end, start.AddSeconds(8.5), start.AddSeconds(11.5));

            var overrun = StressTestThread.CalculateEndTime(DateTime.Now.AddMinutes(-1), TimeSpan.FromSeconds(10), rnd);
            Assert.InRange(overrun - DateTime.Now, TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(2));

            Assert.True(StressTestThread.CalculateEndTime(DateTime.Now.AddMinutes(-1), TimeSpan.FromSeconds(1), rnd) < DateTime.Now);
        }
    }
}
