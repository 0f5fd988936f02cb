using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Applications
{
    /// <summary>
    /// Tab listing the applications of a filter, with its reading area.
    /// </summary>
    public class ApplicationsListViewModel : PsrDataListViewModelBase<ApplicationsListModel>
    {
        public ApplicationsListViewModel(ListFilter filter, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new ApplicationsListModel(filter), OptionDefaults.ApplicationsUiOrientation, "ApplicationsUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeApplication, m => m.SelectedApplications)
        {
            SetPreview(quickView => new ApplicationPreviewViewModel(documentOperations, quickView));
            NewApplicationCommand = new DelegateCommand<JalrotorApplicationType>(NewApplication);
        }

        /// <summary>
        /// Opens the editor of a new application of the type; the view enables it for each type by the model's CanAdd flag of that type.
        /// </summary>
        public DelegateCommand<JalrotorApplicationType> NewApplicationCommand { get; }

        private void NewApplication(JalrotorApplicationType applicationType)
        {
            var editor = new ApplicationEditViewModel(applicationType, DocumentOperations);
            if (editor.ExceptionOnCreation)
                editor.Dispose();
            else
                DocumentOperations.AddDocument(NewEditorTitle, editor);
        }

        protected override string NewEditorTitle => ApplicationEditViewResource.NewApplication;

        protected override bool CanDelete => true;

        /// <summary>
        /// The application helper builds its password menus for the selected application.
        /// </summary>
        protected override void OnSelectionChanged() => DocumentOperations.ApplicationHelper?.UpdateApplicationFromActiveViewModelAsync(300);

        protected override void DeleteData(JalrotorData data) => Model.DeleteApplication(data.Id);

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => ApplicationsListViewResource.All;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedApplications.Select(a => (JalrotorData)a.Application).ToList();
    }
}
