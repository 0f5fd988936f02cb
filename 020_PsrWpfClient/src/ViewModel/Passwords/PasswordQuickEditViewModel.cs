/*
 * Lets a user pick one password container through a search dialog and hands it to a callback,
 * either right after the dialog closes or when the hosting wizard page is left. SelectPassword
 * runs the search and shows the search view model in a modal window. The search's selection
 * callback, PasswordsSelected, stores the first selected container in the model as a binding and
 * closes that window. Once the dialog returns, a stored password is passed to the constructor's
 * finished action.
 */
namespace PsrWpfClient.ViewModel.Passwords
{
	using DevExpress.Mvvm;
	using PsrClientLayer.BindingObjects;
	using PsrClientLayer.Models;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using BridaTix.Dialogs;
	using BridaTix.Interfaces;
	using PsrWpfClient.Utils;
	using PsrWpfClient.ViewModel.Common;
	using PsrWpfClient.Wpf.Commands;
	using System;
	using System.Collections.Generic;
	using System.Linq;


	public class PasswordQuickEditViewModel :
		ViewModelBase,
		IBaseWizardPage
	{
		#region Fields

		/// <summary>
		/// One dialog service instance is kept so that PasswordsSelected can close the window that
		/// SelectPassword opened.
		/// </summary>
		private readonly WpfUiWindowDialogService _dialogWindow = new WpfUiWindowDialogService();
		private readonly DataSearchViewModel _searchPasswordViewModel;
		private Action<JalrotorContainer> _finishedAction;
		private bool _isInWizard;
		private PsrDelegateCommand _selectFormularCommand;
		private PsrDelegateCommand _selectPasswordCommand;

		#endregion Fields

		#region Config

		public PasswordQuickEditViewModel(Action<JalrotorContainer> finishedAction)
			: base()
		{
			_finishedAction = finishedAction;
			Model = new PasswordQuickEditModel();

			// PasswordsSelected is registered as the search's selection callback; the flag
			// arguments are passed as they stand.
			_searchPasswordViewModel = new DataSearchViewModel(AlleRo.JalrotorEntityObjectType.EntityObjectTypePassword, PasswordsSelected, true, false, false);
			_searchPasswordViewModel.Initialize();

		}


		#endregion Config
		#region Commandmethods

		private void SelectFormular()
		{

		}
		private void SelectPassword()
		{
			_searchPasswordViewModel.Search();

			_dialogWindow.ShowDialog(PasswordResetEditViewResource.SearchPassword, _searchPasswordViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());

			// If no password has been stored, nothing is reported. An earlier selection stays in
			// the model and is reported again.
			if (Model.Password == null)
				return;

			_finishedAction?.Invoke(Model.Password.Container);
			UpdateCommandCanExecute();

		}
		#endregion Command Methods
		#region Event Methods

		private void PasswordsSelected(IEnumerable<JalrotorData> passwords)
		{
			// Only the first item counts, and only if it is a JalrotorContainer. Null input, an
			// empty list or other data leave both the model and the open dialog unchanged.
			if (!((passwords?.FirstOrDefault() as JalrotorContainer) is JalrotorContainer container))
				return;

			Model.Password = new ContainerBinding(Model.SessionId, container, null);

			_dialogWindow.Close();
		}

		#endregion Event Methods

		private void UpdateCommandCanExecute()
		{
			SelectFormularCommand?.RaiseCanExecuteChanged();
			SelectPasswordCommand?.RaiseCanExecuteChanged();
		}

		#region Properties

		public PasswordQuickEditModel Model { get; }

		public bool IsInWizard
		{
			get => _isInWizard;
			set => SetProperty(ref _isInWizard, value, () => IsInWizard);
		}

		/// <summary>
		/// Commands are created lazily on first access; the second argument is passed to
		/// PsrDelegateCommand as given.
		/// </summary>
		public PsrDelegateCommand SelectFormularCommand =>
			_selectFormularCommand ??
			(_selectFormularCommand = new PsrDelegateCommand(SelectFormular, false));

		public PsrDelegateCommand SelectPasswordCommand =>
			_selectPasswordCommand ??
			(_selectPasswordCommand = new PsrDelegateCommand(SelectPassword, false));

		#endregion Properties

		#region IBaseWizardPage Members

		public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

		public void PageEnter(bool fromPreviousPage)
		{
			// Marks the view model as hosted in a wizard, which the view can bind to.
			IsInWizard = true;
		}

		/// <summary>
		/// Leaving the page in either direction reports the current selection, if any, to the
		/// constructor's callback; the FinishedAction property is not used here.
		/// </summary>
		public void PageLeave(bool goToPreviousPage)
		{
			if (Model.Password == null)
				return;

			_finishedAction?.Invoke(Model.Password.Container);
		}


		public void CheckIfPageIsFinished()
		{

		}



		public void Dispose()
		{
		}

		#endregion IBaseWizardPage Members
	}
}
