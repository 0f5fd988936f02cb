using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Formulars
{
    /// <summary>
    /// The formular module (templates) screen is not part of this client: callers only test for the type
    /// (restored constructor parameters, reading area layout), so nothing creates it.
    /// </summary>
    public abstract class FormularsModuleViewModel : BaseModuleViewModel
    {
        protected FormularsModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }
    }
}
