/*
 * Maps a password's quality points to a strength level, either as a number from 0 to 3 or as
 * display text. Both use two per-user integer thresholds read through the session's OptionHandler.
 * The two methods apply the same ladder to the same options, so they must be changed together.
 */
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;

namespace TelneNia.Utils
{
    public static class PasswordQualityHelper
    {
        public static int GetPasswordQualityLevel(OmSessionId sessionId, int qualityPoints)
        {
            var handlerSession = HandlerManager.GetSession(sessionId);
            var passwordQualityLevel1 = handlerSession.OptionHandler.GetOption("PasswordQualityLevel1", handlerSession.CurrentUser) as OmOptionInteger;
            var passwordQualityLevel2 = handlerSession.OptionHandler.GetOption("PasswordQualityLevel2", handlerSession.CurrentUser) as OmOptionInteger;
            // If an option is missing or is not an OmOptionInteger, the as-cast yields null and no
            // level is computed: this method returns 0, and the text variant returns null.
            if (passwordQualityLevel1 == null || passwordQualityLevel2 == null)
                return 0;
            if (qualityPoints <= 0)
                return 0;
            // Example with thresholds 40 and 70: 0 or fewer points gives 0, 30 gives 1, 50 gives
            // 2, and 70 or more gives 3. A score exactly equal to the first threshold still counts
            // as level 1.
            if (qualityPoints <= passwordQualityLevel1.ValueInteger)
                return 1;
            if (qualityPoints > passwordQualityLevel1.ValueInteger && qualityPoints < passwordQualityLevel2.ValueInteger)
                return 2;
            return qualityPoints >= passwordQualityLevel2.ValueInteger
                       ? 3
                       : 0;
        }

        public static string GetPasswordQualityLevelText(OmSessionId sessionId, int qualityPoints)
        {
            var handlerSession = HandlerManager.GetSession(sessionId);
            var passwordQualityLevel1 = handlerSession.OptionHandler.GetOption("PasswordQualityLevel1", handlerSession.CurrentUser) as OmOptionInteger;
            var passwordQualityLevel2 = handlerSession.OptionHandler.GetOption("PasswordQualityLevel2", handlerSession.CurrentUser) as OmOptionInteger;
            if (passwordQualityLevel1 == null || passwordQualityLevel2 == null)
                return null;
            if (qualityPoints <= 0)
                return string.Empty;
            // The text names run one below the numeric level: level 1 shows
            // PasswordQualityLevel0Name, level 2 shows Level1Name and level 3 shows Level2Name.
            // Zero or fewer points yields an empty string rather than null.
            if (qualityPoints <= passwordQualityLevel1.ValueInteger)
                return HandlerResource.PasswordQualityLevel0Name;
            if (qualityPoints > passwordQualityLevel1.ValueInteger && qualityPoints < passwordQualityLevel2.ValueInteger)
                return HandlerResource.PasswordQualityLevel1Name;
            return qualityPoints >= passwordQualityLevel2.ValueInteger
                       ? HandlerResource.PasswordQualityLevel2Name
                       : null;
        }
    }
}
