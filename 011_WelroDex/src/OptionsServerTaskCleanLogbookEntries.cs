/*
 * Logbook cleanup settings: off by default, with an optional export to ExportFolderPath first and
 * an age limit defaulting to 1 month unit.
 */
using WelroDex.Enums;

namespace WelroDex
{
    public class OptionsServerTaskCleanLogbookEntries
    {
        public bool CleanLogbook { get; set; }

        public bool ExportBeforeDelete { get; set; }

        public string ExportFolderPath { get; set; }

        public int DeleteUnits { get; set; } = 1;

        public CleanupUnitType CleanupUnit { get; set; } = CleanupUnitType.CleanupUnitMonths;
    }
}
