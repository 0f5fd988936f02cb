/*
 * Runs the simple mode screen as a set of tabs, each holding a SimplePasswordListViewModel for the
 * current user, an organisation unit or an all-passwords group, plus the commands the view binds
 * to. When the module loads, InitializeTabs rebuilds the tabs from saved tab ids and the saved
 * selected id, which it reads through the model. It opens the personal tab first and then writes
 * each later change back as user options through SaveTabs and SaveSelectedTab. Most commands
 * forward to the list in the active tab or open a dialog, and they show any exception through
 * ExceptionNotificationHelper instead of letting it propagate. The auto logon visibility flags and
 * the can-execute state of their commands are updated together whenever auto logon is configured
 * or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.WindowsUI;
using JalrotorExceptionLib;
using MtoSerializationLib;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Const;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    public class SimpleModeModuleViewModel : BaseModuleViewModel, ISimpleModeModuleActions
    {
        private SimpleModeModel _model;
        /// <summary>
        /// Works as a pulse: FocusSearch sets it to true and then straight back to false.
        /// </summary>
        private bool _focusSearchField;
        /// <summary>
        /// Stays false until InitializeTabs has restored the tabs and picked the active one.
        /// </summary>
        private bool _tabControlVisible;
        private bool _configureAutoLogonVisible;
        /// <summary>
        /// The code paths here never set this flag and ConfigureAutoLogonVisible to true at the
        /// same time.
        /// </summary>
        private bool _removeAutoLogonVisible;

        private DelegateCommand _settingsCommand;
        private DelegateCommand _searchCommand;
        private DelegateCommand<PsrTab> _closeTabCommand;
        private DelegateCommand _closeActualTabCommand;
        private DelegateCommand<KeyEventArgs> _searchKeyDownCommand;
        private DelegateCommand _switchToFullModeCommand;
        private DelegateCommand _openNewTabCommand;
        private DelegateCommand _resetPasswordSortingCommand;
        private DelegateCommand _configureAutoLogonCommand;
        private DelegateCommand _removeAutoLogonCommand;
        private DelegateCommand _changePasswordCommand;
        private DelegateCommand _resetIgnoredApplicationsCommand;
        private DelegateCommand _manageSecondFactorCommand;
        private DelegateCommand _setupMobileAppCommand;

        public SimpleModeModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
            this.ConfigureAutoLogonVisible = this.CanConfigureAutoLogin();
            // Remove is offered only where configure is not. For example, a user without the auto
            // logon right who already has auto logon configured gets configure false and remove
            // true.
            this.RemoveAutoLogonVisible = !this.ConfigureAutoLogonVisible && Utils.AutoLogonWpfHelper.HasAutoLogonConfigured();

            // The model is created and initialized here, before any command or visibility property
            // reads it.
            this.Model = new SimpleModeModel();
            this.Model.Initialize();
        }

        #region Properties

        public SimpleModeModel Model { get => this._model; set => this.SetProperty(ref this._model, value, () => this.Model); }
        public bool FocusSearchField { get => this._focusSearchField; set => this.SetProperty(ref this._focusSearchField, value, () => this.FocusSearchField); }
        public bool TabControlVisible { get => this._tabControlVisible; set => this.SetProperty(ref this._tabControlVisible, value, () => this.TabControlVisible); }
        public bool ConfigureAutoLogonVisible { get => this._configureAutoLogonVisible; set => this.SetProperty(ref this._configureAutoLogonVisible, value, nameof(this.ConfigureAutoLogonVisible)); }
        public bool RemoveAutoLogonVisible { get => this._removeAutoLogonVisible; set => this.SetProperty(ref this._removeAutoLogonVisible, value, nameof(this.RemoveAutoLogonVisible)); }
        /// <summary>
        /// Evaluated on every read instead of being stored in a field.
        /// </summary>
        public bool ChangePasswordVisible => Model.CanChangePassword();
        public bool ManageSecondFactorVisible => Model.CanManageSecondFactor();

        /// <summary>
        /// Each command is created on first access and then cached in its field.
        /// </summary>
        public DelegateCommand SettingsCommand => this._settingsCommand ?? (this._settingsCommand = new DelegateCommand(this.Settings));
        public DelegateCommand SearchCommand => this._searchCommand ?? (this._searchCommand = new DelegateCommand(this.ExecuteSearch));
        public DelegateCommand<PsrTab> CloseTabCommand => this._closeTabCommand ?? (this._closeTabCommand = new DelegateCommand<PsrTab>(this.CloseTab));
        public DelegateCommand CloseActualTabCommand => this._closeActualTabCommand ?? (this._closeActualTabCommand = new DelegateCommand(this.CloseActualTab));
        public DelegateCommand<KeyEventArgs> SearchKeyDownCommand => this._searchKeyDownCommand ?? (this._searchKeyDownCommand = new DelegateCommand<KeyEventArgs>(this.SearchKeyDown));
        /// <summary>
        /// Can-execute reads Model.CanSwitchToFullMode, and SwitchToFullMode checks the same flag
        /// again before acting.
        /// </summary>
        public DelegateCommand SwitchToFullModeCommand => this._switchToFullModeCommand ?? (this._switchToFullModeCommand = new DelegateCommand(this.SwitchToFullMode, () => this.Model.CanSwitchToFullMode));
        /// <summary>
        /// With false as the DevExpress useCommandManager argument, the CommandManager does not
        /// requery can-execute for this command.
        /// </summary>
        public DelegateCommand OpenNewTabCommand => this._openNewTabCommand ?? (this._openNewTabCommand = new DelegateCommand(this.OpenNewTab, false));
        public DelegateCommand ResetPasswordSortingCommand => this._resetPasswordSortingCommand ?? (this._resetPasswordSortingCommand = new DelegateCommand(this.ResetPasswordSorting, false));
        /// <summary>
        /// Because the CommandManager is off for this command, ConfigureAutoLogon and
        /// RemoveAutoLogon must call RaiseCanExecuteChanged themselves after changing auto logon.
        /// </summary>
        public DelegateCommand ConfigureAutoLogonCommand => this._configureAutoLogonCommand ?? (this._configureAutoLogonCommand = new DelegateCommand(this.ConfigureAutoLogon, () => this.CanConfigureAutoLogin(), false));
        public DelegateCommand RemoveAutoLogonCommand => this._removeAutoLogonCommand ?? (this._removeAutoLogonCommand = new DelegateCommand(this.RemoveAutoLogon, () => Utils.AutoLogonWpfHelper.HasAutoLogonConfigured(), false));
        public DelegateCommand ChangePasswordCommand => this._changePasswordCommand ?? (this._changePasswordCommand = new DelegateCommand(this.ChangePassword, false));
        public DelegateCommand ResetIgnoredApplicationsCommand => this._resetIgnoredApplicationsCommand ?? (this._resetIgnoredApplicationsCommand = new DelegateCommand(this.ResetIgnoredApplications, false));
        public DelegateCommand ManageSecondFactorCommand => this._manageSecondFactorCommand ?? (this._manageSecondFactorCommand = new DelegateCommand(this.ManageSecondFactor, false));
        /// <summary>
        /// The can-execute check goes through CurrentUserCanUseMobileApp, which can show an error
        /// message while it is being evaluated.
        /// </summary>
        public DelegateCommand SetupMobileAppCommand => this._setupMobileAppCommand ?? (this._setupMobileAppCommand = new DelegateCommand(this.SetupMobileApp, () => this.CurrentUserCanUseMobileApp(), false));

        #endregion

        #region Public Methods

        public override ModuleType ModuleName => ModuleType.Simple;

        public override void FocusSearch()
        {
            // Resetting to false right away lets the next call raise a change again. If the flag
            // stayed true, SetProperty would see no new value and would not notify.
            this.FocusSearchField = true;
            this.FocusSearchField = false;
        }

        public override PsrListViewModelBase GetListViewBaseModel()
        {
            // Simple mode has no single list view model; each tab carries its own.
            return null;
        }

        #endregion

        #region Protected Methods

        protected override void ModuleLoaded()
        {
            // Later calls return at once, so the tabs are restored only once.
            if (this.IsLoaded)
            {
                return;
            }

            base.ModuleLoaded();

            this.InitializeTabs();

            // InitializeTabs is async void and returns at its first await. IsLoaded therefore
            // becomes true before the tabs are actually restored.
            this.IsLoaded = true;
        }

        protected override void ShowList()
        {
        }

        protected override void ShowDashboard()
        {
            // Any call throws, because simple mode has no dashboard.
            throw new JalrotorException("Dashboard not available in simple mode!", JalrotorExceptionCode.Exception);
        }

        protected override void VirtualActiveTabChanged()
        {
            // Every change of the active tab is written as the selected tab.
            this.SaveSelectedTab();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Reads the saved tab ids and the saved selected id, opens the personal tab, and then
        /// reopens the saved tabs in their stored order. ModuleLoaded does not wait for this method
        /// to finish.
        /// </summary>
        private async void InitializeTabs()
        {
            var lastOpenedTabs = await this.Model.LoadAsync(() => this.Model.GetLastOpenedTabs());
            var lastSelectedTab = await this.Model.LoadAsync(() => this.Model.GetLastSelectedTab());

            // Opened first, as a tab that can't be closed and isn't saved, so it comes first in
            // Documents and serves as the fallback active tab at the end.
            this.OpenTab(CurrentSession.User, setTabActive: false, allowClose: false, save: false);

            var userParent = await this.Model.LoadAsync(() => this.Model.GetCurrentUserParentOrganisationUnit());
            // Read once, and used for every decision about the parent unit tab below.
            var canCloseOuTab = this.Model.CanCloseOuTab;

            // A null list means nothing was saved; then only the parent unit tab is added after
            // the personal tab.
            if (lastOpenedTabs != null)
            {
                foreach (var tabOuId in lastOpenedTabs)
                {
                    // User tab was initialized
                    if (tabOuId == CurrentSession.User.Id)
                    {
                        continue;
                    }

                    // Guid.Empty is the id of the "all passwords" tab. A new
                    // JalrotorOrganisationUnitGroup gets that id, and OpenNewTab can store it when
                    // the root node is picked.
                    if (tabOuId == Guid.Empty)
                    {
                        this.OpenTab(new JalrotorOrganisationUnitGroup { GroupName = SimpleModeWindowViewResource.AllPasswordsTitle }, setTabActive: false, allowClose: true, save: false);
                        continue;
                    }

                    // Parent organisation unit of current user
                    if (tabOuId == userParent?.Id)
                    {
                        this.OpenTab(userParent, setTabActive: false, allowClose: canCloseOuTab, save: false);
                        continue;
                    }

                    // Any other id is loaded from the model one by one. A null result drops the
                    // id, and the next SaveTabs call will not write it back.
                    var organisationUnit = await this.Model.LoadAsync(() => this.Model.GetOrganisationUnit(tabOuId));

                    if (organisationUnit != null)
                    {
                        this.OpenTab(organisationUnit, setTabActive: false, allowClose: true, save: false);
                    }
                }

                // A parent unit tab that may not be closed is added even when the saved list lacks
                // it. For example, saved [A] with parent P and canCloseOuTab false gives the order
                // personal, A, P.
                if (userParent != null && !canCloseOuTab && this.Documents.All(d => d.TabContentId != userParent.Id))
                {
                    this.OpenTab(userParent, setTabActive: false, allowClose: false, save: false);
                }
            }
            else if (userParent != null)
            {
                this.OpenTab(userParent, setTabActive: false, allowClose: canCloseOuTab, save: false);
            }

            // If no tab matches the saved selection, for example because that tab was closed, the
            // first document, which is the personal tab, becomes active.
            this.ActiveDocument = this.Documents.FirstOrDefault(d => d.TabContentId == lastSelectedTab) ?? this.Documents.FirstOrDefault();

            this.TabControlVisible = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reuses an existing tab with the same id, so a unit never gets two tabs. allowClose only
        /// counts when a new tab is created, while setTabActive and save also act on a reused tab.
        /// </summary>
        private void OpenTab(JalrotorOrganisationUnit organisationUnit, bool setTabActive, bool allowClose = true, bool save = true)
        {
            if (organisationUnit == null)
            {
                throw new ArgumentNullException(nameof(organisationUnit));
            }

            var tab = this.Documents.FirstOrDefault(d => d.TabContentId == organisationUnit.Id);

            if (tab == null)
            {
                // The current user's own id gets the personal tab caption; every other unit uses
                // its DataName.
                tab = new PsrTab
                {
                    DisplayName = organisationUnit.Id == CurrentSession.User.Id ? SimpleModeWindowViewResource.TabPersonal : organisationUnit.DataName(),
                    AllowClose = allowClose,
                    TabContentId = organisationUnit.Id
                };

                // Each new tab gets its own list view model for the unit, and this view model is
                // passed in twice.
                tab.SetContent(new SimplePasswordListViewModel(organisationUnit, this, this, this.MainWindowActions));

                this.Documents.Add(tab);
            }

            if (setTabActive)
            {
                this.ActiveDocument = tab;
            }

            if (save)
            {
                this.SaveTabs();
            }
        }

        private void SaveTabs()
        {
            // Ids are taken in Documents order and include the personal tab's id, which
            // InitializeTabs skips when it reads the ids back.
            var tabs = this.Documents.Select(d => d.TabContentId).ToList();
            var serializedTabs = JsonSerializer.SerializeObject(tabs);

            // The option write is started through the model and not awaited, so the caller
            // continues at once.
            this.Model.ExecuteFuncAsync(() => Utils.OptionWpfHelper.UpdateOption(typeof(JalrotorOptionString), "LightClientOpenedTabs", "OptionCategoryCommon", JalrotorOptionGroup.OptionGroupSystem, serializedTabs, CurrentSession.User.Id));
        }

        private void SaveSelectedTab()
        {
            // With no active tab this is null, and null is what gets written.
            var selected = this.ActiveDocument?.TabContentId.ToString();

            this.Model.ExecuteFuncAsync(() => Utils.OptionWpfHelper.UpdateOption(typeof(JalrotorOptionString), "LightClientSelectedTab", "OptionCategoryCommon", JalrotorOptionGroup.OptionGroupSystem, selected, CurrentSession.User.Id));
        }

        private bool CanConfigureAutoLogin()
        {
            // True only if the session user may use auto logon and none is configured yet.
            return Utils.AutoLogonWpfHelper.UserCanUseAutoLogon(App.Client.SessionId) && !Utils.AutoLogonWpfHelper.HasAutoLogonConfigured();
        }

        private bool CurrentUserCanUseMobileApp()
        {
            // An exception from the mobile database check is shown to the user and counts as
            // "cannot use". The user right option below defaults to false.
            try
            {
                if (!this.Model.IsMobileDatabaseEnabled())
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
                return false;
            }

            return Utils.OptionWpfHelper.GetBoolOption("UserRightOptionCanSynchronizeMobileDevice", false);
        }

        #endregion

        #region Commands

        private void Settings()
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void ExecuteSearch()
        {
            try
            {
                // Only content of type SimplePasswordListViewModel is searched; any other content
                // is ignored.
                if (this.ActiveDocument.Content is SimplePasswordListViewModel viewModel)
                {
                    viewModel.ExecuteQuickSearch(this.Model.SearchValue);
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void CloseTab(PsrTab tabToClose)
        {
            if (tabToClose == null)
            {
                return;
            }

            // Tabs that may not close, such as the personal tab, are ignored without a message.
            if (!tabToClose.AllowClose)
            {
                return;
            }

            this.Documents.Remove(tabToClose);

            // The remaining tab ids are saved right away, so the closed tab is not restored next
            // time.
            this.SaveTabs();
        }

        private void CloseActualTab()
        {
            // Works like CloseTab, but acts on the active tab and ignores the case where no tab is
            // active.
            var tab = this.ActiveDocument;

            if (tab == null)
            {
                return;
            }

            if (!tab.AllowClose)
            {
                return;
            }

            this.Documents?.Remove(tab);

            this.SaveTabs();
        }

        private void SearchKeyDown(KeyEventArgs args)
        {
            // Only Return starts a search; every other key does nothing here.
            if (args.Key != Key.Return)
            {
                return;
            }

            // Goes through SearchCommand, so the search keeps the command's error handling.
            this.SearchCommand?.Execute(null);
        }

        private void SwitchToFullMode()
        {
            if (!this.Model.CanSwitchToFullMode)
            {
                return;
            }

            var switchToFullMode = false;

            // The Yes callback sets the flag, and the flag is checked right after ShowDialog
            // returns. No and closing the dialog leave it false.
            JalrotorMessageBoxHelper.ShowDialog(SimpleModeWindowViewResource.SwitchToFullModeQuestion, SimpleModeWindowViewResource.SwitchToFullMode + "?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, Utils.OptionWpfHelper.ApplicationUiScale, () => switchToFullMode = true);

            if (!switchToFullMode)
            {
                return;
            }

            try
            {
                // The option is written before the mode changes. If the write fails, the error is
                // shown and the client stays in simple mode.
                Utils.OptionWpfHelper.UpdateOption(typeof(MtoOptionBoolean), "UseLightClient", "OptionCategoryConfig", JalrotorOptionGroup.OptionGroupSystem, false, CurrentSession.User.Id);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
                return;
            }

            this.MainWindowActions.ChangeMode(false);
        }

        private void OpenNewTab()
        {
            // The selection callback closes all open dialogs first, then opens the chosen unit as
            // an active, closable tab and saves the tab list. A null selection only closes the
            // dialogs.
            var viewModel = new OrganisationUnitSelectViewModel((selected, optionGroup, reset) =>
                                                                {
                                                                    JalrotorMessageBoxHelper.CloseAllDialogs();

                                                                    if (selected == null)
                                                                    {
                                                                        return;
                                                                    }

                                                                    this.OpenTab(selected, setTabActive: true, allowClose: true, save: true);
                                                                }, null, null, false, false, true)
            {
                // The root node has the same caption as the all-passwords tab restored in
                // InitializeTabs.
                RootNodeDisplayName = SimpleModeWindowViewResource.AllPasswordsTitle
            };

            // Min and max width are both 600, so the popup always has that width.
            this.ShowPopup(viewModel, SimpleModeWindowViewResource.SelectOrganisationUnit, minWidth: 600, maxWidth: 600);
        }

        private void ResetPasswordSorting()
        {
            // Nothing happens when no tab is active. Unlike the search, it has no catch.
            if (this.ActiveDocument?.Content is SimplePasswordListViewModel viewModel)
            {
                viewModel.ResetPasswordSorting();
            }
        }

        private void ResetIgnoredApplications()
        {
            // Like ResetPasswordSorting, this does nothing without a SimplePasswordListViewModel
            // in the active tab, and it catches nothing.
            if (this.ActiveDocument?.Content is SimplePasswordListViewModel viewModel)
            {
                viewModel.ResetIgnoredApplications();
            }
        }

        private void ConfigureAutoLogon()
        {
            try
            {
                // The flags and can-execute states change only when the helper reports success; a
                // false result leaves the UI unchanged.
                if (Utils.AutoLogonWpfHelper.ConfigureAutoLogon())
                {
                    this.ConfigureAutoLogonVisible = false;
                    this.RemoveAutoLogonVisible = true;

                    // Needed because both commands were built without the CommandManager, so
                    // nothing else would re-evaluate their can-execute.
                    this.ConfigureAutoLogonCommand?.RaiseCanExecuteChanged();
                    this.RemoveAutoLogonCommand?.RaiseCanExecuteChanged();
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void RemoveAutoLogon()
        {
            try
            {
                if (Utils.AutoLogonWpfHelper.RemoveAutologon())
                {
                    // Configure availability is computed again instead of set to true, because the
                    // user may lack the auto logon right.
                    this.ConfigureAutoLogonVisible = this.CanConfigureAutoLogin();
                    this.RemoveAutoLogonVisible = false;

                    this.ConfigureAutoLogonCommand?.RaiseCanExecuteChanged();
                    this.RemoveAutoLogonCommand?.RaiseCanExecuteChanged();
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void ChangePassword()
        {
            try
            {
                // Both callbacks close the dialog. The using block disposes the view model once
                // ShowDialog returns.
                WinUIDialogWindow dialog = new WinUIDialogWindow(ChangeUserPasswordViewResource.PasswordChangeTitleSingle);
                using (ChangeUserPasswordViewModel viewModel = new ChangeUserPasswordViewModel(() => {
                           dialog.Close();
                       }, () => {
                           dialog.Close();
                       }))
                {
                    dialog.Content = viewModel;
                    dialog.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void ManageSecondFactor()
        {
            try
            {
                WinUIDialogWindow dialog = new WinUIDialogWindow(ManageSecondFactorViewResource.ManageSecondFactorTitle);
                // Built the same way as the change password dialog: both callbacks close it, and
                // the view model is disposed after the dialog returns.
                using (ManageSecondFactorViewModel viewModel = new ManageSecondFactorViewModel(() => {
                           dialog.Close();
                       }, () => {
                           dialog.Close();
                       }))
                {
                    dialog.Content = viewModel;
                    dialog.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        private void SetupMobileApp()
        {
            // Runs only when SetupMobileAppCommand can execute, which requires the mobile database
            // and the user right.
            MobileProfileDataPopupViewModel.OpenQrCodePopup();
        }

        #endregion

        #region Popup Functions

        /// <summary>
        /// Shows a custom popup with set preferences.
        /// </summary>
        /// <param name="content">The view model which should been shown inside the popup.</param>
        /// <param name="title">The header title of the popup.</param>
        /// <param name="minWidth">The minimal width of the popup.</param>
        /// <param name="minHeight">The minimal height of the popup.</param>
        /// <param name="maxWidth">The maximum width of the popup.</param>
        /// <param name="maxHeight">The maximum height of the popup.</param>
        public void ShowPopup(ViewModelBase content, string title, double minWidth = double.NaN, double minHeight = 100, double maxWidth = double.NaN, double maxHeight = double.PositiveInfinity)
        {
            // The content view model and the size limits are wrapped in a SimplePopupViewModel,
            // which carries the title.
            var customContent = new SimplePopupViewModel(content, title, minWidth, minHeight, maxWidth, maxHeight);

            JalrotorMessageBoxHelper.ShowDialog("", "", customContent, false);
        }

        public void ShowConfigurationNotCorrectMessage(LightClientErrorCode errorCode = LightClientErrorCode.Unknown)
        {
            // The error code is formatted into the message text; callers that pass nothing get
            // LightClientErrorCode.Unknown.
            JalrotorMessageBoxHelper.ShowDialog(
                                           string.Format(SimpleModeWindowViewResource.ConfigurationNotCorrect, errorCode),
                                           SimpleModeWindowViewResource.ConfigurationNotCorrectTitle,
                                           System.Windows.MessageBoxButton.OK,
                                           System.Windows.MessageBoxImage.Exclamation,
                                                Utils.OptionWpfHelper.ApplicationUiScale);
        }

        #endregion
    }
}
