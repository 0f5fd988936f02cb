/*
 * Builds a three-page Active Directory import wizard: pick a target organisation unit, pick
 * directory objects, then review a summary. The constructor preselects a target unit, then
 * registers the pages with their dependencies and passes WizardFinished to the base Initialize.
 * The preselected unit is the passed node when it holds a JalrotorOrganisationUnitGroup, otherwise
 * the parent of the current user's node. The summary page calls back into UpdateSummaryPage, which
 * collects the import objects, exclusions, profile, target unit id and sync flag and pushes them
 * into the summary. On finish or cancel, the caller's callback runs at most once, guarded by
 * _finishExecuting. The public Initialize() is separate from the constructor and loads the objects
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using BridaTix.ViewModel;

namespace PsrWpfClient.ViewModel.Wizard.ActiveDirectoryWizard
{
    public class ActiveDirectoryWizardViewModel : WizardViewModel
    {
        public const int WizardHeight = 800;

        public const int WizardWidth = 800;

        /// <summary>
        /// Receives the selection model and target group on finish, or two nulls on cancel.
        /// </summary>
        private readonly Action<ActiveDirectorySelectionModel, JalrotorOrganisationUnitGroup> _finishedAction;

        private readonly ActiveDirectoryWizardOrganisationUnitViewModel _organisationUnitPageViewModel;

        private readonly ActiveDirectoryWizardObjectsViewModel _adObjectsSelectionPageViewModel;
        private readonly ActiveDirectoryWizardSummaryViewModel _summaryPageViewModel;

        /// <summary>
        /// Set just before the callback runs, so any later finish or cancel returns at once.
        /// </summary>
        private bool _finishExecuting;

        public ActiveDirectoryWizardViewModel(ActiveDirectoryImportModule activeDirectoryImportModule,
            Action<ActiveDirectorySelectionModel, JalrotorOrganisationUnitGroup> finishedAction, OrganisationUnitNode selectedOrganisationUnitNode = null)
        {
            _finishedAction = finishedAction;
            _organisationUnitPageViewModel = new ActiveDirectoryWizardOrganisationUnitViewModel();

            // Only a node whose unit is a group is taken as-is; a null node or a non-group unit
            // falls through to the current user's parent unit.
            if (selectedOrganisationUnitNode?.OrganisationUnit is JalrotorOrganisationUnitGroup)
            {
                _organisationUnitPageViewModel.SelectedOrganisationUnitNode = selectedOrganisationUnitNode;
            }
            else
            {
                SingletonOrganisationUnitNodesList unitNodesList =
                    SingletonOrganisationUnitNodesList.GetInstance(App.Client.SessionId);

                // With no logged-in user the lookup uses Guid.Empty; a null result leaves the page
                // with no preselected unit.
                OrganisationUnitNode currentUser = unitNodesList.GetNodeById(CurrentSession.User?.Id ?? Guid.Empty);

                if (currentUser != null)
                {
                    // If the parent is not found, the page also starts without a selection.
                    OrganisationUnitNode parentUnit = unitNodesList.GetNodeById(currentUser.ParentOrganisationUnitId);

                    if (parentUnit != null)
                    {
                        _organisationUnitPageViewModel.SelectedOrganisationUnitNode = parentUnit;
                    }
                }
            }

            _adObjectsSelectionPageViewModel = new ActiveDirectoryWizardObjectsViewModel(activeDirectoryImportModule);
            // The summary page gets UpdateSummaryPage so it can ask for a fresh summary itself.
            _summaryPageViewModel = new ActiveDirectoryWizardSummaryViewModel(UpdateSummaryPage);


            // Pages are indexed 0, 1 and 2 in the order added, and RequiredPages(n) refers to
            // those indexes. So the objects page needs page 0, and the summary needs pages 0 and
            // 1. Reordering this list changes which pages the dependencies point to.
            AllPagesList.AddRange(new List<WizardPageHelper>
            {
                new WizardPageHelper
                {
                    Title = ActiveDirectoryImportViewResource.OuSelectionPageTitle,
                    Desc = ActiveDirectoryImportViewResource.OuSelectionPageDescription,
                    Content = _organisationUnitPageViewModel,
                    RequiredToFinish = true
                },
                new WizardPageHelper
                {
                    Title = ActiveDirectoryImportViewResource.AdObjectsSelectionPageTitle,
                    Desc = ActiveDirectoryImportViewResource.AdObjectsSelectionPageDescription,
                    Content = _adObjectsSelectionPageViewModel,
                    RequiredToFinish = true,
                    RequiredPagesOk = new[]
                    {
                        new RequiredPages(0)
                    }
                },
                new WizardPageHelper
                {
                    Title = ActiveDirectoryImportViewResource.SummaryPageTitle,
                    Desc = ActiveDirectoryImportViewResource.SummaryPageDescription,
                    Content = _summaryPageViewModel,
                    RequiredToFinish = true,
                    RequiredPagesOk = new[]
                    {
                        new RequiredPages(0),
                        new RequiredPages(1)
                    }
                }
            });

            Initialize(WizardFinished, false);
        }

        /// <summary>
        /// Must be called by the owner after construction, because the constructor does not
        /// initialize the objects page.
        /// </summary>
        public void Initialize()
        {
            _adObjectsSelectionPageViewModel.Initialize();
        }

        /// <summary>
        /// Being async void, an exception here cannot reach the summary page, so every failure is
        /// caught and shown to the user.
        /// </summary>
        private async void UpdateSummaryPage()
        {
            try
            {
                List<JalrotorActiveDirectoryObject> selectedObjects = await AsyncHelper.LoadFuncAsync(() =>
                {
                    return _adObjectsSelectionPageViewModel.Model.GetImportObjects();
                });

                var excludedObjects = _adObjectsSelectionPageViewModel.Model.ExcludeActiveDirectoryObjects.ToList();

                JalrotorActiveDirectoryProfile currentProfile = _adObjectsSelectionPageViewModel.Model.SelectedActiveDirectoryProfile;

                // Without a selected profile, the summary is left as it was, even though the
                // objects were already loaded.
                if (currentProfile == null) return;

                // A missing target unit is sent as Guid.Empty.
                _summaryPageViewModel.UpdateSummary(currentProfile.Id, selectedObjects, excludedObjects,
                    _organisationUnitPageViewModel?.SelectedOrganisationUnitNode?.OrganisationUnit?.Id ?? Guid.Empty,
                    _adObjectsSelectionPageViewModel.Model.ActiveDirectorySyncAfterImport);
            }
            catch (Exception ex)
            {
                ExceptionHandling.ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        private void WizardFinished(bool isCanceled)
        {
            if (_finishExecuting) return;

            if (_summaryPageViewModel.SummaryItems != null)
            {
                // The import-permission check only applies when not canceled and at least one
                // summary item is Invalid or Add. If every item has some other status, finishing
                // goes straight through.
                if (_summaryPageViewModel.SummaryItems.Any(x => x.Status == ActiveDirectoryItemStatus.Invalid || x.Status == ActiveDirectoryItemStatus.Add) && !isCanceled)
                {
                    // The check is skipped when there is no unit or its id is Guid.Empty. When
                    // CanImportInto is false, an error naming the group is shown and the method
                    // returns without setting _finishExecuting, so the user can pick another unit
                    // and finish again.
                    if (_organisationUnitPageViewModel?.SelectedOrganisationUnitNode?.OrganisationUnit != null &&
                        (_organisationUnitPageViewModel?.SelectedOrganisationUnitNode.OrganisationUnit?.Id ?? Guid.Empty) != Guid.Empty &&
                        !_organisationUnitPageViewModel.SelectedOrganisationUnitNode.CanImportInto())
                    {
                        JalrotorMessageBoxHelper.ShowDialog(
                            string.Format(
                                ActiveDirectoryImportViewResource.ImportIntoOuFailure,
                                ((JalrotorOrganisationUnitGroup)_organisationUnitPageViewModel.SelectedOrganisationUnitNode.OrganisationUnit)
                                .GroupName),
                            ActiveDirectoryImportViewResource.ImportIntoOuFailureInfo,
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Error);

                        return;
                    }
                }
            }

            _finishExecuting = true;

            if (isCanceled)
            {
                _finishedAction.Invoke(null, null);
            }
            else
            {
                // The unit is passed with "as", so a non-group unit reaches the callback as null.
                _finishedAction.Invoke(_adObjectsSelectionPageViewModel.Model,
                    _organisationUnitPageViewModel?.SelectedOrganisationUnitNode?.OrganisationUnit as JalrotorOrganisationUnitGroup);
            }
        }
    }
}
