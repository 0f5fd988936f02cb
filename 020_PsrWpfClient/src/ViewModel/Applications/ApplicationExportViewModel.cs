namespace PsrWpfClient.ViewModel.Applications
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Export wizard for applications; supplies the object type and messages.
	/// </summary>
	public class ApplicationExportViewModel : ExportWizardViewModelBase<JalrotorApplication, ListFilter>
	{
		public ApplicationExportViewModel(ExportWizardModelBase<JalrotorApplication, ListFilter> exportWizardModel) :
			base(AlleRo.JalrotorEntityObjectType.EntityObjectTypeApplication, exportWizardModel)
		{
		}

		protected override string ExportNoItemsMessage => ApplicationsExportWizardViewRessource.ExportNoApplicationsMessage;

		protected override string ExportNoItemsTitle => ApplicationsExportWizardViewRessource.ExportNoApplicationsTitle;

		protected override string ExportErrorsTitle => ApplicationsExportWizardViewRessource.ExportErrorsTitle;
	}
}
