namespace PsrWpfClient.ViewModel.Formulars
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Runs the formular import with the mappings chosen in the dynamic import wizard.
	/// </summary>
	public class FormularImportWizardViewModel : DynamicImportWizardViewModelBase<JalrotorContainer>
	{
		public FormularImportWizardViewModel(ImportWizardModelBase<JalrotorContainer> formularImportWizardModel) : base(formularImportWizardModel)
		{
		}

		protected override string ImportNoItemsMessage => DynamicImportWizardViewResource.ImportNoFormularsMessage;

		protected override string ImportNoItemsTitle => DynamicImportWizardViewResource.ImportNoFormularsTitle;

		protected override string ImportErrorsTitle => DynamicImportWizardViewResource.ImportFormularsErrorsTitle;
	}
}
