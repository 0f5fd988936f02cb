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

namespace PsrWpfClient.ViewModel.Documents
{
    /// <summary>
    /// Tab listing the documents of a filter, with its reading area.
    /// </summary>
    public class DocumentsListViewModel : PsrDataListViewModelBase<DocumentsListModel>
    {
        public DocumentsListViewModel(ContainerListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new DocumentsListModel(filter), OptionDefaults.DocumentUiOrientation, "DocumentUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeDocument, m => m.SelectedDocumentModels)
        {
            SetPreview(quickView => new DocumentPreviewViewModel(documentOperations, quickView));
        }

        protected override bool CanCreateNew => Model.CanAddDocuments;

        protected override bool CanDelete => true;

        protected override string NewEditorTitle => DocumentsModuleResource.DocumentNew;

        protected override PsrViewModelBase CreateNewEditor() => new DocumentsAddViewModel(DocumentOperations, documents => Refresh());

        protected override void DeleteData(JalrotorData data) => Model.DeleteDocument(data.Id);

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => DocumentsModuleResource.AllDocuments;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedDocumentModels.Select(d => (JalrotorData)d.Document.Container).ToList();
    }
}
