using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Report
{
    /// <summary>
    /// Tab listing the report query configurations, with its reading area.
    /// </summary>
    public class ReportQueryConfigListViewModel : PsrDataListViewModelBase<ReportQueryConfigListModel>
    {
        public ReportQueryConfigListViewModel(IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new ReportQueryConfigListModel(new ListFilter()), OptionDefaults.ReportQueryConfigUiOrientation, "ReportQueryConfigUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeReportQueryConfig, m => m.SelectedReportQueryConfigs)
        {
        }

        protected override bool CanCreateNew => true;

        protected override bool CanDelete => true;

        protected override PsrViewModelBase CreateNewEditor() => new ReportQueryConfigEditViewModel(DocumentOperations);

        protected override void DeleteData(JalrotorData data) => Model.DeleteReportQueryConfig(data.Id);

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => ReportQueryConfigListViewResource.TabTitle;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedReportQueryConfigs.Cast<JalrotorData>().ToList();
    }
}
