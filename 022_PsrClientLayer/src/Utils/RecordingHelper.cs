using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Helper for using record methods.
    /// </summary>
    public class RecordingHelper
    {
        #region Public Methods

        /// <summary>
        /// Adds the record data. Record data means the screenshot.
        /// </summary>
        /// <param name="sessinId">session identity</param>
        /// <param name="applicationRecordId">application record identity</param>
        /// <param name="image">the screenshot</param>
        public static void AddApplicationRecordData(SessionId sessinId, Guid applicationRecordId, byte[] image)
        {
            // Stores one screenshot for an existing record; the record id comes from
            // AddApplicationRecord.
            HandlerManager.GetSession(sessinId).ApplicationHandler.AddApplicationRecordData(applicationRecordId, image);
        }

        /// <summary>
        /// Adds a new anonymous application record.
        /// </summary>
        /// <param name="sessinId">session identity</param>
        /// <param name="applicationId">application identity</param>
        /// <returns>new application record</returns>
        public static JalrotorApplicationRecord AddApplicationRecord(SessionId sessinId, Guid applicationId)
        {
            // Creates the record that later screenshots are attached to through
            // AddApplicationRecordData.
            return HandlerManager.GetSession(sessinId).ApplicationHandler.AddApplicationRecord(applicationId);
        }

        #endregion
    }
}
