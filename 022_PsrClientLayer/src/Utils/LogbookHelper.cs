using AlleRo;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Writes logbook entries through the handler of the given session.
    /// </summary>
    public static class LogbookHelper
    {
        /// <summary>
        /// Add event to logbook
        /// </summary>
        /// <param name="logbookEvent">logbook event</param>
        /// <param name="dataId">id of logbookentry</param>
        /// <param name="dataType">type of logbookEntry</param>
        /// <param name="info">additional information</param>
        public static void AddLogbookEntry(SessionId sessionId, JalrotorLogbookEvent logbookEvent, Guid dataId, JalrotorEntityObjectType dataType, string info = "")
        {
            // The session is looked up on every call, so the id must belong to an open session.
            HandlerManager.GetSession(sessionId).LogbookHandler.AddLogbookEntry(logbookEvent, dataId, dataType, info);
        }

        /// <summary>
        /// Add event to logbook
        /// </summary>
        /// <param name="logbookEvent">logbook event</param>
        /// <param name="dataId">container id</param>
        /// <param name="info">additional information</param>
        public static void AddLogbookEntryForContainer(SessionId sessionId, JalrotorLogbookEvent logbookEvent, Guid dataId, string info = "")
        {
            // Container variant: the handler receives no entity type, only the container id.
            HandlerManager.GetSession(sessionId).LogbookHandler.AddLogbookEntryForContainer(logbookEvent, dataId, info);
        }
    }
}
