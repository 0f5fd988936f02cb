/*
 * Specializes the generic export wizard for password containers filtered by a container list
 * filter. It passes the password entity type and the given wizard model to the base, and supplies
 * password-specific resource texts for the no-items and error messages.
 */
namespace PsrWpfClient.ViewModel.Passwords
{
	using PsrClientLayer.Base;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using PsrWpfClient.ViewModel.Base;


	public class PasswordExportViewModel : ExportWizardViewModelBase<JalrotorContainer, ContainerListFilter>
	{
		public PasswordExportViewModel(ExportWizardModelBase<JalrotorContainer, ContainerListFilter> passwordExportWizardModel) :
			base(AlleRo.JalrotorEntityObjectType.EntityObjectTypePassword, passwordExportWizardModel)
		{
		}

		#region Properties

		protected override string ExportNoItemsMessage => PasswordExportWizardViewRessource.ExportNoPasswordsMessage;

		protected override string ExportNoItemsTitle => PasswordExportWizardViewRessource.ExportNoPasswordsTitle;

		protected override string ExportErrorsTitle => PasswordExportWizardViewRessource.ExportErrorsTitle;

		#endregion Properties

	}
}
