namespace PsrWpfClient.ViewModel.OrganisationUnit
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Export wizard for organisation units; supplies the object type and messages.
	/// </summary>
	public class OrganisationUnitExportViewModel : ExportWizardViewModelBase<PsrClientLayer.BindingObjects.OrganisationUnitNode, ListFilter>
	{
		public OrganisationUnitExportViewModel(ExportWizardModelBase<PsrClientLayer.BindingObjects.OrganisationUnitNode, ListFilter> exportWizardModel) :
			base(AlleRo.JalrotorEntityObjectType.EntityObjectTypeGroup, exportWizardModel)
		{
		}

		protected override string ExportNoItemsMessage => OrganisationUnitExportWizardViewRessource.ExportNoOrganisationUnitsMessage;

		protected override string ExportNoItemsTitle => OrganisationUnitExportWizardViewRessource.ExportNoOrganisationUnitsTitle;

		protected override string ExportErrorsTitle => OrganisationUnitExportWizardViewRessource.ExportErrorsTitle;
	}
}
