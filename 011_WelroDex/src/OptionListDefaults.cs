/*
 * Nested enums that list the choices offered for settings, with most members encoding their
 * interval directly in their numeric value, so the value itself can be used as a count of seconds,
 * minutes, hours or days. The unit differs between enums and is given only by the member names and
 * the arithmetic, so check each enum before converting. Enums marked with DataContract and
 * EnumMember can go through data-contract serialization, which writes members by name.
 */
using System;
using System.Runtime.Serialization;

namespace WelroDex
{
    [DataContract]
    public static class OptionListDefaults
    {
        public enum OrganisationUnitInheritanceMode
        {
            OrganisationUnitInheritanceModeNone,
            OrganisationUnitInheritanceModeAll,
            OrganisationUnitInheritanceModeGroup
        }

        /// <summary>
        /// Values are counts of hours: each member's value equals the hour count in its name.
        /// </summary>
        public enum CredentialCheckTimeSpan
        {
            /// <summary>
            /// Zero means no check; any code that divides by or loops over this value has to treat
            /// Never on its own.
            /// </summary>
            CredentialCheckTimeSpanNever = 0,
            CredentialCheckTimeSpan0001Hours = 1,
            CredentialCheckTimeSpan0024Hours = 24,
            /// <summary>
            /// 24 * 8 = 192 hours, which is eight days, matching the 0192 in the name; the other
            /// members follow the same day-times-24 pattern.
            /// </summary>
            CredentialCheckTimeSpan0192Hours = 24 * 8,
            CredentialCheckTimeSpan0720Hours = 24 * 30,
            CredentialCheckTimeSpan2160Hours = 24 * 90,
            CredentialCheckTimeSpan4320Hours = 24 * 180,
            CredentialCheckTimeSpan8760Hours = 24 * 365
        }

        [DataContract]
        public enum DatabaseLogoutTimes
        {
            [EnumMember] LogoutNever = 0,
            /// <summary>
            /// Values are seconds, not minutes: LogoutAfter5Minutes is 60 * 5 = 300, and
            /// LogoutNever is 0.
            /// </summary>
            [EnumMember] LogoutAfter5Minutes = 60 * 5,
            [EnumMember] LogoutAfter10Minutes = 60 * 10,
            [EnumMember] LogoutAfter15Minutes = 60 * 15,
            [EnumMember] LogoutAfter30Minutes = 60 * 30,
            [EnumMember] LogoutAfter60Minutes = 60 * 60,
            [EnumMember] LogoutAfter120Minutes = 60 * 120
        }

        [DataContract]
        public enum TabHeaderWidthItem
        {
            /// <summary>
            /// Automatic is ordinal 0, so it is what a defaulted field of this type holds.
            /// </summary>
            [EnumMember] TabHeaderWidthItemAutomatic, 
            [EnumMember] TabHeaderWidthItemSmall,
            [EnumMember] TabHeaderWidthItemMedium,
            [EnumMember] TabHeaderWidthItemLarge
        }

        [DataContract]
        public enum BrowserDefaultItem
        {
            [EnumMember] BrowserDefaultItemSystemDefault,
            [EnumMember] BrowserDefaultItemInternetExplorer,
            [EnumMember] BrowserDefaultItemChrome,
            [EnumMember] BrowserDefaultItemFirefox
        }

        [DataContract]
        public enum FilterStartMode
        {
            /// <summary>
            /// Filter and Structure share names with FilterDisplayMode, so always qualify them with
            /// the enum type.
            /// </summary>
            [EnumMember] Filter,
            [EnumMember] Structure,
            [EnumMember] LastUsed
        }

        [DataContract]
        public enum FilterDisplayMode
        {
            [EnumMember] Filter,
            [EnumMember] Structure,
            [EnumMember] Both
        }

        [DataContract]
        public enum ReadingAreaOrientation
        {
            [EnumMember] UiOrientationDetailRight,
            [EnumMember] UiOrientationDetailBottom,
            [EnumMember] UiOrientationDetailDisabled
        }

