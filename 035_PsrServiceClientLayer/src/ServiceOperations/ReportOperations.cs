/*
 * Forwards report generation and report metadata requests to the service through the shared
 * connection's PsrServiceOperation, passing every argument unchanged.
 */
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class ReportOperations
    {
        private readonly Service.Connection _connection;

        public ReportOperations(Service.Connection connection)
        {
            _connection = connection;
        }

        public ReportResult GenerateReport(JalrotorReportQueryConfig queryConfig)
        {
            return _connection.PsrServiceOperation(x => x.GenerateReport(queryConfig));
        }

        /// <summary>
        /// Unlike GenerateReport, this returns nothing, and the value from the service's
        /// GenerateReportWithProgressTokenAsync call is not passed back. GetReportResultFromToken
        /// is the method here that returns a ReportResult for a token identity.
        /// </summary>
        public void GenerateReportWithProgressToken(JalrotorReportQueryConfig queryConfig, int tokenIdentity)
        {
            _connection.PsrServiceOperation(x => x.GenerateReportWithProgressTokenAsync(queryConfig, tokenIdentity));
        }

        public ReportResult GetReportResultFromToken(int tokenIdentity)
        {
            return _connection.PsrServiceOperation(x => x.GetReportResultFromToken(tokenIdentity));
        }

        /// <summary>
        /// The password quality infos travel with the query config in a single call rather than
        /// being sent separately.
        /// </summary>
        public ReportResult GeneratePasswordQualityReport(JalrotorReportQueryConfig queryConfig, List<PasswortQualityInfo> passwordInfos)
        {
            return _connection.PsrServiceOperation(x => x.GeneratePasswordQualityReport(queryConfig, passwordInfos));
        }

        public ReportTypeGrouping GetPossibleGroupingForReport(MtoReportTypes reportType)
        {
            return _connection.PsrServiceOperation(x => x.GetPossibleGroupingForReport(reportType));
        }
    }
}
