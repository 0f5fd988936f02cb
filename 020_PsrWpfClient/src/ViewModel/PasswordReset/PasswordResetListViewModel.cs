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

namespace PsrWpfClient.ViewModel.PasswordReset
{
    /// <summary>
    /// Tab listing the password resets of a filter, with its reading area.
    /// </summary>
    public class PasswordResetListViewModel : PsrDataListViewModelBase<PasswordResetListModel>
    {
        public PasswordResetListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new PasswordResetListModel(filter), OptionDefaults.PasswordResetUiOrientation, "PasswordResetUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectPasswordReset, m => m.SelectedPasswordResets)
        {
            SetPreview(quickView => new PasswordResetPreviewViewModel(quickView, documentOperations));
        }

        protected override bool CanCreateNew => true;

        protected override bool CanDelete => true;

        protected override string NewEditorTitle => PasswordResetListViewResource.New;

        protected override PsrViewModelBase CreateNewEditor() => new PasswordResetEditViewModel(DocumentOperations);

        protected override void DeleteData(JalrotorData data) => Model.DeletePasswordReset(data.Id);

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => PasswordResetListViewResource.PasswordReset;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedPasswordResets.Cast<JalrotorData>().ToList();
    }
}
