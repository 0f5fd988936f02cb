/*
 * Backs a configurable message box. The constructor stores the caller's confirm, cancel and
 * decline callbacks and picks an icon and its visibility from a MessageBoxImage. It also builds a
 * list of DialogButton entries from a MessageBoxButton choice. Each button is bound to one of
 * three cached commands, and each command first runs CloseAction and then the matching callback.
 * Changing the Yes or No text or any of the four admin-right flags rebuilds the whole button list,
 * so the view has to observe DialogButtons itself. CloseAction is set from outside; while it is
 * null, the commands still run the callbacks but nothing closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using AlleRo;
using BridaTix.Dialogs;
using AlleLio.Language;

namespace BridaTix.ViewModel
{
	public class JalrotorMessageBoxBaseViewModel : ViewModelBase, IDisposable
	{
		#region Fields

		private readonly Action _confirmAction;
		private readonly Action _cancelAction;
		private readonly Action _declineAction;
		private readonly MessageBoxButton _messageBoxButtons;
		private Visibility _imageVisibility;
		private Action _closeAction;
		private double _maxWidth;
		private bool _yesRequireAdminRight;
		private bool _noRequireAdminRight;
		private bool _okRequireAdminRight;
		private bool _cancelRequireAdminRight;

		private ICommand _confirmCommand;
		private ICommand _declineCommand;
		private ICommand _cancelCommand;

		/// <summary>
		/// Default labels come from the resource class and can be replaced by SetYesText and
		/// SetNoText. Only the YesNo and YesNoCancel layouts use them.
		/// </summary>
		private string _yesText = JalrotorMessageBoxViewResource.Yes;
		private string _noText = JalrotorMessageBoxViewResource.No;

		#endregion

		#region Construction

		/// <summary>
		/// Leaves DialogButtons null and _messageBoxButtons at its default, MessageBoxButton.OK.
		/// Setting an admin-right flag on an instance made here therefore builds a single OK
		/// button.
		/// </summary>
		public JalrotorMessageBoxBaseViewModel()
		{
		}

		public JalrotorMessageBoxBaseViewModel(ViewModelBase viewModel, MessageBoxImage messageBoxImage, MessageBoxButton messageBoxButtons, string title, double uiScale, Action confirmAction = null, Action cancelAction = null, Action declineAction = null, double maxWidth = double.PositiveInfinity)
		{ //Sets JalrotorMessageBoxViewModel
			_confirmAction = confirmAction;
			_cancelAction = cancelAction;
			_declineAction = declineAction;
			_messageBoxButtons = messageBoxButtons;

			MessageBoxScale = uiScale;

			ViewModel = viewModel;
			Title = title;
			MaxWidth = maxWidth;
			ImageSource = GetImageSourceByMessageBoxImage(messageBoxImage);
			ImageVisibility = GetVisibilityByMessageBoxImage(messageBoxImage);

			// The collection must exist before CreateDialogButtons fills it. The commands are
			// created lazily on first access while the buttons are built.
			DialogButtons = new AddRangeObservableCollection<DialogButton>();
			CreateDialogButtons();
		}

		#endregion

		#region Methodes

		public void SetYesText(string text)
		{
			// Null or whitespace text is ignored, so the previous label stays. For example,
			// SetYesText("Save") on a YesNo box rebuilds the buttons as "Save" bound to
			// ConfirmCommand and the current No text bound to DeclineCommand.
			if (string.IsNullOrWhiteSpace(text))
				return;

			_yesText = text;
			CreateDialogButtons();
		}

		public void SetNoText(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return;

			_noText = text;
			CreateDialogButtons();
		}

		private void CreateDialogButtons()
		{
			if (DialogButtons == null)
				DialogButtons = new AddRangeObservableCollection<DialogButton>();

			// Clearing and re-adding replaces every entry, so a text or flag changed after display
			// shows up as new DialogButton objects. The commands are cached and stay the same
			// instances.
			DialogButtons.Clear();
			DialogButtons.AddRange(GetDialogButtonsByMessageBoxButtons(_messageBoxButtons));
		}

		private static ImageSource GetImageSource(string imageName)
		{
			if (string.IsNullOrWhiteSpace(imageName))
				return null;

			// FindResource throws when no resource has this key. A resource that is found but is
			// not an ImageSource yields null through the as cast.
			return Application.Current.FindResource(imageName) as ImageSource;
		}

		internal ImageSource GetImageSourceByMessageBoxImage(MessageBoxImage messageBoxImage)
		{
			// MessageBoxImage aliases share values (Error and Stop equal Hand, Warning equals
			// Exclamation, Information equals Asterisk), so they land on the same case.
			switch (messageBoxImage)
			{
				case MessageBoxImage.None:
					return null;
				case MessageBoxImage.Hand:
					return GetImageSource("ImageErrorSignal");
				case MessageBoxImage.Question:
					return GetImageSource("ImageHelp");
				case MessageBoxImage.Exclamation:
					return GetImageSource("ImageAttentionSignal");
				case MessageBoxImage.Asterisk:
					return GetImageSource("ImageInfo");
				default:
					return null;
			}
		}

		internal Visibility GetVisibilityByMessageBoxImage(MessageBoxImage messageBoxImage)
		{
			// Mirrors GetImageSourceByMessageBoxImage: the icon is visible for exactly the four
			// values that map to an image resource key.
			switch (messageBoxImage)
			{
				case MessageBoxImage.None:
					return Visibility.Collapsed;
				case MessageBoxImage.Hand:
					return Visibility.Visible;
				case MessageBoxImage.Question:
					return Visibility.Visible;
				case MessageBoxImage.Exclamation:
					return Visibility.Visible;
				case MessageBoxImage.Asterisk:
					return Visibility.Visible;
				default:
					return Visibility.Collapsed;
			}
		}

		internal DialogButton[] GetDialogButtonsByMessageBoxButtons(MessageBoxButton messageBoxButtons)
		{
			// In every layout that returns an array, the first button has IsDefault set. In YesNo
			// and YesNoCancel the No button carries IsCancel, and the YesNoCancel Cancel button
			// has no IsCancel. Unknown values give null instead of an array.
			switch (messageBoxButtons)
			{
				case MessageBoxButton.OK:
			return new[] { new DialogButton(JalrotorMessageBoxViewResource.Ok, ConfirmCommand, null) { IsDefault = true, RequireAdminRight = OkRequireAdminRight } };
				case MessageBoxButton.OKCancel:
					return new[] { new DialogButton(JalrotorMessageBoxViewResource.Ok, ConfirmCommand, null) { IsDefault = true, RequireAdminRight = OkRequireAdminRight },
						new DialogButton(JalrotorMessageBoxViewResource.Cancel, CancelCommand, null) { IsCancel = true, RequireAdminRight = CancelRequireAdminRight } };
				case MessageBoxButton.YesNo:
					return new[] { new DialogButton(_yesText, ConfirmCommand, null) { IsDefault = true, RequireAdminRight = YesRequireAdminRight },
						new DialogButton(_noText, DeclineCommand, null) { IsCancel = true, RequireAdminRight = NoRequireAdminRight } };
				case MessageBoxButton.YesNoCancel:
					return new[] { new DialogButton(_yesText, ConfirmCommand, null) { IsDefault = true, RequireAdminRight = YesRequireAdminRight },
						new DialogButton(_noText, DeclineCommand, null) { IsCancel = true, RequireAdminRight = NoRequireAdminRight },
						new DialogButton(JalrotorMessageBoxViewResource.Cancel, CancelCommand, null) { RequireAdminRight = CancelRequireAdminRight }};
				default:
					return null;
			}
		}

		private void Confirm()
		{
			// CloseAction runs before the callback, so a callback that opens another dialog does
			// so after the close step has already run.
			CloseAction?.Invoke();
			_confirmAction?.Invoke();
		}

		private void Decline()
		{
			CloseAction?.Invoke();
			_declineAction?.Invoke();
		}

		private void Cancel()
		{
			CloseAction?.Invoke();
			_cancelAction?.Invoke();
		}

		#endregion

		#region properties

		/// <summary>
		/// These are plain auto-properties that raise no change notification, so values assigned
		/// after the view binds are not pushed to it.
		/// </summary>
		public string Title { get; set; }
		public ViewModelBase ViewModel { get; set; }
		public ImageSource ImageSource { get; set; }

		public Visibility ImageVisibility
		{
			get { return _imageVisibility; }
			set { SetProperty(ref _imageVisibility, value, () => ImageVisibility); }
		}

		public double MessageBoxScale { get; set; }

		public Action CloseAction
		{
			get { return _closeAction; }
			set { SetProperty(ref _closeAction, value, () => CloseAction); }
		}

		public double MaxWidth
		{
			get { return _maxWidth; }
			set { SetProperty(ref _maxWidth, value, () => MaxWidth); }
		}

		/// <summary>
		/// Each admin-right setter rebuilds the buttons even when the value is unchanged, because
		/// CreateDialogButtons runs whatever SetProperty returns.
		/// </summary>
		public bool YesRequireAdminRight
		{
			get { return _yesRequireAdminRight; }
			set
			{
				SetProperty(ref _yesRequireAdminRight, value, () => YesRequireAdminRight);
				CreateDialogButtons();
			}
		}

		public bool NoRequireAdminRight
		{
			get { return _noRequireAdminRight; }
			set
			{
				SetProperty(ref _noRequireAdminRight, value, () => NoRequireAdminRight);
				CreateDialogButtons();
			}
		}

		public bool OkRequireAdminRight
		{
			get { return _okRequireAdminRight; }
			set
			{
				SetProperty(ref _okRequireAdminRight, value, () => OkRequireAdminRight);
				CreateDialogButtons();
			}
		}

		public bool CancelRequireAdminRight
		{
			get { return _cancelRequireAdminRight; }
			set
			{
				SetProperty(ref _cancelRequireAdminRight, value, () => CancelRequireAdminRight);
				CreateDialogButtons();
			}
		}

		/// <summary>
		/// Created once on first access and then cached, so every rebuilt button of the same role
		/// shares one command instance.
		/// </summary>
		public ICommand ConfirmCommand => _confirmCommand ?? (_confirmCommand = new DelegateCommand(Confirm));

		public ICommand DeclineCommand => _declineCommand ?? (_declineCommand = new DelegateCommand(Decline));

		public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel));

		/// <summary>
		/// CreateDialogButtons fills whatever collection is assigned here and creates a new one
		/// only when this is null.
		/// </summary>
		public AddRangeObservableCollection<DialogButton> DialogButtons { get; set; }

		#endregion

		public void Dispose()
		{
		}
	}
}
