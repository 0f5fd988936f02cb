using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Interfaces;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Wizard page for editing a new organisation unit's rights
    /// </summary>
    public class OrganisationUnitRightsWizardPage : ViewModelBase, IBaseWizardPage, IDisposable
    {
        /// <summary>
        /// Search wizard window as field, because we need to dispose it on closing
        /// </summary>
        private readonly WpfUiWindowDialogService _searchWindow = new WpfUiWindowDialogService("_searchWindow");

        /// <summary>
        /// Document operations used in opening preview dialogs
        /// </summary>
        private readonly IDocumentOperations _documentOperations;

        /// <summary>
        /// Search view model for role search
        /// </summary>
        private readonly DataSearchViewModel _searchViewModel;

        #region Commands

        /// <summary>
        /// Command for showing the role search dialog
        /// </summary>
        PsrDelegateCommand _addLegitimateCommand;

        /// <summary>
        /// Command for removing the selected role
        /// </summary>
        private PsrDelegateCommand _removeLegitimateCommand;

        /// <summary>
        /// Command for selection changed
        /// </summary>
        private PsrDelegateCommand _selectedChangedCommand;

        /// <summary>
        /// Command for preview key down event
        /// </summary>
        private PsrDelegateCommand<KeyEventArgs> _previewKeyDownCommand;

        /// <summary>
        /// Copy selected rights command
        /// </summary>
        private PsrDelegateCommand _copyRightsCommand;

        /// <summary>
        /// Paste rights command
        /// </summary>
        private PsrDelegateCommand _pasteRightsCommand;

        /// <summary>
        /// Open rights quick display command
        /// </summary>
        private PsrDelegateCommand _openQuickDisplayCommand;

        /// <summary>
        /// Set all selected rights to visible for user roles command
        /// </summary>
        private PsrDelegateCommand _setAllUserVisibilityCommand;

        #endregion

        /// <summary>
        /// Constructor: Sets up the data rights
        /// </summary>
        /// <param name="model">Organisation unit wizard model</param>
        /// <param name="documentOperations">Document operations</param>
        public OrganisationUnitRightsWizardPage(OrganisationUnitWizardModel model, IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            
            Model = model;

            // The option defaults to false, so without it a chosen template group makes the rights
            // list read-only (see CanChangeRights).
            Model.CanChangePresetUserRight = OptionWpfHelper.GetBoolOption(
                                            "AllowRemoveDataRightTemplateGroupMembers",
                                            false);

            #region setup data rights

            // The rights model is rebuilt on every construction, so rights added before a new page
            // instance is created are not carried over.
            Model.RightsModel = new DataRightModel(Model.OrganisationUnit, null)
            {
                OrganisationUnitWizardMode = true
            };
            
            var legitimateTypes = new List<JalrotorEntityObjectType>
            {
                JalrotorEntityObjectType.EntityObjectTypeRole
            };

            // User groups are offered as legitimates only when the data itself is not a user
            // group, so a user group is never given rights on another user group through this
            // search.
            if (Model.RightsModel.Data.DataType() != JalrotorEntityObjectType.EntityObjectTypeGroup)
            {
                legitimateTypes.Add(JalrotorEntityObjectType.EntityObjectTypeGroup);
            }

            // ApplySearchResult is passed as the callback, so the search dialog delivers its
            // selection straight into the rights model.
            _searchViewModel = new DataSearchViewModel(
                        legitimateTypes,
                        ApplySearchResult,
                        ListFilterType.ListFilterTypeDataRights,
                        true,
                        true,
                        false,
                        true);

            // Initialized once here, while AddLegitimate resets the search with an empty term each
            // time the dialog opens.
            _searchViewModel.Initialize(false, false);

            #endregion
        }        

        /// <summary>
        /// Evaluates the search results
        /// </summary>
        /// <param name="searchResult">Collection of search results</param>
        private void ApplySearchResult(IEnumerable<JalrotorData> searchResult)
        {
            // A null result still closes and disposes the window below, so cancelling the search
            // does not leave the dialog open.
            if (searchResult != null)
            {
                var resultList = searchResult.ToList();

                // current user is not permitted to insert it's own data rights, so we need to remove it before inserting
                if (resultList.Any(res => res.Id == CurrentSession.User.Id))
                {
                    // Only the first match is removed; if the same user id appears twice in the
                    // result, the second entry is still added.
                    resultList.Remove(
                        resultList.FirstOrDefault(r => r.Id == CurrentSession.User.Id));
                }

                Model.RightsModel.AddDataRights(resultList);
            }
            
            // Close comes before Dispose so the dialog is taken down while its service is still
            // usable.
            _searchWindow.Close();
            _searchWindow.Dispose();
        }

        /// <summary>
        /// Command for showing the role search dialog
        /// </summary>
        private void AddLegitimate()
        {
            // The search view model is created in the constructor, so this only guards against a
            // failed construction.
            if (_searchViewModel == null)
            {
                return;
            }

            // Set before the dialog opens, so the rights count as changed even if the search is
            // cancelled without a result.
            Model.RightsChanged = true;
            _searchViewModel.Search("");

            _searchWindow.ShowDialog(
                DataRightViewResource.Search,
                _searchViewModel,
                OptionWpfHelper.ApplicationUiScale,
                DataSearchViewModel.GetSearchDialogOptions());
        }

        /// <summary>
        /// Remove the selected role(s) from the rights list
        /// </summary>
        private void RemoveLegitimate()
        {
            // Removal is all-or-nothing: one locked right in the selection blocks removing every
            // selected right.
            if (Model.RightsModel.SelectedDataRights.Count <= 0
                || !Model.RightsModel.SelectedDataRights.All(r => r.AllowUserManipulation))
            {
                return;
            }

            // Sticky flag: once the temporary role's right has been removed it stays true, even if
            // that right is added again later.
            Model.RoleRemoved =
                Model.RoleRemoved
                || Model.RightsModel.SelectedDataRights.FirstOrDefault(r => Equals(r.DataRight.LegitimateId, OrganisationUnitWizardModel.TempRoleId)) != null;
            
            // RoleRemoved is evaluated before removal because the selection is gone afterwards.
            Model.RightsModel.RemoveSelectedDataRights();
            Model.RightsChanged = true;            
        }

        /// <summary>
        /// Called on preview key down (check crt+v and crt+c)
        /// </summary>
        /// <param name="e"></param>
        private void PreviewKeyDownExecute(KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Exact comparison means Ctrl+Shift+V or Ctrl+Alt+C are not treated as paste or copy.
            if (Keyboard.Modifiers == ModifierKeys.Control
                && e.Key == Key.V)
            {
                // The keyboard path does not check CanChangeRights or AllowUserManipulation,
                // unlike PasteRightsCommand.
                Model.RightsModel.PasteRightsFromClipboard();
                // Marked handled so the grid does not run its own clipboard handling as well.
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control
                     && e.Key == Key.C)
            {
                Model.RightsModel.CopySelectedRightsToClipboard();
                e.Handled = true;


            }
        }

        /// <summary>
        ///  Open quick display of single selected rights
        /// </summary>
        private void OpenQuickDisplay()
        {
            // The preview shows one legitimate only, so an empty or multiple selection does
            // nothing.
            if (Model.RightsModel.SelectedDataRights == null || Model.RightsModel.SelectedDataRights.Count != 1)
            {
                return;
            }

            var bindingObject = Model.RightsModel.SelectedDataRights.FirstOrDefault();
            // An empty LegitimateId is rejected because there is nothing to load for the preview.
            if (bindingObject?.Legitimate == null || bindingObject.DataRight.LegitimateId == Guid.Empty)
            {
                return;
            }

            if (bindingObject.Legitimate is JalrotorRole role)
            {
                var quickView = new RolePreviewViewModel(_documentOperations, true);
                quickView.ChangeData(role);

                ShowQuickDisplayDialog(quickView);
            }
            else if (bindingObject.Legitimate is JalrotorOrganisationUnitUser ouUser)
            {
                // The parent unit is loaded so the preview of an organisation unit user can show
                // where the user belongs.
                var quickView = new OrganisationUnitPreviewViewModel(_documentOperations, true)
                {
                    DataHeaderViewModel =
                    {
                        LoadParentOrganisationUnit = true
                    }
                };
                quickView.ChangeData(ouUser);

                ShowQuickDisplayDialog(quickView);
            }
        }

        /// <summary>
        /// Shows the quick display dialog of the specified quick view model
        /// </summary>
        /// <param name="quickViewModel">Quick view model</param>
        private static void ShowQuickDisplayDialog(PsrViewModelBase quickViewModel)
        {
            QuickViewHelper.ShowQuickViewDialog(quickViewModel, DataRightViewResource.OpenQuickDisplay);
        }

        /// <summary>
        /// Set all selected to be visible for user roles
        /// </summary>
        private void SetAllUserVisibility()
        {
            Model.RightsModel.SetAllUserVisibility();
            Model.RightsChanged = true; 
        }

        #region Command CanExecute

        /// <summary>
        /// Whether the rights change commands are enabled
        /// </summary>
        private bool CanChangeRights()
        {
            // Rights stay editable without a template group, or when the option allows changing
            // preset template-group rights.
            return Model.CanChangePresetUserRight || Model.SelectedTemplateGroup == null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Organisation unit wizard model
        /// </summary>
        public OrganisationUnitWizardModel Model { get; }

        /// <summary>
        ///  Called from button finish
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when the entering the page
        /// </summary>
        /// <param name="fromPreviousPage"></param>
        public void PageEnter(bool fromPreviousPage)
        {
            // restore from back step
            Model.RightsModel.IsReadonly = !CanChangeRights();

            // remember temp role if created in the previous page
            if (Model.Role != null)
            {
                // The first callback adds the role created on the previous page to the search as
                // temporary data, the second removes it; which one runs is decided by the wizard
                // model.
                Model.HandleRoleRight(
                    () => _searchViewModel?.AddTemporaryData(Model.Role),
                    () => _searchViewModel?.RemoveTemporaryData(Model.Role));
            }

            // enable finish button, because there is no requirement to edit data rights
            FinishedAction.Invoke(this, true);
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
        /// Command for showing the role search dialog
        /// </summary>
        public PsrDelegateCommand AddLegitimateCommand => _addLegitimateCommand ?? (_addLegitimateCommand = new PsrDelegateCommand(AddLegitimate, CanChangeRights));

        /// <summary>
        /// Command for removing the selected role
        /// </summary>
        public PsrDelegateCommand RemoveLegitimateCommand => _removeLegitimateCommand 
                                                             ?? (_removeLegitimateCommand = new PsrDelegateCommand(
                                                                 RemoveLegitimate, 
                                                                 () => CanChangeRights()
                                                                       && Model.RightsModel.SelectedDataRights.All(r => r.AllowUserManipulation)));

        /// <summary>
        /// Command for selection changed
        /// </summary>
        public PsrDelegateCommand SelectionChangedCommand => _selectedChangedCommand 
                                                             ?? (_selectedChangedCommand = new PsrDelegateCommand(() => Model.RightsModel.SelectionChanged()));

        /// <summary>
        /// Command for preview key down event
        /// </summary>
        public PsrDelegateCommand<KeyEventArgs> PreviewKeyDownCommand => _previewKeyDownCommand 
                                                                         ?? (_previewKeyDownCommand = new PsrDelegateCommand<KeyEventArgs>(PreviewKeyDownExecute));

        /// <summary>
        /// Copy selected rights command
        /// </summary>
        public PsrDelegateCommand CopyRightsCommand => _copyRightsCommand
                                                       ?? (_copyRightsCommand = new PsrDelegateCommand(Model.RightsModel.CopySelectedRightsToClipboard));

        /// <summary>
        ///  Paste rights command
        /// </summary>
        public PsrDelegateCommand PasteRightsCommand => _pasteRightsCommand
                                                        ?? (_pasteRightsCommand = new PsrDelegateCommand(
                                                            Model.RightsModel.PasteRightsFromClipboard, 
                                                            () => CanChangeRights()
                                                                  && Model.RightsModel.SelectedDataRights.All(r => r.AllowUserManipulation)));

        /// <summary>
        /// Open rights quick display command
        /// </summary>
        public PsrDelegateCommand OpenQuickDisplayCommand => _openQuickDisplayCommand 
                                                             ?? (_openQuickDisplayCommand = new PsrDelegateCommand(OpenQuickDisplay, () => Model.RightsModel.SelectedDataRights != null));

        /// <summary>
        /// Set all selected rights to visible for user roles command
        /// </summary>
        public PsrDelegateCommand SetAllUserVisibilityCommand => _setAllUserVisibilityCommand
                                                                 ?? (_setAllUserVisibilityCommand =
                                                                     new PsrDelegateCommand(SetAllUserVisibility,
                                                                         () => Model.RightsModel.IsAllUserVisibilityAllowed() && CanChangeRights()));

        /// <summary>
        /// Dispose the search window
        /// </summary>
        public void Dispose()
        {
            // Also covers the case where the search dialog was opened and left without a result.
            _searchWindow?.Dispose();
        }

        #endregion
    }
}
