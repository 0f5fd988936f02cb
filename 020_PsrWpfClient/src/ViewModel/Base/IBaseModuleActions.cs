/*
 * Module actions for logout, option changes, async option saving and toggling the list filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PsrWpfClient.ViewModel.Base
{
    public interface IBaseModuleActions
    {
        void Logout();
        void OptionsChanged(List<string> options);
        Task SaveModuleOptions();
        void EnableListFilter(bool isEnabled);
    }
}
