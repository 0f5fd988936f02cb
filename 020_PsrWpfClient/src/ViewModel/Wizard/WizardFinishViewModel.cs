namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The last page of the import wizard; the import starts when the wizard finishes.
    /// </summary>
    public class WizardFinishViewModel : ModelWizardPage
    {
        public WizardFinishViewModel(ImportHandler importHandler) : base(importHandler, () => true)
        {
            ImportHandler = importHandler;
        }

        public ImportHandler ImportHandler { get; }
    }
}