        [DataContract]
        public enum ReadingAreaProfileImage
        {
            /// <summary>
            /// Values are set explicitly from 0 to 2, so the order of sizes stays tied to these
            /// numbers.
            /// </summary>
            [EnumMember] ReadingAreaProfileImageSizeSmall = 0,
            [EnumMember] ReadingAreaProfileImageSizeMedium = 1,
            [EnumMember] ReadingAreaProfileImageSizeLarge = 2
        }

        public enum InactiveSessionClearMode
        {
            /// <summary>
            /// Values are minutes, from 1 up to 2880 (two days).
            /// </summary>
            RemoveSessionAfter1Minutes = 1,
            RemoveSessionAfter10Minutes = 10,
            RemoveSessionAfter30Minutes = 30,
            RemoveSessionAfter60Minutes = 60,
            RemoveSessionAfter120Minutes = 120,
            RemoveSessionAfter360Minutes = 360,
            RemoveSessionAfter720Minutes = 720,
            RemoveSessionAfter1440Minutes = 1440,
            RemoveSessionAfter2880Minutes = 2880
        }

        [DataContract]
        public enum OfflineModeLockTimeouts
        {
            /// <summary>
            /// Values are days without a sync. Never is 365 * 5 = 1825 days rather than a special
            /// marker, so it compares as larger than every other member.
            /// </summary>
            [EnumMember] DeactivateOfflineDbNever = 365 * 5,
            [EnumMember] DeactivateOfflineDbAfter007DaysWithoutSync = 7,
            [EnumMember] DeactivateOfflineDbAfter014DaysWithoutSync = 14,
            [EnumMember] DeactivateOfflineDbAfter030DaysWithoutSync = 30,
            [EnumMember] DeactivateOfflineDbAfter090DaysWithoutSync = 90
        }

        [DataContract]
        public enum PasswordChangeRequirements
        {
            /// <summary>
            /// Values are days; Never is Int32.MaxValue, so adding it to a date or day count can
            /// overflow.
            /// </summary>
            [EnumMember] ChangeNever = Int32.MaxValue,
            [EnumMember] ChangeEvery014Days = 14,
            [EnumMember] ChangeEvery030Days = 30,
            [EnumMember] ChangeEvery090Days = 90,
            [EnumMember] ChangeEvery180Days = 180,
            [EnumMember] ChangeEvery365Days = 365,
            [EnumMember] ChangeEvery730Days = 730
        }

        [DataContract]
        public enum UserDeactivationTimespans
        {
            /// <summary>
            /// Same layout as the password change enum: days of inactivity, with Int32.MaxValue for
            /// Never.
            /// </summary>
            [EnumMember] DeactivateNever = Int32.MaxValue,
            [EnumMember] DeactivateAfter030DaysOfInactivity = 30,
            [EnumMember] DeactivateAfter090DaysOfInactivity = 90,
            [EnumMember] DeactivateAfter180DaysOfInactivity = 180,
            [EnumMember] DeactivateAfter365DaysOfInactivity = 365,
            [EnumMember] DeactivateAfter730DaysOfInactivity = 730
        }

        [DataContract]
        public enum UserRightOptionGroupSecurity
        {
            /// <summary>
            /// Only the first member is set explicitly, so the values run 1 through 5 and 0 is not
            /// a member.
            /// </summary>
            [EnumMember] UserRightOptionGroupSecurity1 = 1,
            [EnumMember] UserRightOptionGroupSecurity2,
            [EnumMember] UserRightOptionGroupSecurity3,
            [EnumMember] UserRightOptionGroupSecurity4,
            [EnumMember] UserRightOptionGroupSecurity5
        }

        [DataContract]
        public enum PasswordDisplayContainerMode
        {
            [EnumMember] DisplayModeText,
            [EnumMember] DisplayModeIcon,
            [EnumMember] DisplayModeLogo
        }

        [DataContract]
        public enum ClipboardClearing
        {
            /// <summary>
            /// Values are seconds: After2Minutes is 120 and After10Minutes is 600, while 0 means
            /// the clipboard is never cleared.
            /// </summary>
            [EnumMember] Never = 0,
            [EnumMember] After15Seconds = 15,
            [EnumMember] After30Seconds = 30,
            [EnumMember] After60Seconds = 60,
            [EnumMember] After2Minutes = 120,
            [EnumMember] After5Minutes = 300,
            [EnumMember] After10Minutes = 600
        }
    }
} 
