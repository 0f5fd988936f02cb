namespace PsrWpfClient.ViewModel.Applications
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Runs the application import with the mappings chosen in the dynamic import wizard.
	/// </summary>
	public class ApplicationImportWizardViewModel : DynamicImportWizardViewModelBase<JalrotorApplication>
	{
		public ApplicationImportWizardViewModel(ImportWizardModelBase<JalrotorApplication> importWizardModel) : base(importWizardModel)
		{
		}

		protected override string ImportNoItemsMessage => DynamicImportWizardViewResource.ImportNoApplicationsMessage;

		protected override string ImportNoItemsTitle => DynamicImportWizardViewResource.ImportNoApplicationsTitle;

		protected override string ImportErrorsTitle => DynamicImportWizardViewResource.ImportApplicationsErrorsTitle;
	}
}
