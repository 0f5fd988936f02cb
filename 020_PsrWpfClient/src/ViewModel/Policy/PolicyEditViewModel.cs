/*
 * Drives a tab document that shows and edits one password policy. It works with its host through
 * IDocumentOperations for renaming, closing, editing state and no-access views. A constructor
 * creates the model; the host then calls Initialize, which loads the policy by id when one is
 * given, subscribes to model and policy change events, optionally enters edit mode and runs a
 * first policy check. Any change to the policy marks the document as editing, and changes other
 * than name and description also re-check the policy. Save and Discard detach the policy handler
 * while the model rewrites the policy, and reattach it only when the tab stays open.
 */
namespace PsrWpfClient.ViewModel.Policy
{
	using DevExpress.Mvvm;
	using PsrClientLayer.Base;
	using PsrClientLayer.Models;
	using PsrClientLayer.Utils;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using BridaTix.Dialogs;
	using BridaTix.Enums;
	using BridaTix.Helpers;
	using BridaTix.Interfaces;
	using BridaTix.Ribbon;
	using BridaTix.ViewModel;
	using PsrWpfClient.ExceptionHandling;
	using PsrWpfClient.Utils;
	using PsrWpfClient.ViewModel.Base;
	using PsrWpfClient.Wpf.Interfaces;
	using System;
	using System.Windows;
	using System.Windows.Media;


	[PsrRibbonPage("PageStart", 0, new[] { "GroupEdit" })]
	public class PolicyEditViewModel : PsrViewModelBase, IDocumentBase
	{
		#region Fields

		private readonly IDocumentOperations _documentOperations;
		// Null when the policy constructor got no policy, and Guid.Empty when the id constructor
		// got an empty id; in both cases Initialize skips loading.
		private readonly Guid? _policyId;

		private PolicyEditModel _model;
		private CustomHeaderViewModel _customHeaderViewModel;

		// Starts at 100; the setter raises change notification without comparing the old and new
		// values.
		private double _scale = 100;

		private DelegateCommand _addNewNotAllowedPasswordCommand;
		private DelegateCommand _deleteNotAllowedPasswordCommand;
		private DelegateCommand _closeCommand;
		private DelegateCommand _saveCommand;
		private DelegateCommand _clickCommand;

		#endregion Fields


		#region Config

		// The model starts without a policy and Initialize loads it. No header view model is
		// created here, so CustomHeaderViewModel stays null and the header updates below are
		// skipped.
		public PolicyEditViewModel(IDocumentOperations documentOperations, Guid policyId) :
			base(null)
		{
			_documentOperations = documentOperations;
			_policyId = policyId;

			//Initialize Model
			Model = new PolicyEditModel(null);
			Model.IsNewPolicy = policyId == Guid.Empty;
		}

		public PolicyEditViewModel(IDocumentOperations documentOperations, JalrotorPolicy policy = null) :
			base(null)
		{
			_documentOperations = documentOperations;
			_policyId = policy?.Id;

			//Initialize Model
			Model = new PolicyEditModel(policy);

			//Initialize Header
			string displayName;
			// The header shows the resource name for a new policy and the policy's own name
			// otherwise.
			if (Model.IsNewPolicy)
			{
				displayName = PolicyEditViewResource.NewPolicyName;
			}
			else
			{
				displayName = Model.Policy.Name;
			}

			CustomHeaderViewModel = new CustomHeaderViewModel(displayName, ImageResourceHelper.GetImageSource("ImagePolicyMulti"));
		}

		#endregion Config


		#region Command Methods

		[PsrRibbonItem("GroupEdit", "Edit", "ImagePolicyEdit", 0, true)]
		public void Edit()
		{
			Model.EditPolicy();

			// After EditPolicy, the tab is renamed, using the new-policy resource name while the
			// policy is still new. Command states are then refreshed because they depend on
			// IsReadonly.
			string newDisplayName = Model.Policy.Name;

			if (Model.IsNewPolicy)
			{
				newDisplayName = PolicyEditViewResource.NewPolicyName;
			}

			Rename(newDisplayName, newDisplayName);

			UpdateCommandsCanExecute();
		}

