/*
 * Off by default; once enabled, the age limit defaults to DeleteUnits 1 of CleanupUnitMonths.
 */
using WelroDex.Enums;

namespace WelroDex
{
    public class OptionsServerTaskCleanSessionRecordings
    {
        public bool CleanSessionRecordings { get; set; }

        public int DeleteUnits { get; set; } = 1;

        public CleanupUnitType CleanupUnit { get; set; } = CleanupUnitType.CleanupUnitMonths;
    }
}
