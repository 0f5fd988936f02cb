/*
 * Forwards this session's logbook requests to Connection.LogbookOperations. These cover adding
 * entries for one item, for a container or for a list of ids, reading filtered entries and their
 * count, and writing a server log entry. Each method passes its arguments on unchanged and returns
 * that object's result, so behaviour on empty lists, filters or failures comes from there.
 */
using System;
using System.Collections.Generic;

using AlleRo;

using PrisaRio;

using PsrService = QuaveVia.PsrService;

using ListFilter = QuaveVia.PsrService.ListFilter;

namespace PsrClientLayer.Handler
{
	internal class LogbookHandler : HandlerBase
	{
		public LogbookHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
			: base(sessionId, connection)
		{
		}

		/// <summary>
		/// When the caller omits the info text, it defaults to an empty string rather than null.
		/// </summary>
		public void AddLogbookEntry(PsrService.JalrotorLogbookEvent logbookEvent, Guid dataId, JalrotorEntityObjectType dataType, string info = "")
        {
            Connection.LogbookOperations.AddLogbookEntry(logbookEvent, dataId, dataType, info);
        }

        public void AddLogbookEntryForContainer(PsrService.JalrotorLogbookEvent logbookEvent, Guid dataId, string info = "")
        {
            Connection.LogbookOperations.AddLogbookEntryForContainer(logbookEvent, dataId, info);
        }

        public void AddLogbookEntries(PsrService.JalrotorLogbookEvent logbookEvent, List<Guid> dataIds, JalrotorEntityObjectType dataType, string info = "")
        {
            Connection.LogbookOperations.AddLogbookEntries(logbookEvent, dataIds, dataType, info);
        }

        /// <summary>
        /// The sequence from the connection is returned as received, with no filtering here.
        /// </summary>
        public IEnumerable<PsrService.JalrotorLogbook> GetLogbookEntrys(ListFilter listFilter)
        {
            return Connection.LogbookOperations.GetLogbookEntrys(listFilter);
        }

        public int GetLogbookCount(ListFilter filter)
        {
            return Connection.LogbookOperations.GetLogbookCount(filter);
        }

        public void WriteServerLogEntry(string message, EscalationLevels msgLevel, PsrTraceCategories category)
        {
            Connection.LogbookOperations.WriteServerLogEntry(message, msgLevel, category);
        }
    }
}
