/*
 * Forwards report query config calls to the service through the shared connection's
 * PsrServiceOperation: create, change, delete, copy and lookup. None of the arguments is checked
 * or altered here, and each result is returned as the service gives it.
 */
using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class ReportQueryConfigOperations
    {
        private readonly Service.Connection _connection;

        public ReportQueryConfigOperations(Service.Connection connection)
        {
            _connection = connection;
        }

        public JalrotorReportQueryConfig AddReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            return _connection.PsrServiceOperation(x => x.AddReportQueryConfig(reportQueryConfig));
        }

        public void UpdateReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            _connection.PsrServiceOperation(x => x.UpdateReportQueryConfig(reportQueryConfig));
        }

        /// <summary>
        /// Delete takes the whole config object rather than just its id, the same shape that Update
        /// sends.
        /// </summary>
        public void DeleteReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig)
        {
            _connection.PsrServiceOperation(x => x.DeleteReportQueryConfig(reportQueryConfig));
        }

        /// <summary>
        /// Only the source id is sent, and the copy comes back as the returned config.
        /// </summary>
        public JalrotorReportQueryConfig DuplicateReportQueryConfig(Guid sourceReportQueryConfigId)
        {
            return _connection.PsrServiceOperation(x => x.DuplicateReportQueryConfig(sourceReportQueryConfigId));
        }

        public JalrotorReportQueryConfig GetReportQueryConfig(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetReportQueryConfig(id));
        }

        /// <summary>
        /// The filter is passed as is; a null filter is not replaced by a default here.
        /// </summary>
        public List<JalrotorReportQueryConfig> GetReportQueryConfigList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetReportQueryConfigList(filter));
        }
    }
}
