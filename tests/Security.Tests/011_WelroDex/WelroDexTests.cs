using System;
using WelroDex;
using WelroDex.Enums;
using Xunit;

namespace Security.Tests.WelroDex
{
    public class WelroDexTests
    {
        [Fact]
        public void NotificationCleanupDefaultsToReadNotificationsOlderThanAMonth()
        {
            var settings = new OptionsServerTaskCleanNotifications();

            Assert.False(settings.CleanNotifications);
            Assert.True(settings.OnlyDeleteReadNotifications);
            Assert.Equal(1, settings.DeleteUnits);
            Assert.Equal(CleanupUnitType.CleanupUnitMonths, settings.CleanupUnit);
        }

        [Fact]
        public void ParseEnumMatchesNamesIgnoringCaseAndFallsBackOtherwise()
        {
            Assert.Equal(CleanupUnitType.CleanupUnitWeeks, EnumUtils<CleanupUnitType>.ParseEnum(" cleanupunitWEEKS ", CleanupUnitType.CleanupUnitDays));
            Assert.Equal(CleanupUnitType.CleanupUnitYears, EnumUtils<CleanupUnitType>.ParseEnum("Fortnights", CleanupUnitType.CleanupUnitYears));
            Assert.Equal(CleanupUnitType.CleanupUnitDays, EnumUtils<CleanupUnitType>.ParseEnum(null));
            Assert.Throws<ArgumentException>(() => EnumUtils<int>.ParseEnum("1", 0));
        }
    }
}
