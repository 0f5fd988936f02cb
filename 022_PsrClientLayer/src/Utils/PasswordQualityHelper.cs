/*
 * Maps quality points to a password quality level and its display text through the session's
 * password handler.
 */
namespace PsrClientLayer.Utils
{
    using Handler;

    public static class PasswordQualityHelper
    {
        public static int GetPasswordQualityLevel(SessionId sessionId, int qualityPoints)
        {
            // When no session is found, the level falls back to 0.
            return HandlerManager.GetSession(sessionId)?.PasswordHandler.GetPasswordQualityLevel(qualityPoints) ?? 0;
        }

        public static string GetPasswordQualityLevelText(SessionId sessionId, int qualityPoints)
        {
            // With no session the text is an empty string.
            return HandlerManager.GetSession(sessionId)?.PasswordHandler.GetPasswordQualityLevelText(qualityPoints) ?? string.Empty;
        }
    }
}
