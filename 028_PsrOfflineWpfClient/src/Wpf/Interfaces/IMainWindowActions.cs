/*
 * Calls the main window offers to modules: logging out, checking module rights, reloading
 * navigation menus, setting scale, reporting loading, and looking up the backstage tab view model
 * for a BackstageTabItemName.
 */
using System;
using DevExpress.Mvvm;
using PsrOfflineWpfClient.Base;
using PsrOfflineWpfClient.Wpf.Enums;
using PsrOfflineWpfClient.ViewModel.Base;

namespace PsrOfflineWpfClient.Wpf.Interfaces
{
    public interface IMainWindowActions
    {
        bool Logout(bool showLogin);

        void AddLoadingTime(long time);

        void ReloadNavigationMenu(ModuleType moduleType);

        bool HasModuleRight(ModuleType moduleType);

        void ChangeNavigationVisibility();

        void SetScaleValue(double scale);

        void SetApplicationScale(double scale);

        void ModuleLoaded();

        /// <summary>
        /// Because the action is settable, whoever holds this interface can replace the callback
        /// for module-selection changes.
        /// </summary>
        Action ModuleSelectionChangedAction { get; set; }

        PsrViewModelBase GetBackstageViewModel(BackstageTabItemName tabItemName);
    }
}
