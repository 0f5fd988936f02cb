/*
 * Exposes the Active Directory selection model to the wizard.
 */
using PsrClientLayer.Models;

namespace PsrWpfClient.ViewModel.Wizard.ActiveDirectoryWizard
{
    public interface IActiveDirectoryViewModelOperations
    {
        ActiveDirectorySelectionModel Model { get; }
    }
}
