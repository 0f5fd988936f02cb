using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Passwords
{
    /// <summary>
    /// Tab listing the passwords of a filter, with its reading area.
    /// </summary>
    public class PasswordListViewModel : PsrDataListViewModelBase<PasswordListModel>
    {
        public PasswordListViewModel(ContainerListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions, PasswordsModuleViewModel passwordsModule)
            : base(new PasswordListModel(filter), OptionDefaults.PasswordUiOrientation, "PasswordUiGridWidth")
        {
        }

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => PasswordListModel.GetDisplayName();

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedPasswords.Select(p => (JalrotorData)p.Password).ToList();
    }
}
