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

namespace PsrWpfClient.ViewModel.SystemTasks
{
    /// <summary>
    /// Tab listing the system tasks of a filter, with its reading area.
    /// </summary>
    public class SystemTaskListViewModel : PsrDataListViewModelBase<SystemTaskListModel>
    {
        public SystemTaskListViewModel(ListFilter filter, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new SystemTaskListModel { Filter = filter }, OptionDefaults.SystemTaskUiOrientation, "SystemTaskUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeSystemTask, m => m.SelectedSystemTasks)
        {
        }

        protected override bool CanDelete => true;

        protected override void DeleteData(JalrotorData data) => Model.DeleteSystemTask(data.Id);

        protected override async Task LoadModel() => Model.LoadSystemTasksFinished((await Model.LoadAsync(Model.GetSystemTasks)).ToList());

        public override string GetDefaultTabTitle() => SystemTaskEditViewResource.WindowTitle;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedSystemTasks.Select(t => (JalrotorData)t.SystemTask).ToList();
    }
}