		[PsrRibbonItem("GroupEdit", "Close", "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
		public void Close()
		{
			_documentOperations?.CloseDocument(this);
		}

		[PsrRibbonItem("GroupEdit", "Save", "ImagePolicyCheck", 0, true, KeyGesture = "CTRL+S")]
		public void Save()
		{
			// Ignores a second save while one is running; IsSaving is reset in the finally block.
			if (Model.IsSaving)
			{
				return;
			}

			// Also blocks saves triggered by the ribbon or CTRL+S when the user cannot edit or the
			// document is readonly.
			if (!SaveCommand.CanExecute(null)
			)
			{
				return;
			}

			Model.IsSaving = true;

			try
			{
				// Detached so that writes to the policy during SavePolicy do not set
				// IsPolicyChanged again.
				Model.Policy.PropertyChanged -= OnPolicyPropertyChanged;

				Model.SavePolicy();

				IsPolicyChanged = false;

				UpdateCommandsCanExecute();

				// When the tab closes after saving, the policy handler stays detached.
				if (OptionWpfHelper.CloseTabAfterSaving)
				{
					Close();
				}
				else
				{
					if (CustomHeaderViewModel != null)
					{
						CustomHeaderViewModel.AdditionalHeaderText = Model.Policy.Name;
					}

					Model.Policy.PropertyChanged += OnPolicyPropertyChanged;
				}
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex);

				// Reattached after a failure so that further edits are still tracked; the editing
				// state is left as it was.
				Model.Policy.PropertyChanged += OnPolicyPropertyChanged;

				// A DBItemNotActive code makes the host mark this document's data as not active,
				// which DiscardChanges later reads to skip the closing prompt.
				if (ex is JalrotorExceptionLib.JalrotorException mtoException
					&& mtoException != null
					&& mtoException.ExceptionCode == JalrotorExceptionLib.JalrotorExceptionCode.DBItemNotActive)
				{
					_documentOperations.SetDataNotActive(this, true);
				}
			}
			finally
			{
				Model.IsSaving = false;
			}
		}

		[PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
		public void Discard()
		{
			DiscardChanges();
		}

		// These four methods return true or null, never false: Edit and Close are enabled in
		// readonly mode, and Save and Discard in editing mode.
		public bool? EditEnabled()
		{
			return Model.IsReadonly ? true : null;
		}

		public bool? CloseEnabled()
		{
			return Model.IsReadonly ? true : null;
		}

		public bool? SaveEnabled()
		{
			return Model.IsReadonly ? null : true;
		}

		public bool? DiscardEnabled()
		{
			return Model.IsReadonly ? null : true;
		}

		#endregion Command Methods


		#region Event Methods

		private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Forwards every model property change under the same name. When the whole Policy is
			// replaced, it also renames the tab and updates the header.
			RaisePropertyChanged(e.PropertyName);

			if (!e.PropertyName.Equals(nameof(Model.Policy)))
			{
				return;
			}

			string newDisplayName = Model.Policy.Name;

			Rename(newDisplayName, newDisplayName);

			if (CustomHeaderViewModel != null)
			{
				CustomHeaderViewModel.DataName = newDisplayName;
			}
		}

		private void OnPolicyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Any change marks the document as editing, unless the model is readonly, in which
			// case the flag is cleared.
			IsPolicyChanged = !Model.IsReadonly;

			// Name and Description changes only update the editing state; every other property
			// triggers CheckPolicy.
			if (e.PropertyName == nameof(JalrotorPolicy.Name)
				|| e.PropertyName == nameof(JalrotorPolicy.Description))
			{
				return;
			}

			CheckPolicy();
		}

		#endregion Event Methods


		#region Private Methods

