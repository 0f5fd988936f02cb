namespace PsrWpfClient.ViewModel.Formulars
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;

	/// <summary>
	/// Export wizard for formulars; like the password export it supplies the object type and messages.
	/// </summary>
	public class FormularExportViewModel : ExportWizardViewModelBase<JalrotorContainer, ContainerListFilter>
	{
		public FormularExportViewModel(ExportWizardModelBase<JalrotorContainer, ContainerListFilter> formularExportWizardModel) :
			base(AlleRo.JalrotorEntityObjectType.EntityObjectTypeFormular, formularExportWizardModel)
		{
		}

		protected override string ExportNoItemsMessage => FormularExportWizardViewRessource.ExportNoFormularsMessage;

		protected override string ExportNoItemsTitle => FormularExportWizardViewRessource.ExportNoFormularsTitle;

		protected override string ExportErrorsTitle => FormularExportWizardViewRessource.ExportErrorsTitle;
	}
}
