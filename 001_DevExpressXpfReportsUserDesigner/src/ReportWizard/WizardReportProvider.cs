/*
 * Gives a report wizard the report it works on, along with the original report and the storage it
 * was created with.
 */
using DevExpress.Mvvm.Native;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard {
    public class WizardReportProvider : IWizardReportProvider {
        /// <summary>
        /// Passes no storage, so a null report here ends up as the default report.
        /// </summary>
        public WizardReportProvider(XtraReport originalReport) : this(originalReport, reportStorage: null) { }
        public WizardReportProvider(XtraReport originalReport, IReportStorage reportStorage) {
            OriginalReport = originalReport;
            ReportStorage = reportStorage;
            // An existing report is used as is. Otherwise storage creates a new one. If the
            // storage is null or returns null, the default report is used.
            NewReport = originalReport ?? reportStorage.With(x => x.CreateNew()) ?? XtraReport.GetDefaultReport();
        }
        public XtraReport NewReport { get; private set; }
        public IReportStorage ReportStorage { get; private set; }
        public XtraReport OriginalReport { get; private set; }
    }
}
