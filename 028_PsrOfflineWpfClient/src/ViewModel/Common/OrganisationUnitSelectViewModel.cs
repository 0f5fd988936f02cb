using DevExpress.Mvvm;
using TelneNia.BindingObjects;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using AlleLio.Language;
using System;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// The view model for selecting an organisation unit.
    /// </summary>
    public class OrganisationUnitSelectViewModel : PsrViewModelBase
    {
        private readonly Action<OmOrganisationUnit> _ouChangeCompleted;

        private OrganisationUnitNode _selectedOrganisationUnitNode;

        private DelegateCommand _verifyOrganisationUnitSelectionCommand;
        private DelegateCommand _closeCommand;

        /// <summary>
        /// Default constructor of class
        /// <see cref="OrganisationUnitSelectViewModel"/>.
        /// </summary>
        /// <param name="ouChangeCompleted">Callback that receives the selected organisation unit, or null when closed.</param>
        public OrganisationUnitSelectViewModel(Action<OmOrganisationUnit> ouChangeCompleted)
        {
            // The callback is invoked without a null check in both commands, so it must not be
            // null.
            _ouChangeCompleted = ouChangeCompleted;
        }

        private void VerifyOrganisationUnitSelected()
        {
            // Execute can still be called directly while CanExecute is false, so an empty
            // selection is ignored rather than passed on.
            if (SelectedOrganisationUnitNode == null)
            {
                return;
            }

            _ouChangeCompleted.Invoke(SelectedOrganisationUnitNode.OrganisationUnit);
        }

        private void Close()
        {
            // Null tells the caller that the selection was closed without a choice.
            _ouChangeCompleted.Invoke(null);
        }

        #region Help

        public static string GetHeaderByName()
        {
            return OrganisationUnitSelectViewModelResource.HeaderTextPassword;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the currently selected organisation unit
        /// in hierarchy.
        /// </summary>
        public OrganisationUnitNode SelectedOrganisationUnitNode
        {
            get => _selectedOrganisationUnitNode;
            set
            {
                _selectedOrganisationUnitNode = value;
                RaisePropertyChanged(() => SelectedOrganisationUnitNode);
                // The command is created without CommandManager requery, so its enabled state
                // refreshes only through this explicit call.
                VerifyOrganisationUnitSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Command that is executed once organisation unit gets selected.
        /// </summary>
        public DelegateCommand VerifyOrganisationUnitSelectionCommand
        {
            get
            {
                // The command is created once on first access, so the RaiseCanExecuteChanged call
                // in the setter always targets the instance the view is bound to.
                return _verifyOrganisationUnitSelectionCommand
                   ?? (_verifyOrganisationUnitSelectionCommand =
                       new DelegateCommand(VerifyOrganisationUnitSelected, () =>
                       {
                           return SelectedOrganisationUnitNode != null;
                       }, false));
            }
        }

        /// <summary>
        /// Command that closes the selection without choosing an organisation unit.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new DelegateCommand(Close));
            }
        }

        #endregion

        #region IDispose

        /// <inheritdoc />    
        public override void Dispose()
        { }

        #endregion
    }
}
