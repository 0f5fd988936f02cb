/*
 * View model for the summary page of an Active Directory import wizard. UpdateSummary resets the
 * counts and asks the model to compute a summary. The model is handed a callback, which runs
 * UpdateSummaryDetails on the UI dispatcher. That method loads the computed items, fills in
 * missing parent names, counts groups, users and roles, and publishes the list. IsLoading blocks
 * overlapping runs; it is cleared in UpdateSummary's catch or in UpdateSummaryDetails' finally.
 * The wizard is told the page is finished, through FinishedAction, only while the summary list
 * holds items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.Wizard.ActiveDirectoryWizard
{
    public class ActiveDirectoryWizardSummaryViewModel : ViewModelBase, IBaseWizardPage, IDisposable
    {
        /// <summary>
        /// Invoked on every PageEnter; a null value is allowed and simply skipped.
        /// </summary>
        private readonly Action _pageEnterAction;

        private ObservableCollection<JalrotorActiveDirectoryItem> _summaryItems;

        private string _groupCountText;
        private string _userCountText;
        private string _roleCountText;

        /// <summary>
        /// Set at the start of UpdateSummary and cleared when UpdateSummaryDetails ends or the
        /// start throws; a second update is refused while it is true.
        /// </summary>
        private bool _isLoading;

        public ActiveDirectoryWizardSummaryViewModel(Action pageEnterAction)
        {
            _pageEnterAction = pageEnterAction;

            Model = new ActiveDirectorySummaryModel();
        }

        public ActiveDirectorySummaryModel Model { get; }

        public ObservableCollection<JalrotorActiveDirectoryItem> SummaryItems
        {
            get => _summaryItems;
            private set => SetProperty(ref _summaryItems, value, () => SummaryItems);
        }

        public string GroupCountText
        {
            get => _groupCountText;
            private set => SetProperty(ref _groupCountText, value, () => GroupCountText);
        }

        public string UserCountText
        {
            get => _userCountText;
            private set => SetProperty(ref _userCountText, value, () => UserCountText);
        }

        public string RoleCountText
        {
            get => _roleCountText;
            private set => SetProperty(ref _roleCountText, value, () => RoleCountText);
        }

        public bool IsLoading
        {
            get => _isLoading;
            private set => SetProperty(ref _isLoading, value, () => IsLoading);
        }

        /// <summary>
        /// Because this is async void, callers cannot observe its exceptions, so all of them are
        /// caught and shown here.
        /// </summary>
        public async void UpdateSummary(Guid profileId, List<JalrotorActiveDirectoryObject> importObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, bool withSyncInfo)
        {
            try
            {
                // A repeated call during a load only shows a warning and returns, leaving the
                // running update and its state untouched.
                if (IsLoading)
                {
                    JalrotorMessageBoxHelper.ShowDialog(ActiveDirectoryImportViewResource.UpdateSummaryAlreadyInProgressText, ActiveDirectoryImportViewResource.UpdateSummaryAlreadyInProgressTitle,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
                    return;
                }

                IsLoading = true;

                // Stale results are dropped and every count reads zero until the new summary
                // arrives.
                SummaryItems = null;

                GroupCountText = string.Format(ActiveDirectoryImportViewResource.SummaryOrganisationUnits, 0);
                RoleCountText = string.Format(ActiveDirectoryImportViewResource.SummaryRoles, 0);
                UserCountText = string.Format(ActiveDirectoryImportViewResource.SummaryUsers, 0);

                await Model.ExecuteFuncAsync(() => Model.UpdateActiveDirectorySummaryDetails(
                        profileId,
                        importObjects,
                        excludeItems,
                        parentOrganisationUnitId, 
                        () => System.Windows.Application.Current.Dispatcher.Invoke(UpdateSummaryDetails),
                        withSyncInfo),
                    null,
                    null);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
                // Reset only on failure, because on success IsLoading stays set until
                // UpdateSummaryDetails finishes.
                IsLoading = false;
            }
        }

        private async void UpdateSummaryDetails()
        {
            try
            {
                // If this yields null, the counts stay at zero and SummaryItems stays null, so the
                // page remains unfinished.
                var summaryItems = await Model.LoadAsync(Model.GetActiveDirectorySummaryDetails, null, null);

                if (summaryItems != null)
                {
                    var groupCount = 0;
                    var userCount = 0;
                    var roleCount = 0;
                    var rootNodeName = HandlerResource.RootOrganisationUnitNode;

                    foreach (var item in summaryItems)
                    {
                        // Items with a blank parent are shown under the root node name, except
                        // items being deactivated, which keep the blank parent. The items are
                        // changed in place.
                        if (string.IsNullOrWhiteSpace(item.ActiveDirectoryObject.ParentName) &&
                            item.Status != ActiveDirectoryItemStatus.Deactivate)
                            item.ActiveDirectoryObject.ParentName = rootNodeName;

                        // Both organisation unit kinds count as groups; any other object type is
                        // counted nowhere.
                        switch (item.ActiveDirectoryObject.ObjectType)
                        {
                            case JalrotorActiveDirectoryObjectType.OrganisationUnit:
                            case JalrotorActiveDirectoryObjectType.MultiTenantProtectionOrganisationUnit:
                                groupCount++;
                                break;
                            case JalrotorActiveDirectoryObjectType.User:
                                userCount++;
                                break;
                            case JalrotorActiveDirectoryObjectType.Role:
                                roleCount++;
                                break;
                        }
                    }

                    // A count of exactly one uses the singular resource; any other count,
                    // including 0, is formatted into the plural text, e.g. 3 gives the plural text
                    // with 3.
                    GroupCountText = groupCount == 1 ? ActiveDirectoryImportViewResource.SummaryOrganisationUnit : string.Format(ActiveDirectoryImportViewResource.SummaryOrganisationUnits, groupCount);
                    RoleCountText = roleCount == 1 ? ActiveDirectoryImportViewResource.SummaryRole : string.Format(ActiveDirectoryImportViewResource.SummaryRoles, roleCount);
                    UserCountText = userCount == 1 ? ActiveDirectoryImportViewResource.SummaryUser : string.Format(ActiveDirectoryImportViewResource.SummaryUsers, userCount);

                    SummaryItems = new ObservableCollection<JalrotorActiveDirectoryItem>(summaryItems);
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
            finally
            {
                // The finally block runs after errors too, so loading always ends and the wizard
                // always receives an updated finished state.
                IsLoading = false;
                CheckIfPageIsFinished();

                // Errors the model collected during the load are listed after the loading state
                // ends.
                if (Model.ErrorList.Count > 0)
                    ErrorListHelper.ShowErrorList(Model.ErrorList, ActiveDirectoryImportViewResource.SummaryErrorsTitle, true);
            }
        }

        #region IBaseWizardPage

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        public void PageEnter(bool fromPreviousPage)
        {
            _pageEnterAction?.Invoke();
        }

        public void PageLeave(bool goToPreviousPage)
        {
            // Clearing the list makes the following check report the page as unfinished, so a
            // fresh summary is needed after returning.
            SummaryItems = null;
            CheckIfPageIsFinished();
        }

        public void CheckIfPageIsFinished()
        {
            // Finished means the list is non-null and holds at least one item.
            FinishedAction?.Invoke(this, SummaryItems != null && SummaryItems.Count > 0);
        }

        #endregion IBaseWizardPage

        public void Dispose()
        {
            // The list is cleared and the model disposed, but FinishedAction is not invoked here.
            SummaryItems = null;

            Model.Dispose();
        }
    }
}
