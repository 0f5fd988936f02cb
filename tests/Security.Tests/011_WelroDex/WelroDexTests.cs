using System;
using WelroDex;
using WelroDex.Enums;
using Xunit;

namespace Security.Tests.WelroDex
{
    public class WelroDexTests
    {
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
