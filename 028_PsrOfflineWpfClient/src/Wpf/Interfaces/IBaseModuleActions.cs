/*
 * Actions a module offers its host: logging out, showing the debug window, applying changed
 * options and saving module options.
 */
using System.Collections.Generic;

namespace PsrOfflineWpfClient.Wpf.Interfaces
{
    public interface IBaseModuleActions
    {
        void Logout();

        void ShowDebugWindow();

        void OptionsChanged(List<string> options);

        void SaveModuleOptions();
    }
}
