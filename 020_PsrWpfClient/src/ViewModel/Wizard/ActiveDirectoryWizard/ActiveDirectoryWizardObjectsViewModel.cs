/*
 * Drives a wizard page where the user picks an Active Directory profile, searches the directory
 * and checks objects for import, while the real work lives in an ActiveDirectorySelectionModel
 * built in the constructor. Initialize loads the profile list and options into the model.
 * PageEnter then selects a profile, and each profile change reloads the model and reports
 * completion through FinishedAction. The model receives OnError and CheckIfPageIsFinished as
 * callbacks, so errors and completion checks can also come from its own operations. Commands are
 * created lazily, and the selection-dependent ones are re-evaluated when SelectionChangedCommand
 * fires.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using AlleLio.Language;
using QuaveVia.PsrService;
using System.Linq.Expressions;
using PrisaRio;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using BridaTix.Interfaces;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.ActiveDirectory;
using PsrWpfClient.Wpf.Commands;
using BridaTix.Dialogs;

namespace PsrWpfClient.ViewModel.Wizard.ActiveDirectoryWizard
{
  public class ActiveDirectoryWizardObjectsViewModel : ViewModelBase, IBaseWizardPage, IDisposable, IActiveDirectoryViewModelOperations
  {
    private string _searchText;
    /// <summary>
    /// Cached result of the model's license check; it stays null until LicenseAllowsLightUsers is
    /// first read.
    /// </summary>
    private bool? _licenseAllowsLightUsers;
    /// <summary>
    /// List of every JalrotorOrganisationUnitUserType value, built once on the first read of
    /// AllUserTypes.
    /// </summary>
    private List<JalrotorOrganisationUnitUserType> _allUserTypes;

    public ActiveDirectoryWizardObjectsViewModel(ActiveDirectoryImportModule activeDirectoryImportModule)
    {
      // Passing OnError and CheckIfPageIsFinished lets the model report failures and trigger the
      // finished check itself.
      Model = new ActiveDirectorySelectionModel(activeDirectoryImportModule, OnError, CheckIfPageIsFinished);
    }

    public bool IsPageUsed { get; private set; }
    public ActiveDirectorySelectionModel Model { get; }

    public JalrotorActiveDirectoryProfile SelectedActiveDirectoryProfile
    {
      get => Model.SelectedActiveDirectoryProfile;
      set
      {
        // The reference comparison skips the reload when the same profile object is assigned
        // again, such as when PageEnter finds the already selected profile in the list.
        if (ReferenceEquals(Model.SelectedActiveDirectoryProfile, value))
          return;

        Model.SelectedActiveDirectoryProfile = value;
        RaisePropertyChanged(() => SelectedActiveDirectoryProfile);

        try
        {
          // Reload failures are shown to the user rather than thrown, and the finally block still
          // re-evaluates completion so FinishedAction reflects the new profile even after an
          // error.
          Model.ReloadAll(CheckIfPageIsFinished, false);
        }
        catch (Exception ex)
        {
          ex.ShowMessage();
        }
        finally
        {
          CheckIfPageIsFinished();
        }
      }
    }

    public string SearchText
    {
      get => _searchText;
      set
      {
        _searchText = value;
        RaisePropertyChanged(() => SearchText);
      }
    }

    /// <summary>
    /// The model is queried only on the first read: the assignment stores the result and the cast
    /// yields it, and later reads return the cached value.
    /// </summary>
    public bool LicenseAllowsLightUsers => _licenseAllowsLightUsers ?? (bool) (_licenseAllowsLightUsers = Model.CheckLicenseLightUsers());

    public List<JalrotorOrganisationUnitUserType> AllUserTypes
      => _allUserTypes ?? (_allUserTypes = Enum.GetValues(typeof(JalrotorOrganisationUnitUserType)).Cast<JalrotorOrganisationUnitUserType>().ToList());

    /// <summary>
    /// Because this is async void and nothing awaits it, exceptions must be caught here. Profiles
    /// are fetched before options are initialized, and the collection is replaced only after both
    /// succeed, so a failure leaves the existing list unchanged.
    /// </summary>
    public async void Initialize()
    {
      try
      {
        IEnumerable<JalrotorActiveDirectoryProfile> adProfiles = await Model.LoadAsync(() => Model.GetActiveDirectoryProfileList(new ListFilter()));

        await Model.LoadAsync(Model.InitializeOption);

        Model.ActiveDirectoryProfiles.Clear();
        Model.ActiveDirectoryProfiles.AddRange(adProfiles);
      }
      catch (Exception ex)
      {
        ex.ShowMessage();
      }
    }

    private static void OnError(Exception ex)
    {
      // An inner ArgumentException carrying this particular HResult is replaced by a validation
      // exception saying the LDAP filter is invalid; any other error is shown as it is.
      if (ex.InnerException != null && ex.InnerException.GetType() == typeof(ArgumentException) && ex.InnerException.HResult == -2147024809)
        ex = new JalrotorExceptionLib.JalrotorException("The LDAP filter string is invalid!", JalrotorExceptionLib.JalrotorExceptionCode.GeneralInputValidationError);

      // Display is marshalled to the UI thread with Dispatcher.Invoke because the model may call
      // back from elsewhere; when there is no current Application, nothing is shown.
      Application.Current?.Dispatcher.Invoke(() => { ex.ShowMessage(); });
    }

    private async void Search()
    {
      // A null text or one shorter than three characters, for example "ab", opens a warning dialog
      // and no search runs.
      if (SearchText == null || SearchText.Length < 3)
      {
        JalrotorMessageBoxHelper.ShowDialog(ActiveDirectoryImportViewResource.SearchTextTooShort, ActiveDirectoryImportViewResource.SearchTextTooShortTitle,
          MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
        return;
      }

      // A COMException is only traced as a warning and is not shown to the user; any other
      // exception is displayed.
      try
      {
        // The search area is made visible before the search is awaited, so it stays open even if
        // the search fails.
        Model.IsSearchAreaVisible = true;
        await Model.Search(SearchText);
      }
      catch(COMException comException)
      {
        //Active Directory profile credentials probably invalid
        PsrTrace.ReportMessage(null, "ActiveDirectoryWizardObjectsViewModel => Search (Active Directory Profile credentials invalid?!)", comException, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
      }
      catch(Exception ex)
      {
        ex.ShowMessage();
      }
    }

    private void ShowElementDetails()
    {
      // Details need both a profile, whose Id is passed to the details view model, and at least
      // one selected entry.
      if(SelectedActiveDirectoryProfile == null)
        return;
      if(Model.SelectedActiveDirectoryEntriesOfAll.Count == 0)
        return;

      // Only the first selected entry is shown, although the command's CanExecute already limits
      // the selection to exactly one.
      var activeDirectoryBindingObject = Model.SelectedActiveDirectoryEntriesOfAll.FirstOrDefault();
      if(activeDirectoryBindingObject == null)
        return;

      // The details view model is disposed once the modal 600 by 630 dialog closes.
      using (var activeDirectoryObjectDetailsViewModel = new ActiveDirectoryObjectDetailsViewModel(SelectedActiveDirectoryProfile.Id, activeDirectoryBindingObject.ImportObject.DirectoryObject))
      {
        activeDirectoryObjectDetailsViewModel.Initialize();
        new WpfUiWindowDialogService().ShowDialog(string.Format(ActiveDirectoryObjectDetailsViewResource.PropertiesOf, activeDirectoryBindingObject.ImportObject.DirectoryObject.ObjectName),
          activeDirectoryObjectDetailsViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600, 630));
      }
    }

    /// <summary>
    /// CanExecute for ShowElementDetailsCommand: exactly one entry is selected.
    /// </summary>
    private bool IsOneEntryOfAllSelected()
    {
      return Model.SelectedActiveDirectoryEntriesOfAll.Count == 1;
    }

    /// <summary>
    /// CanExecute for the select, unselect and check-state commands: at least one entry is
    /// selected.
    /// </summary>
    private bool AreEntriesOfAllSelected()
    {
      return Model.SelectedActiveDirectoryEntriesOfAll.Count > 0;
    }

    /// <summary>
    /// The view reports selection changes through SelectionChangedCommand, and raising
    /// CanExecuteChanged makes the four selection-dependent commands re-query their conditions.
    /// </summary>
    private void OnSelectionChanged()
    {
      SelectAllChildrenCommand.RaiseCanExecuteChanged();
      UnselectAllChildrenCommand.RaiseCanExecuteChanged();
      ChangeCheckStateOfAllSelectedObjectsCommand.RaiseCanExecuteChanged();
      ShowElementDetailsCommand.RaiseCanExecuteChanged();
    }

    #region Command Implementation

    private PsrDelegateCommand _searchCommand;
    public PsrDelegateCommand SearchCommand => _searchCommand ?? (_searchCommand = new PsrDelegateCommand(Search));

    private PsrDelegateCommand _closeSearchCommand;
    public PsrDelegateCommand CloseSearchCommand
      => _closeSearchCommand ?? (_closeSearchCommand = new PsrDelegateCommand(() => 
      { Model.IsSearchAreaVisible = false;}));

    private PsrDelegateCommand _selectAllChildrenCommand;
    public PsrDelegateCommand SelectAllChildrenCommand 
      => _selectAllChildrenCommand ?? (_selectAllChildrenCommand = new PsrDelegateCommand(() => { Model.ChangeSelectionOfChildren(true); }, AreEntriesOfAllSelected));

    private PsrDelegateCommand _unselectAllChildrenCommand;
    public PsrDelegateCommand UnselectAllChildrenCommand
      => _unselectAllChildrenCommand ?? (_unselectAllChildrenCommand = new PsrDelegateCommand(() => { Model.ChangeSelectionOfChildren(false); }, AreEntriesOfAllSelected));

    private PsrDelegateCommand _checkAllSelectedObjectsCommand;
    /// <summary>
    /// The model method is bound as a method group on the first read; this works because Model is
    /// assigned in the constructor.
    /// </summary>
    public PsrDelegateCommand ChangeCheckStateOfAllSelectedObjectsCommand
      => _checkAllSelectedObjectsCommand ?? (_checkAllSelectedObjectsCommand = new PsrDelegateCommand(Model.ChangeCheckStateOfAllSelectedObjects, AreEntriesOfAllSelected));

    private PsrDelegateCommand _showElementDetailsCommand;
    public PsrDelegateCommand ShowElementDetailsCommand 
      => _showElementDetailsCommand ?? (_showElementDetailsCommand = new PsrDelegateCommand(ShowElementDetails, IsOneEntryOfAllSelected));

    private PsrDelegateCommand _selectionChangedCommand;
    public PsrDelegateCommand SelectionChangedCommand 
      => _selectionChangedCommand ?? (_selectionChangedCommand = new PsrDelegateCommand(OnSelectionChanged));

    #endregion

    #region IBaseWizardPage

    public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

    public void PageEnter(bool fromPreviousPage)
    {
      // IsPageUsed is set on entry and never reset in this class.
      IsPageUsed = true;

      // Keeps the previous profile if one with the same Id is still in the list, otherwise falls
      // back to the first profile, or null when the list is empty. Assigning through the setter
      // reloads the model when the profile changes.
      Guid? selectedId = SelectedActiveDirectoryProfile?.Id;
      if ((selectedId == null) | (selectedId == Guid.Empty))
        SelectedActiveDirectoryProfile = Model.ActiveDirectoryProfiles.FirstOrDefault();
      else
        SelectedActiveDirectoryProfile = Model.ActiveDirectoryProfiles.FirstOrDefault(p => p.Id == selectedId.Value) ??
                                         Model.ActiveDirectoryProfiles.FirstOrDefault();
    }

    public void PageLeave(bool goToPreviousPage)
    {
    }

    public void CheckIfPageIsFinished()
    {
      if(FinishedAction == null)
        return;

      // The page counts as finished only when a profile is selected and the model reports at least
      // one item checked or synced; with no FinishedAction attached, nothing is reported.
      bool finished = SelectedActiveDirectoryProfile != null && Model.IsAnyItemCheckedOrSynced();

      FinishedAction(this, finished);
    }

    #endregion

    #region IDisposable

    public void Dispose()
    {
    }

    #endregion
  }
}
