/*
 * Loads every formular container through the container handler with an empty filter and wraps each
 * in a ContainerBinding. Entries whose Name equals the no-permission resource text are left out.
 * The constructor then preselects the first formular, or null when none remain.
 */
using System.Collections.ObjectModel;
using System.Linq;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using AlleLio.Language;

namespace TelneNia.Model
{
	public class FormularSelectionModel : PsrModelBase
	{
		private ContainerBinding _selectedFormular;

		public FormularSelectionModel(OmSessionId sessionId) : base(sessionId)
		{
			LoadFormulars();
			SelectedFormular = Formulars.FirstOrDefault();
		}
		public void LoadFormulars()
		{
			var containerListFilter = new ContainerListFilter();
			var formulars = Session.ContainerHandler.GetContainerList(OmContainerBase.OmContainerType.ContainerFormular, containerListFilter);
			// Each call assigns a new collection rather than clearing the old one, and
			// SelectedFormular is not reset here.
			Formulars = new ObservableCollection<ContainerBinding>();
			foreach (var formular in formulars.Where(f => f.Name != OfflineModeSyncResource.ContainerWithNoPermission))
			{
				var containerBinding = new ContainerBinding(SessionId, formular);
				Formulars.Add(containerBinding);
			}
		}
		public ObservableCollection<ContainerBinding> Formulars { get; set; }
		public ContainerBinding SelectedFormular { get => _selectedFormular; set => SetProperty(ref _selectedFormular, value); }
	}
}
