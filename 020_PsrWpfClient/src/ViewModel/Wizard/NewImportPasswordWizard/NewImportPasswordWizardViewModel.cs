using System;

namespace PsrWpfClient.ViewModel.Wizard.NewImportPasswordWizard
{
    /// <summary>
    /// Password import wizard opened from the backstage; it runs the pages of the import wizard
    /// (type, settings, field assignment, finish). finishedAction gets true when cancelled.
    /// </summary>
    public class NewImportPasswordWizardViewModel : ImportWizardViewModel
    {
        public NewImportPasswordWizardViewModel(Action<bool> finishedAction) : base(finishedAction)
        {
        }
    }
}
