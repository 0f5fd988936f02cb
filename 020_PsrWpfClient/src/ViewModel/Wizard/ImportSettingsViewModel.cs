namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The settings page of the import wizard: it reads the chosen file with the settings of its
    /// type; finished while the data read is valid.
    /// </summary>
    public class ImportSettingsViewModel : ModelWizardPage
    {
        public ImportSettingsViewModel(ImportHandler importHandler) : base(importHandler, () => importHandler.CurrentConfigViewModel?.Model?.IsValidData == true)
        {
            ImportHandler = importHandler;
        }

        public ImportHandler ImportHandler { get; }

        public override void PageEnter(bool fromPreviousPage)
        {
            ImportHandler.CurrentConfigViewModel?.Model?.GetDataFromDataPath();
            // The columns may change here, so the field page has to build its assignments again.
            ImportHandler.HasSettingsChanged = true;
            base.PageEnter(fromPreviousPage);
        }
    }
}
