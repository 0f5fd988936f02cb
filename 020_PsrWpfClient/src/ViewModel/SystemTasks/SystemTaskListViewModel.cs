using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using AlleLio.Language;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ExceptionHandling;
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
            NewSystemTaskCommand = new DelegateCommand<JalrotorSystemTaskType>(NewSystemTask);
        }

        /// <summary>
        /// Opens the editor on the new task of the type that the server gives.
        /// </summary>
        public DelegateCommand<JalrotorSystemTaskType> NewSystemTaskCommand { get; }

        private void NewSystemTask(JalrotorSystemTaskType taskType)
        {
            try
            {
                DocumentOperations.AddDocument(NewEditorTitle, new SystemTaskEditViewModel(DocumentOperations, Model.GetNewSystemTask(taskType)));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        protected override bool CanDelete => true;

        protected override void DeleteData(JalrotorData data) => Model.DeleteSystemTask(data.Id);

        protected override async Task LoadModel() => Model.LoadSystemTasksFinished((await Model.LoadAsync(Model.GetSystemTasks)).ToList());

        public override string GetDefaultTabTitle() => SystemTaskEditViewResource.WindowTitle;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedSystemTasks.Select(t => (JalrotorData)t.SystemTask).ToList();
    }
}
