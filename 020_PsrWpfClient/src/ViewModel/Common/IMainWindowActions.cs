/*
 * Actions on the main window: backstage and navigation, module rights and lookup, logout, scaling,
 * offline sync, refreshing, search focus and mode switching.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PsrClientLayer.Enums;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    public interface IMainWindowActions
    {
        void AddLoadingTime(long time);
        void ChangeNavigationVisibility(bool isVisible);
        void CloseBackStage();
        PsrViewModelBase GetBackstageViewModel(BackstageTabItemName tabItemName);
        bool HasModuleRight(ModuleType moduleType);
        /// <summary>
        /// Logout is async and returns a bool; stopTasks defaults to true.
        /// </summary>
        Task<bool> Logout(bool isSimpleLogout, bool stopTasks = true);
        void ModuleLoaded();
        void ReloadNavigationMenu(ModuleType moduleType);
        void SetApplicationScale(double scale);
        void SetScaleValue(double scale);
        /// <summary>
        /// Returns a bool; withoutQuestion defaults to false.
        /// </summary>
        bool StartOfflineSync(bool withoutQuestion = false);
        bool IsOfflineSyncEnabled();
        void OptionsChanged(List<string> changedOptions);
        void RefreshAllModules();
        void RefreshCurrentModule();
        void FocusSearch();
        BaseModuleViewModel GetModuleByType(ModuleType moduleType);
        BaseModuleViewModel GetActiveModuleViewModel();
        /// <summary>
        /// Takes a nullable bool, so callers may pass null as well as true or false.
        /// </summary>
        void ChangeMode(bool? toSimpleMode);
    }
}
