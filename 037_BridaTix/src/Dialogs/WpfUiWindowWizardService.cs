using System.Runtime.CompilerServices;

namespace BridaTix.Dialogs
{
    /// <summary>
    /// Shows a wizard view model in a modal window; the wizard's finish or cancel callback closes it
    /// through Close.
    /// </summary>
    public class WpfUiWindowWizardService : WpfUiWindowDialogService
    {
        public WpfUiWindowWizardService([CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
            : base(callerMemberName, callerFilePath, callerLineNumber)
        {
        }

        public bool? ShowWizard(string title, object wizardViewModel, double scale = 1, DialogOptions options = null)
        {
            return ShowDialog(title, wizardViewModel, scale, options);
        }
    }
}