		private void Rename(string newDisplayName, string newDisplayHeader)
		{
			// Without a host this only writes a debug entry, so renaming does nothing.
			if (_documentOperations == null)
			{
				DebugHelper.AddDebugEntry($"{nameof(PolicyEditViewModel)} => Rename not possible because _documentOperations are NULL!");
				return;
			}

			_documentOperations.RenameDocument(this, newDisplayName, newDisplayHeader);
		}

		private void SetFocus()
		{
			// Exposed through FocusEventName without raising a change notification.
			FocusEventName = "Loaded";
		}

		private void UpdateCommandsCanExecute()
		{
			// Ribbon items read the Enabled methods and the commands read IsReadonly, so both are
			// refreshed after a mode change.
			_documentOperations.RibbonService?.UpdateCommandCanExecute();
			CloseCommand.RaiseCanExecuteChanged();
			AddNewNotAllowedPasswordCommand.RaiseCanExecuteChanged();
			DeleteNotAllowedPasswordCommand.RaiseCanExecuteChanged();
			SaveCommand.RaiseCanExecuteChanged();
		}

		#endregion Private Methods


		#region Properties

		public string Password => Model.Password;

		public int PasswordQuality => Model.PasswordQuality;

		public PolicyEditModel Model
		{
			get => _model;
			set => SetProperty(ref _model, value, () => Model);
		}

		public string FocusEventName { get; private set; }

		// Backed by the host's editing state for this document rather than by a field.
		private bool IsPolicyChanged
		{
			get => _documentOperations.DocumentIsEditing(this);
			set => _documentOperations.SetDocumentEditingState(this, value);
		}

		public CustomHeaderViewModel CustomHeaderViewModel
		{
			get => _customHeaderViewModel;
			set => SetProperty(ref _customHeaderViewModel, value, () => CustomHeaderViewModel);
		}

		public bool IsReadonly => Model.IsReadonly;

		#endregion Properties
		#region Commands

		// Commands are created on first access; their can-execute tests read IsReadonly and, for
		// Save, also UserCanEdit.
		public DelegateCommand AddNewNotAllowedPasswordCommand =>
			_addNewNotAllowedPasswordCommand ??
			(_addNewNotAllowedPasswordCommand = new DelegateCommand(AddNewNotAllowedPassword, () => !IsReadonly, false));

		public DelegateCommand DeleteNotAllowedPasswordCommand =>
			_deleteNotAllowedPasswordCommand ??
			(_deleteNotAllowedPasswordCommand = new DelegateCommand(DeleteNotAllowedPassword, () => !IsReadonly, false));

		public DelegateCommand CloseCommand =>
			_closeCommand ??
			(_closeCommand = new DelegateCommand(Close, () => IsReadonly, false));

		public DelegateCommand SaveCommand =>
			_saveCommand ??
			(_saveCommand = new DelegateCommand(Save, () => Model.UserCanEdit && !IsReadonly, false));

		#endregion Commands


		private void AddNewNotAllowedPassword()
		{
			// Opens a string input dialog. Its confirm action ignores blank input and leaves the
			// dialog open; otherwise it adds the entry and closes the dialog.
			EditViewModel evm = new EditViewModel(PolicyEditViewResource.AddNewNotAllowedPasswordDescription, EditType.EditTypeString, "", PolicyEditViewResource.AddNewNotAllowedPasswordTitle, OptionWpfHelper.ApplicationUiScale);

			evm.ConfirmAction = () =>
			{
				string notAllowedPassword = (string)evm.Value;

				if (string.IsNullOrWhiteSpace(notAllowedPassword))
					return;

				Model.AddNewNotAllowedPassword(notAllowedPassword);
				evm.CloseAction?.Invoke();
			};

			evm.SetButtons(MessageBoxButton.OKCancel);

			try
			{
				JalrotorMessageBoxHelper.ShowDialog("", "", evm);
				evm.Dispose();
			}

			catch (Exception ex)
			{
				// Exceptions from the dialog are shown to the user instead of propagating.
				ExceptionNotificationHelper.ShowMessage(ex);
			}
		}

		private void DeleteNotAllowedPassword()
		{
			Model.DeleteNotAllowedPassword();
		}



