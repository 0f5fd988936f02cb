using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using AlleRo;
using BridaTix.Dialogs;
using DevExpress.Mvvm;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.Utils;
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
            : base(new PasswordListModel(filter), OptionDefaults.PasswordUiOrientation, "PasswordUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypePassword, m => m.SelectedPasswords)
        {
            SetPreview(quickView => new PasswordPreviewViewModel(documentOperations, quickView));
            PrintCommand = new DelegateCommand(Print, () => Model.PasswordsSelected());
            QuickAddCommand = new DelegateCommand(QuickAdd, () => Model.CanAddPasswords);
        }

        public DelegateCommand PrintCommand { get; }

        public DelegateCommand QuickAddCommand { get; }

        protected override bool CanCreateNew => Model.CanAddPasswords;

        protected override bool CanDelete => true;

        protected override void DeleteData(JalrotorData data) => Model.DeletePassword(data.Id);

        protected override PsrViewModelBase CreateNewEditor() => new PasswordEditViewModel(Guid.Empty, DocumentOperations);

        /// <summary>
        /// The application helper builds its application menus for the selected password.
        /// </summary>
        protected override void OnSelectionChanged()
        {
            PrintCommand.RaiseCanExecuteChanged();
            DocumentOperations.ApplicationHelper?.UpdatePasswordFromActiveViewModelAsync(300);
        }

        /// <summary>
        /// Prints the selected passwords as a table in a print tab.
        /// </summary>
        private async void Print()
        {
            var printViewModel = new PasswordPrintViewModel(new PasswordPrintModel());
            var passwords = Model.SelectedPasswords.Select(p => p.Password).ToList();
            var created = false;
            await RunProgressTask(GetDefaultTabTitle(), PsrAction.Print, PsrActionType.Password,
                task => created = printViewModel.InitializeAndCreateByItems(passwords, true, task));
            if (created)
                DocumentOperations.AddDocument(GetDefaultTabTitle(), printViewModel);
            else
                printViewModel.Dispose();
        }

        /// <summary>
        /// Picks an existing password in a dialog and opens it for editing.
        /// </summary>
        private void QuickAdd()
        {
            using (var dialog = new WpfUiWindowDialogService())
            using (var quickEditViewModel = new PasswordQuickEditViewModel(container =>
            {
                dialog.Close();
                DocumentOperations.AddDocument(container.DataName(), new PasswordEditViewModel(container.Id, DocumentOperations));
            }))
            {
                dialog.ShowDialog(GetDefaultTabTitle(), quickEditViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600) { AllowResize = true });
            }
        }

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => PasswordListModel.GetDisplayName();

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedPasswords.Select(p => (JalrotorData)p.Password).ToList();
    }
}
