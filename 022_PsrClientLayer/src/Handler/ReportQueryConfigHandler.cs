/*
 * Forwards the create, update, delete, duplicate, read and list calls for saved report query
 * configs to Connection.ReportQueryConfigOperations. The handler holds no state of its own beyond
 * the session and connection it is built with.
 */
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Handler
{
    internal class ReportQueryConfigHandler : HandlerBase
    {
        public ReportQueryConfigHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public JalrotorReportQueryConfig AddReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            return Connection.ReportQueryConfigOperations.AddReportQueryConfig(reportQueryConfig);
        }

        public void UpdateReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            Connection.ReportQueryConfigOperations.UpdateReportQueryConfig(reportQueryConfig);
        }

        public void DeleteReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            Connection.ReportQueryConfigOperations.DeleteReportQueryConfig(reportQueryConfig);
        }

        /// <summary>
        /// The result is the new config the operations return, built from the config with the given
        /// source id.
        /// </summary>
        public JalrotorReportQueryConfig DuplicateReportQueryConfig(Guid sourceReportQueryConfigId)
        {
            return (Connection.ReportQueryConfigOperations.DuplicateReportQueryConfig(sourceReportQueryConfigId));
        }

        public JalrotorReportQueryConfig GetReportQueryConfig(Guid id)
        {
            return Connection.ReportQueryConfigOperations.GetReportQueryConfig(id);
        }

        /// <summary>
        /// The filter is passed through unchanged, and the list comes back as the operations return
        /// it.
        /// </summary>
        public List<JalrotorReportQueryConfig> GetReportQueryConfigList(ListFilter filter)
        {
            return Connection.ReportQueryConfigOperations.GetReportQueryConfigList(filter);
        }
    }
}
