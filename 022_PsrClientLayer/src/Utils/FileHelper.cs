/*
 * Returns the storage folder of the session's file handler, or null when the session or its
 * handler is missing.
 */
using PsrClientLayer.Handler;

namespace PsrClientLayer.Utils
{
    public static class FileHelper
    {
        public static string GetStorageFolder(
            SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId)?.FileHandler?.GetStorageFolder();
        }

    }
}
