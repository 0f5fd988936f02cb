using System;
using System.Collections.Generic;
using System.Windows;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using BridaTix.Interfaces;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Sets up the options for creating an organisation unit
    /// </summary>
    public class OrganisationUnitOptionsWizardPage : ViewModelBase, IBaseWizardPage, IDisposable
    {
        /// <summary>
        /// Parent id, that's options where loaded
        /// </summary>
        private Guid? _initializedGuid;

        #region Commands

        /// <summary>
        /// Command editing the selected option
        /// </summary>
        private PsrDelegateCommand _editOptionCommand;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Organisation unit wizard model</param>
        public OrganisationUnitOptionsWizardPage(OrganisationUnitWizardModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Edits the selected option
        /// </summary>
        private void EditOption()
        {
            if (Model.OptionsListsModel.SelectedOption == null)
            {
                return;
            }

            var viewModel = new OptionEditViewModel(Model.OptionsListsModel.Data, Model.OptionsListsModel.SelectedOption, Model.OptionsListsModel.OptionGroups, true);
            var dialog = new WinUIDialogWindow(string.Empty) { Content = viewModel };



            viewModel.ConfirmAction = () =>
            {
                // InheritedFrom is cleared only when there is a parent, so an edited option no
                // longer counts as inherited from it.
                if (Model.OptionsListsModel.Data != null)
                {
                    // no need to overwrite something, which overwrites our data
                    Model.OptionsListsModel.SelectedOption.InheritedFrom = string.Empty;
                }

                // now set the changed option
                Model.OptionsChanged = true;
                dialog.Close();
            };

            // Cancel only closes the dialog and leaves OptionsChanged as it was.
            viewModel.CancelAction = dialog.Close;
            viewModel.SetButtons(MessageBoxButton.OKCancel);
            
            dialog.ShowDialogWindow();
        }

        #region Properties

        /// <summary>
        /// Organisation unit wizard model
        /// </summary>
        public OrganisationUnitWizardModel Model { get; set; }

        /// <summary>
        /// Called from button finish
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        #endregion

        /// <summary>
        /// Called when the entering the page
        /// </summary>
        /// <param name="fromPreviousPage"></param>
        public async void PageEnter(bool fromPreviousPage)
        {
            // Options are reloaded only when the parent changed since the last load, so going back
            // and forth keeps edits made for the same parent.
            if (_initializedGuid == Model.ParentId)
            {
                return;
            }

            try
            {
                // Guid.Empty stands for no parent, and the options model then gets null as its
                // data.
                var parent = Model.ParentId == Guid.Empty ? null : OrganisationUnitHelper.GetCachedOrganisationUnit(App.Client.SessionId, Model.ParentId);

                Model.OptionsListsModel = new OptionsListModel(parent, new List<JalrotorOptionGroup> { JalrotorOptionGroup.OptionGroupSystem }, false, true);
                // Initialize must finish before LoadOptions, which reads what it prepares.
                await Model.OptionsListsModel.Initialize();
                Model.OptionsListsModel.LoadOptions(null);
            }
            catch (Exception ex)
            {
                // The error is shown, but the parent id is still stored below, so reentering with
                // the same parent will not retry the load.
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }

            _initializedGuid = Model.ParentId;
        }

        /// <summary>
        /// Called when the user leaves or dismisses the wizard page
        /// </summary>
        /// <param name="goToPreviousPage">Specifies whether to go back or forth</param>
        public void PageLeave(bool goToPreviousPage)
        {
        }

        /// <summary>
        /// Nothing specific to check on this page
        /// </summary>
        public void CheckIfPageIsFinished()
        {
        }

        /// <summary>
        /// Command editing the selected option
        /// </summary>
        public PsrDelegateCommand EditOptionCommand => _editOptionCommand ?? (_editOptionCommand = new PsrDelegateCommand(EditOption));

        /// <summary>
        /// Nothing to dispose on this page
        /// </summary>
        public void Dispose()
        {
        }
    }
}
