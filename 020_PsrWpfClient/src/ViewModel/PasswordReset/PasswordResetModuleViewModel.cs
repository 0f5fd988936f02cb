/*
 * Drives the password reset module: on first load it builds a list filter and its filter
 * management, and the filter calls FilterChanged with the chosen filter and
 * ListFilterLoadedFinished once it has loaded. FilterChanged either opens a new
 * PasswordResetListViewModel document or reloads the existing one with the new filter.
 * GetPasswordResetList is the shared lookup that decides which list document counts as the
 * existing one. IsAutoApplyFilter is set only while the last filter is applied automatically, and
 * it decides together with ForceDashboardDisplay whether the list tab is brought forward or the
 * dashboard stays in front.
 */
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrWpfClient.ViewModel.PasswordReset;

public class PasswordResetModuleViewModel : BaseModuleViewModel
{
    public PasswordResetModuleViewModel(IMainWindowActions mainWindowActions)
        : base(mainWindowActions)
    {
    }

    public override ModuleType ModuleName => ModuleType.PasswordReset;

    public override PsrListViewModelBase GetListViewBaseModel()
    {
        return GetPasswordResetList();
    }

    protected override void ModuleLoaded()
    {
        // Repeated load events return here, so the filter and filter management are built only
        // once; IsLoaded is set only after every setup step has run.
        if (IsLoaded)
        {
            return;
        }

        // create filter
        ListFilterViewModel = new ListFilterViewModel(this, PasswordResetModuleResource.PasswordResetFilter, FilterChanged, true, ModuleType.PasswordReset);
        ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypePasswordReset;
        // ListFilterLoadedFinished is handed over as the callback for when the filter has finished
        // loading.
        ListFilterViewModel.Initialize(ListFilterLoadedFinished, false, true);

        // create filter management
        ListFilterManagementViewModel = new ListFilterManagementViewModel(ListFilterViewModel, ModuleType.PasswordReset);
        ListFilterManagementViewModel.Initialize();

        base.ModuleLoaded();
        IsLoaded = true;
    }

    protected override void ShowDashboard()
    {
        DashboardViewModel dashboardViewModel = new DashboardViewModel(this, new JalrotorEntityObjectType[] { JalrotorEntityObjectType.EntityObjectTypePassword });
        AddDocument(
            PasswordDashboardModel.GetDisplayName(App.Client.SessionId),
            dashboardViewModel,
            false,
            false,
            true);
    }

    private void ListFilterLoadedFinished()
    {
        // The callback can run with no filter assigned; nothing is done then.
        if (ListFilterViewModel == null)
        {
            return;
        }

        // execute the last filter when the filter is loaded, if it should be applied automatically
        if (OptionWpfHelper.ApplyLastFilterAutomatically)
        {
            // The flag is raised only for the duration of the apply command, so code running
            // inside it can tell an automatic apply from one the user started.
            IsAutoApplyFilter = true;
            ListFilterViewModel.ApplyFilterCommand.Execute(null);
            IsAutoApplyFilter = false;
        }
        else if (GetPasswordResetList() == null)
        {
            // With no automatic apply and no list open yet, a list document is still added, using
            // the filter's current model filter and with IgnoreLoad set.
            PasswordResetListViewModel passwordResetListViewModel = new PasswordResetListViewModel(ListFilterViewModel.Model.Filter, this, this, MainWindowActions)
            {
                IgnoreLoad = true
            };
            AddDocument(
                PasswordResetListViewResource.PasswordReset,
                passwordResetListViewModel,
                false,
                false,
                !ForceDashboardDisplay);
        }
    }

    protected override void ShowList()
    {
        try
        {
            // An existing list is reused as it is, so ShowList adds a document only when none is
            // found.
            PasswordResetListViewModel passwordResetListViewModel = GetPasswordResetList();
            if (passwordResetListViewModel != null)
            {
                return;
            }

            // if no list exists, create a new one
            passwordResetListViewModel = new PasswordResetListViewModel(ListFilterViewModel.Model.GetFilterByType(false), this, this, MainWindowActions);
            AddDocument(PasswordResetListViewResource.PasswordReset, passwordResetListViewModel, false, false, true);
        }
        catch (Exception ex)
        {
            // Errors are shown to the user and not rethrown.
            ExceptionNotificationHelper.ShowMessage(ex, true);
        }
    }

    private void FilterChanged(ListFilter listFilter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
    {
        // get the existing password reset list, if there is one
        PasswordResetListViewModel passwordResetListViewModel = GetPasswordResetList();
        // A new document is made when the caller asks for a tab or when no list exists; otherwise
        // the found list is updated in place.
        if (openInTab || passwordResetListViewModel == null)
        {
            // no list to update exists or a new tab should be opened
            passwordResetListViewModel = new PasswordResetListViewModel(listFilter, this, this, MainWindowActions);
            AddDocument(
                PasswordResetListViewResource.PasswordReset,
                passwordResetListViewModel,
                false,
                false,
                !IsAutoApplyFilter || !ForceDashboardDisplay);
        }
        else
        {
            // The tab title and image are reset before the filter is swapped and the list is
            // re-initialized, so it reloads with the new filter.
            RenameDocument(passwordResetListViewModel, PasswordResetListViewResource.PasswordReset);
            ChangeTabImage(passwordResetListViewModel, null);
            passwordResetListViewModel.Model.ChangeFilter(listFilter);
            passwordResetListViewModel.Initialize();

            if (!IsAutoApplyFilter || !ForceDashboardDisplay)
            {
                SelectTab(passwordResetListViewModel);
            }
        }
    }

    public PasswordResetListViewModel GetPasswordResetList()
    {
        if (Documents == null || Documents.Count == 0)
        {
            return null;
        }

        // search for the active document first, if it is not the password reset list retrieve it from all documents
        return ActiveDocument?.Content as PasswordResetListViewModel ?? Documents.Select(d => d.Content).OfType<PasswordResetListViewModel>().FirstOrDefault();
    }
}
