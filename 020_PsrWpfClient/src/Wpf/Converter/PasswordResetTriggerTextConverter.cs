/*
 * Builds a comma-separated, localized description of the triggers a JalrotorPasswordReset uses,
 * for display only. Convert asks two helpers for the text of the revealed-based and changed-based
 * triggers, then appends them and an expired note in that fixed order. AddComma inserts a
 * separator only once text already exists, so no entry starts with a comma. ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Converter
{
    public class PasswordResetTriggerTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a JalrotorPasswordReset gives null, not an empty string.
            if (!(value is JalrotorPasswordReset passwordReset))
                return null;

            var lastChangedTrigger = GetLastChangedTrigger(passwordReset);
            var lastRevealedTrigger = GetLastReveleadTrigger(passwordReset);
            var result = "";

            if(lastRevealedTrigger != null)
                result = string.Format(PasswordResetListViewResource.TriggerAfterRevealed, lastRevealedTrigger);

            if (lastChangedTrigger != null)
                result += $"{AddComma(result)}{string.Format(PasswordResetListViewResource.TriggerAfterChanged, lastChangedTrigger)}";

            // (flags | X) == flags holds only when every bit of X is already set, so this tests
            // the expired flag. With revealed and expired set, the result is the revealed text, ",
            // ", then the expired text.
            if ((passwordReset.ResetTrigger | JalrotorPasswordResetTrigger.ResetTriggerExpired) == passwordReset.ResetTrigger)
                result += $"{AddComma(result)}{PasswordResetListViewResource.TriggerExpired}";

            return result;
        }

        private string AddComma(string text)
        {
            if (!string.IsNullOrEmpty(text))
                return ", ";
            else
                return "";
        }

        /// <summary>
        /// Returns the localized text of the set trigger whose enum name contains
        /// "AfterLastChanged", looked up by that name in PasswordResetEditViewResource, or null
        /// when none is set.
        /// </summary>
        private string GetLastChangedTrigger(JalrotorPasswordReset passwordReset)
        {
            var trigger = default(JalrotorPasswordResetTrigger);

            foreach (var t in (JalrotorPasswordResetTrigger[])Enum.GetValues(typeof(JalrotorPasswordResetTrigger)))
            {
                // Enum.GetValues lists members in ascending value order and each match overwrites
                // trigger, so if several such flags are set, the highest-valued one wins.
                if (t.ToString().Contains("AfterLastChanged") && ((passwordReset.ResetTrigger | t) == passwordReset.ResetTrigger))
                {
                    trigger = t;
                }
            }

            // A trigger still at its default value means no flag matched; a zero-valued member
            // would pass the OR test for any flags, so it can never count as found.
            if (trigger != default(JalrotorPasswordResetTrigger))
            {
                return LanguageHelper.GetStringResourceByName(trigger.ToString(), typeof(PasswordResetEditViewResource));
            }
            return null;
        }

        /// <summary>
        /// Same search as GetLastChangedTrigger, for names containing "AfterRevealed".
        /// </summary>
        private string GetLastReveleadTrigger(JalrotorPasswordReset passwordReset)
        {
            var trigger = default(JalrotorPasswordResetTrigger);

            foreach (var t in (JalrotorPasswordResetTrigger[])Enum.GetValues(typeof(JalrotorPasswordResetTrigger)))
            {
                if (t.ToString().Contains("AfterRevealed") && ((passwordReset.ResetTrigger | t) == passwordReset.ResetTrigger))
                {
                    trigger = t;
                }
            }

            if (trigger != default(JalrotorPasswordResetTrigger))
            {
                return LanguageHelper.GetStringResourceByName(trigger.ToString(), typeof(PasswordResetEditViewResource));
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