		private void DiscardChanges()
		{
			// With unsaved edits the user is asked first, unless the host has flagged the data as
			// not active; if the user declines, nothing changes.
			if (IsPolicyChanged &&
				!_documentOperations.DataNotActive(this) &&
				!AskIfDocumentClosingIsAllowed())
			{
				return;
			}

			// A new policy has nothing to revert to, so discarding just closes the tab.
			if (Model.IsNewPolicy)
			{
				Close();
				return;
			}

			// Detached while Model.Discard restores the policy, so the restore does not mark the
			// document as editing.
			Model.Policy.PropertyChanged -= OnPolicyPropertyChanged;

			Model.Discard();

			// When the tab closes after discarding, the policy handler stays detached.
			if (OptionWpfHelper.CloseTabAfterDiscarding &&
				_documentOperations != null)
			{
				Close();
				return;
			}

			Model.Policy.PropertyChanged += OnPolicyPropertyChanged;

			IsPolicyChanged = false;
			// Raised so that bindings to the restored policy refresh.
			RaisePropertyChanged(() => Model.Policy);

			string newDisplayName = Model.Policy.Name;

			Rename(newDisplayName, newDisplayName);

			UpdateCommandsCanExecute();
		}

		private void CheckPolicy()
		{
			// Errors from the check are shown rather than thrown, so it can run from change
			// events, Initialize and the click command.
			try
			{
				Model.CheckPolicy();
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex);
			}
		}

		public override void Dispose()
		{
			// The policy may be null if Initialize returned before subscribing.
			if (Model.Policy != null)
			{
				Model.Policy.PropertyChanged -= OnPolicyPropertyChanged;
			}

			Model.PropertyChanged -= OnModelPropertyChanged;
		}

		#region IDocumentBase

		public bool Prepare()
		{
			return true;
		}

		// As an async void method, it catches and shows its own exceptions because callers cannot
		// await it. The order matters: load, model initialization, no-access check, subscriptions,
		// then Edit and CheckPolicy, which rely on the loaded policy.
		public async void Initialize()
		{
			try
			{
				if (_policyId.HasValue && _policyId.Value != Guid.Empty)
				{
					// LoadAsync receives a delegate that fetches the policy by id; the awaited
					// result replaces Model.Policy.
					Model.Policy = await Model.LoadAsync(() => Model.GetPolicy(_policyId.Value));
				}

				Model.Initialize();

				// An existing policy that could not be loaded shows the no-access view and leaves
				// the events unsubscribed.
				if (!Model.IsNewPolicy
					&& Model.Policy == null)
				{
					_documentOperations?.ShowNoAccessView(this, true);
					return;
				}

				Model.PropertyChanged += OnModelPropertyChanged;
				Model.Policy.PropertyChanged += OnPolicyPropertyChanged;

				if (Model.IsNewPolicy &&
					!Model.IsReadonly)
				{
					SetFocus();
				}

				// The tab opens directly in edit mode only if the user may edit and the option is
				// enabled.
				if (Model.UserCanEdit &&
					OptionWpfHelper.EditTabAfterOpening)
				{
					Edit();
				}

				CheckPolicy();
			}

			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex);
			}
		}

		public void ActiveChanged(bool isActive)
		{
		}

		public void Refresh()
		{
		}

		// Identifies the tab as the view model type, an underscore and the policy id; it is null
		// for a missing policy or one with an empty id.
		public string DocumentId => Model?.Policy == null || Model.Policy.Id == Guid.Empty
			? null
			: $"{GetType()}_{Model.Policy.Id}";

		public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImagePolicyMulti");

		#endregion IDocumentBase

		public double Scale
		{
			get => _scale;
			set
			{
				_scale = value;
				RaisePropertyChanged(() => Scale);
			}
		}

		// Clicking only re-runs CheckPolicy.
		public DelegateCommand ClickCommand =>
			_clickCommand ??
			(_clickCommand = new DelegateCommand(CheckPolicy, false));
	}
}
