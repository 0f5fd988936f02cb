namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The field assignment page of the import wizard: the columns of the file are assigned to
    /// fields on the model's column bindings.
    /// </summary>
    public class WizardFieldAssignmentViewModel : ModelWizardPage
    {
        public WizardFieldAssignmentViewModel(ImportHandler importHandler) : base(importHandler, () => importHandler.CurrentConfigViewModel?.Model?.ListViewColumnBindingList != null)
        {
            ImportHandler = importHandler;
        }

        public ImportHandler ImportHandler { get; }
    }
}
