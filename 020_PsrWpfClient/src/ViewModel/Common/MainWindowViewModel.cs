using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using AlleLio.Language;
using WelroDex;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.Logbook;
using PsrWpfClient.ViewModel.Login;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.PasswordReset;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.Profiles;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.ViewModel.SimpleMode;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// The main window: the login, then the modules the user has the right for (one shown at a time)
    /// and the backstage with its tabs.
    /// </summary>
    public class MainWindowViewModel : PsrViewModelBase, IMainWindowActions
    {
        private BaseModuleViewModel _activeModule;
        private LoginViewModel _loginViewModel;
        private bool _isLoginVisible;
        private bool _isBackstageOpen;
        private bool _isNavigationVisible = true;
        private double _applicationUiScale = 1;
        private double _scaleValue = 100;
        private double _progressValue;
        private long _loadingTime;

        public ObservableCollection<ModuleViewItem> Modules { get; } = new ObservableCollection<ModuleViewItem>();

        public ObservableCollection<ModuleNavigationItem> NavigationItems { get; } = new ObservableCollection<ModuleNavigationItem>();

        public ObservableCollection<BackstageItem> BackstageItems { get; } = new ObservableCollection<BackstageItem>();

        public LoginViewModel LoginViewModel
        {
            get => _loginViewModel;
            private set => SetProperty(ref _loginViewModel, value, nameof(LoginViewModel));
        }

        public bool IsLoginVisible
        {
            get => _isLoginVisible;
            private set => SetProperty(ref _isLoginVisible, value, nameof(IsLoginVisible));
        }

        /// <summary>
        /// Opening the backstage reloads its tabs.
        /// </summary>
        public bool IsBackstageOpen
        {
            get => _isBackstageOpen;
            set
            {
                if (!SetProperty(ref _isBackstageOpen, value, nameof(IsBackstageOpen)))
                {
                    return;
                }
                foreach (var module in Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>())
                {
                    module.IsBackstageOpen = value;
                }
                if (value)
                {
                    foreach (var tab in BackstageItems.OfType<BackstageTabItem>())
                    {
                        tab.ViewModel?.Refresh();
                    }
                }
            }
        }

        public bool IsNavigationVisible
        {
            get => _isNavigationVisible;
            private set => SetProperty(ref _isNavigationVisible, value, nameof(IsNavigationVisible));
        }

        public double ApplicationUiScale
        {
            get => _applicationUiScale;
            private set => SetProperty(ref _applicationUiScale, value, nameof(ApplicationUiScale));
        }

        /// <summary>
        /// Zoom of the active document in percent, shown in the status bar.
        /// </summary>
        public double ScaleValue
        {
            get => _scaleValue;
            private set => SetProperty(ref _scaleValue, value, nameof(ScaleValue));
        }

        /// <summary>
        /// Progress shown on the taskbar button (0..1).
        /// </summary>
        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value, nameof(ProgressValue));
        }

        /// <summary>
        /// Milliseconds the modules reported for loading, shown in the status bar.
        /// </summary>
        public long LoadingTime
        {
            get => _loadingTime;
            private set => SetProperty(ref _loadingTime, value, nameof(LoadingTime));
        }

        /// <summary>
        /// The module shown; selecting one loads it. Its active document's ribbon page replaces the
        /// one of the module shown before.
        /// </summary>
        public BaseModuleViewModel ActiveModule
        {
            get => _activeModule;
            set
            {
                if (_activeModule == value)
                {
                    return;
                }
                _activeModule?.RibbonService?.HideContextualPage(_activeModule.ActiveDocument?.Content);
                SetProperty(ref _activeModule, value, nameof(ActiveModule));
                RaisePropertyChanged(nameof(SelectedNavigationItem));
                foreach (var item in Modules)
                {
                    item.IsVisible = item.ViewModel == value;
                }
                value?.LoadModule();
                value?.RibbonService?.ShowContextualPage(value.ActiveDocument?.Content);
            }
        }

        /// <summary>
        /// The navigation item of the active module; choosing one makes its module the active one.
        /// </summary>
        public ModuleNavigationItem SelectedNavigationItem
        {
            get => NavigationItems.FirstOrDefault(n => n.ItemModuleType == ActiveModule?.ModuleName);
            set
            {
                if (value != null)
                {
                    ActiveModule = GetModuleByType(value.ItemModuleType);
                }
            }
        }

        /// <summary>
        /// The tray menu's items.
        /// </summary>
        public PsrDelegateCommand CloseCommand => new PsrDelegateCommand(() => Application.Current.Shutdown());

        public PsrDelegateCommand RestoreCommand => new PsrDelegateCommand(RestoreFromTray);

        public PsrDelegateCommand LogoutCommand => new PsrDelegateCommand(async () => await Logout(false));

        /// <summary>
        /// Runs before the window binds: the client layer asks here for the current session id and
        /// runs its UI work through the dispatcher.
        /// </summary>
        public void Initialize()
        {
            CurrentSession.OnSessionIdRequest = () => App.Client.SessionId;
            PsrBindableBase.OnRunOnUiThread = (action, runAsync, priority) =>
            {
                if (runAsync)
                {
                    Application.Current.Dispatcher.BeginInvoke(action, priority);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(action, priority);
                }
            };
        }

        /// <summary>
        /// Shows the login; after a logout (not at start) it logs in under a new session id.
        /// </summary>
        public Task ShowLogin(bool isApplicationStart)
        {
            if (!isApplicationStart)
            {
                App.Client.GenerateNewSessionId();
            }
            LoginViewModel = new LoginViewModel(OnLoginFinished);
            LoginViewModel.Prepare();
            IsLoginVisible = true;
            return Task.CompletedTask;
        }

        private void OnLoginFinished(bool success)
        {
            if (!success)
            {
                return;
            }
            IsLoginVisible = false;
            OptionWpfHelper.Initialize(App.Client.SessionId);
            ApplicationUiScale = OptionWpfHelper.ApplicationUiScale;
            App.Client.StartKeyboardHook(this);
            new OfflineModeSyncModel(App.Client.SessionId, App.Client.EncryptedUserpassword).Initialize(new JalneRio.OfflineModeSync());
            CreateBackstage();
            ChangeMode(OptionWpfHelper.GetBoolOption("UseLightClient"));
        }

        private void CreateBackstage()
        {
            Action<string, PsrViewModelBase> openTab = (name, viewModel) =>
            {
                CloseBackStage();
                GetActiveModuleViewModel()?.AddDocument(name, viewModel);
            };
            Func<IDocumentOperations> getActiveDocumentOperations = GetActiveModuleViewModel;

            BackstageItems.Clear();
            AddBackstageTab(BackstageTabItemName.Account, new UserProfileBackstageViewModel(openTab, getActiveDocumentOperations, this));
            AddBackstageTab(BackstageTabItemName.GeneralSettings, new ApplicationSettingsViewModel());
            AddBackstageTab(BackstageTabItemName.Extras, new ExtrasViewModel(openTab, getActiveDocumentOperations, this));
            AddBackstageTab(BackstageTabItemName.Import, new ImportViewModel(this));
            AddBackstageTab(BackstageTabItemName.Export, new ExportViewModel(this));
        }

        private void AddBackstageTab(BackstageTabItemName name, IBackstageViewModel viewModel)
        {
            BackstageItems.Add(new BackstageTabItem(name.ToString(), name) { ViewModel = viewModel });
        }

        private BaseModuleViewModel CreateModule(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.Passwords: return new PasswordsModuleViewModel(this);
                case ModuleType.Documents: return new DocumentsModuleViewModel(this);
                case ModuleType.OrganisationUnits: return new OrganisationUnitsModuleViewModel(this);
                case ModuleType.Roles: return new RolesModuleViewModel(this);
                case ModuleType.Logbook: return new LogbookModuleViewModel(this);
                case ModuleType.PasswordReset: return new PasswordResetModuleViewModel(this);
                case ModuleType.Simple: return new SimpleModeModuleViewModel(this);
                case ModuleType.Applications: return new Applications.ApplicationsModuleViewModel(this);
                case ModuleType.DiscoveryService: return new DiscoveryService.DiscoveryServiceModuleViewModel(this);
                default: return null;
            }
        }

        private static string GetModuleCaption(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.Passwords: return MainNavigationResource.Passwords;
                case ModuleType.Documents: return MainNavigationResource.Documents;
                case ModuleType.OrganisationUnits: return MainNavigationResource.OrganisationUnits;
                case ModuleType.Roles: return MainNavigationResource.Roles;
                case ModuleType.Formulars: return MainNavigationResource.Formulars;
                default: return moduleType.ToString();
            }
        }

        private void RemoveModules()
        {
            ActiveModule = null;
            foreach (var item in Modules)
            {
                item.ViewModel.Dispose();
            }
            Modules.Clear();
            NavigationItems.Clear();
        }

        #region IMainWindowActions

        public void AddLoadingTime(long time)
        {
            LoadingTime += time;
        }

        public void ChangeNavigationVisibility(bool isVisible)
        {
            IsNavigationVisible = isVisible;
        }

        public void CloseBackStage()
        {
            IsBackstageOpen = false;
        }

        public PsrViewModelBase GetBackstageViewModel(BackstageTabItemName tabItemName)
        {
            return BackstageItems.OfType<BackstageTabItem>().FirstOrDefault(i => i.Name == tabItemName)?.ViewModel as PsrViewModelBase;
        }

        public bool HasModuleRight(ModuleType moduleType)
        {
            string right;
            switch (moduleType)
            {
                case ModuleType.Passwords: right = UserRightsDefaults.UserRightOptionModulPassword; break;
                case ModuleType.Documents: right = UserRightsDefaults.UserRightOptionModulDocuments; break;
                case ModuleType.OrganisationUnits: right = UserRightsDefaults.UserRightOptionModulOrganisation; break;
                case ModuleType.Roles: right = UserRightsDefaults.UserRightOptionModulRole; break;
                case ModuleType.Formulars: right = UserRightsDefaults.UserRightOptionModulForm; break;
                case ModuleType.Notifications: right = UserRightsDefaults.UserRightOptionModulNotification; break;
                case ModuleType.Logbook: right = UserRightsDefaults.UserRightOptionModulLogbook; break;
                case ModuleType.Applications: right = UserRightsDefaults.UserRightOptionModuleApplications; break;
                case ModuleType.PasswordReset: right = UserRightsDefaults.UserRightOptionModulPasswordReset; break;
                case ModuleType.DiscoveryService: right = UserRightsDefaults.UserRightOptionModuleDiscoveryService; break;
                default: return true;
            }
            return new OptionsListModel().GetBoolOption(right);
        }

        /// <summary>
        /// A simple logout does not ask about documents being edited; stopTasks also ends the keyboard hook.
        /// </summary>
        public async Task<bool> Logout(bool isSimpleLogout, bool stopTasks = true)
        {
            if (!isSimpleLogout && Modules.Any(m => (m.ViewModel as BaseModuleViewModel)?.IsDocumentClosingAllowed() == false))
            {
                return false;
            }
            CloseBackStage();
            foreach (var module in Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>().Where(m => m.IsLoaded))
            {
                await module.SaveModuleOptions();
            }
            RemoveModules();
            BackstageItems.Clear();
            if (stopTasks)
            {
                App.Client.KeyboardHelper?.Dispose();
            }
            if (CurrentSession.HasSession(App.Client.SessionId))
            {
                CurrentSession.Logout(App.Client.SessionId, true);
            }
            App.Client.Logout();
            await ShowLogin(false);
            return true;
        }

        public void ModuleLoaded()
        {
            App.Client.HideApplicationWaitIndicator();
        }

        /// <summary>
        /// Builds the navigation again from the rights; the given module is shown afterwards if it is still there.
        /// </summary>
        public void ReloadNavigationMenu(ModuleType moduleType)
        {
            NavigationItems.Clear();
            foreach (var item in Modules.Where(m => m.ModuleType != ModuleType.Simple && m.ModuleType.HasValue))
            {
                if (HasModuleRight(item.ModuleType.Value))
                {
                    NavigationItems.Add(new ModuleNavigationItem(item.ModuleType.Value, GetModuleCaption(item.ModuleType.Value)));
                }
            }
            var module = GetModuleByType(moduleType);
            if (module != null && NavigationItems.Any(n => n.ItemModuleType == moduleType))
            {
                ActiveModule = module;
            }
            RaisePropertyChanged(nameof(SelectedNavigationItem));
        }

        public void SetApplicationScale(double scale)
        {
            ApplicationUiScale = scale;
        }

        public void SetScaleValue(double scale)
        {
            ScaleValue = scale;
        }

        public bool StartOfflineSync(bool withoutQuestion = false)
        {
            if (!IsOfflineSyncEnabled())
            {
                return false;
            }
            new OfflineModeSyncModel(App.Client.SessionId, App.Client.EncryptedUserpassword).StartOfflineModeSyncThreaded();
            return true;
        }

        public bool IsOfflineSyncEnabled()
        {
            return new OfflineModeSyncModel(App.Client.SessionId, App.Client.EncryptedUserpassword).IsOfflineModeSyncEnabled;
        }

        public void OptionsChanged(List<string> changedOptions)
        {
            if (changedOptions.Contains("ApplicationUiScale"))
            {
                ApplicationUiScale = OptionWpfHelper.ApplicationUiScale;
            }
            foreach (var module in Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>())
            {
                module.OptionsChanged(changedOptions);
            }
            foreach (var tab in BackstageItems.OfType<BackstageTabItem>())
            {
                (tab.ViewModel as PsrViewModelBase)?.OnOptionsChanged(changedOptions);
            }
        }

        public void RefreshAllModules()
        {
            foreach (var module in Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>().Where(m => m.IsLoaded))
            {
                module.ApplyFilter();
            }
        }

        public void RefreshCurrentModule()
        {
            ActiveModule?.ApplyFilter();
        }

        public void FocusSearch()
        {
            ActiveModule?.FocusSearch();
        }

        public BaseModuleViewModel GetModuleByType(ModuleType moduleType)
        {
            return Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>().FirstOrDefault(m => m.ModuleName == moduleType);
        }

        public BaseModuleViewModel GetActiveModuleViewModel()
        {
            return ActiveModule;
        }

        /// <summary>
        /// Simple mode shows only the simple module; normal mode the modules the user has the right for.
        /// </summary>
        public void ChangeMode(bool? toSimpleMode)
        {
            App.Client.IsSimpleMode = toSimpleMode ?? !App.Client.IsSimpleMode;
            RemoveModules();
            var moduleTypes = App.Client.IsSimpleMode
                ? new[] { ModuleType.Simple }
                : Enum.GetValues(typeof(ModuleType)).Cast<ModuleType>().Where(t => t != ModuleType.Simple && HasModuleRight(t));
            foreach (var moduleType in moduleTypes)
            {
                var module = CreateModule(moduleType);
                if (module == null)
                {
                    continue;
                }
                Modules.Add(new ModuleViewItem(moduleType, module));
                if (moduleType != ModuleType.Simple)
                {
                    NavigationItems.Add(new ModuleNavigationItem(moduleType, GetModuleCaption(moduleType)));
                }
            }
            ActiveModule = Modules.Select(m => m.ViewModel).OfType<BaseModuleViewModel>().FirstOrDefault();
        }

        #endregion IMainWindowActions

        /// <summary>
        /// Called by a second start of the client (from the pipe service's thread).
        /// </summary>
        public void RestoreFromTray()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Application.Current.MainWindow;
                if (window == null)
                {
                    return;
                }
                window.Show();
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }
                window.Activate();
            });
        }
    }
}
