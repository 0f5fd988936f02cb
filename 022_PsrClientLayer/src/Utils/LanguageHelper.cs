/*
 * Picks a PsrResourceLanguages value (DE or EN) for a culture and forwards string-resource lookups
 * to the BridaTix helper of the same name.
 */
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using System;
using System.Globalization;
using System.Resources;

namespace PsrClientLayer.Utils
{
    public static class LanguageHelper
    {
        #region Methods
        [Obsolete("Should use 'BridaTix.Helpers.LanguageHelper'")]
        public static String GetStringResourceByName(this String name, Type resourceFileType, String fallbackValue = null)
        {
            return BridaTix.Helpers.LanguageHelper.GetStringResourceByName(name, resourceFileType, fallbackValue);
        }
        #endregion

        public static PsrResourceLanguages GetResourceLanguageByCultureInfo(CultureInfo cultureInfo)
        {
            // Matching is by LCID, so only the neutral and the five listed regional German
            // cultures give DE. Any other culture falls to EN, and a null culture throws.
            switch (cultureInfo.LCID)
            {
                case 7://de
                case 1031://de-DE
                case 2055://de-CH
                case 3079://de-AT
                case 5127://de-LI
                case 4103://de-LU
                    return PsrResourceLanguages.DE;
                default:
                    return PsrResourceLanguages.EN;
            }
        }
    }
}
