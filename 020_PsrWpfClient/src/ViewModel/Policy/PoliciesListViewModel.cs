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

namespace PsrWpfClient.ViewModel.Policy
{
    /// <summary>
    /// Tab listing the policies, with its reading area.
    /// </summary>
    public class PoliciesListViewModel : PsrDataListViewModelBase<PoliciesListModel>
    {
        public PoliciesListViewModel(IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new PoliciesListModel(), OptionDefaults.PoliciesUiOrientation, "PoliciesUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypePolicy, m => m.SelectedPolcies)
        {
            SetPreview(quickView => new PolicyPreviewViewModel(quickView));
        }

        protected override bool CanCreateNew => true;

        protected override bool CanDelete => true;

        protected override PsrViewModelBase CreateNewEditor() => new PolicyEditViewModel(DocumentOperations);

        protected override void DeleteData(JalrotorData data) => Model.DeletePolicy(data.Id);

        protected override Task LoadModel()
        {
            var loaded = new TaskCompletionSource<bool>();
            Model.Load(() => loaded.SetResult(true));
            return loaded.Task;
        }

        public override string GetDefaultTabTitle() => PolicyViewResource.Title;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedPolcies.Cast<JalrotorData>().ToList();
    }
}
