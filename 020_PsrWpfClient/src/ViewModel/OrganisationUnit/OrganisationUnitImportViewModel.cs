namespace PsrWpfClient.ViewModel.OrganisationUnit
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Runs the organisation unit import with the mappings chosen in the dynamic import wizard.
	/// </summary>
	public class OrganisationUnitImportViewModel : DynamicImportWizardViewModelBase<PsrClientLayer.BindingObjects.OrganisationUnitNode>
	{
		public OrganisationUnitImportViewModel(ImportWizardModelBase<PsrClientLayer.BindingObjects.OrganisationUnitNode> importWizardModel) : base(importWizardModel)
		{
		}

		protected override string ImportNoItemsMessage => DynamicImportWizardViewResource.ImportNoOrganisationUnitsMessage;

		protected override string ImportNoItemsTitle => DynamicImportWizardViewResource.ImportNoOrganisationUnitsTitle;

		protected override string ImportErrorsTitle => DynamicImportWizardViewResource.ImportOrganisationUnitsErrorsTitle;
	}
}
