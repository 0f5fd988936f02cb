/*
 * Backs a generic input dialog: a title, a description, one or two edited values with error texts,
 * and buttons built from a `MessageBoxButton` choice. The hosting dialog supplies `ConfirmAction`,
 * `CancelAction`, `DeclineAction` and `CloseAction`, and the commands call them. Confirm runs its
 * action and closes only when the constructor's `close` flag was true, while cancel and decline
 * always close. Change callbacks on the values are forwarded into a `DateTimeSpanValue` when one
 * is held, so edits inside a date range report through the same callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using BridaTix.Dialogs;
using BridaTix.Enums;
using BridaTix.Interfaces;

namespace BridaTix.ViewModel
{
    public class EditViewModel : ViewModelBase, IDialogButtons, IMessageBoxCustomContent
    {
        /// <summary>
        /// When false, `Confirm` runs `ConfirmAction` but leaves the dialog open; `Cancel` and
        /// `Decline` close regardless.
        /// </summary>
        private readonly bool _close;
        private string _title;
        private string _description;
        private object _value;
        private object _secondValue;
        private string _valueError;
        private string _secondValueError;
        private string _infoText;
        private string _errorText;
        private Visibility _errorTextVisibility;
        private double _scale;

        /// <summary>
        /// Default input width, used until a caller assigns `InputWidth`.
        /// </summary>
        private double _inputWidth = 400;

        private Action<object> _valueChanged;

        private Action<object> _secondValueChanged;

        private List<string> _searchHistory;

        private string _additionalToolTip;

        private ImageSource _additionalImageSource;

        private DelegateCommand _confirmCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _declineCommand;
        private DelegateCommand _fileDialogCommand;
        private DelegateCommand _folderDialogCommand;
        private DelegateCommand _additionalCommand;

        private Action _confirmAction;
        private Action _cancelAction;
        private Action _declineAction;
        private Action _closeAction;

        /// <summary>
        /// Convenience overload that fixes `scale` at 1.
        /// </summary>
        public EditViewModel(string desc, EditType type, object defaultValue, string title, bool close)
            : this(desc, type, defaultValue, title, 1, close)
        {
        }

        public EditViewModel(string desc, EditType type, object defaultValue, string title, double scale, bool close = true)
        {
            // A blank or null title is rejected with an exception before any field is set.
            if (string.IsNullOrWhiteSpace(title))
            {
                throw new NotSupportedException("Der Titel muss gesetzt werden!");
            }

            _close = close;
            _scale = scale;
            this._description = desc;
            this._title = title;

            DisplayName = desc;
            EditType = type;
            // Written to the field rather than through `Value`, so the default value raises no
            // change notification and calls no `ValueChanged` callback.
            this._value = defaultValue;

            _errorTextVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Defaults to 255. This class only exposes the limit and does not enforce it itself.
        /// </summary>
        public int MaxLength { get; set; } = 255;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, () => Title);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value, () => Description);
        }

        public object Value
        {
            get => _value;
            set
            {
                // `SetProperty` returns true only when the value actually changed, so assigning an
                // equal value does not call `ValueChanged`.
                if (SetProperty(ref _value, value, nameof(Value)))
                {
                    ValueChanged?.Invoke(_value);
                }
            }
        }

        public object SecondValue
        {
            get => _secondValue;
            set
            {
                if (SetProperty(ref _secondValue, value, () => SecondValue))
                {
                    SecondValueChanged?.Invoke(_secondValue);
                }
            }
        }

        public string ValueError
        {
            get => _valueError;
            set => SetProperty(ref _valueError, value, () => ValueError);
        }

        public string SecondValueError
        {
            get => _secondValueError;
            set => SetProperty(ref _secondValueError, value, () => SecondValueError);
        }

        public string DisplayName { get; }

        public EditType EditType { get; }

        public string InfoText
        {
            get => _infoText;
            set => SetProperty(ref _infoText, value, nameof(InfoText));
        }

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value, nameof(ErrorText));
        }

        public Visibility ErrorTextVisibility
        {
            get => _errorTextVisibility;
            set => SetProperty(ref _errorTextVisibility, value, nameof(ErrorTextVisibility));
        }

        public double Scale
        {
            get => _scale;
            set => SetProperty(ref _scale, value, nameof(Scale));
        }

        public double InputWidth
        {
            get => _inputWidth;
            set => SetProperty(ref _inputWidth, value, () => InputWidth);
        }

        /// <summary>
        /// The callback is also handed to a `DateTimeSpanValue` held in `Value`, so edits to either
        /// date call it with the range object. This happens only for the value present when the
        /// callback is set. A range assigned to `Value` afterwards does not receive it, so set
        /// `Value` first.
        /// </summary>
        public Action<object> ValueChanged
        {
            get => _valueChanged;
            set
            {
                _valueChanged = value;
                if (Value is DateTimeSpanValue rangeValue)
                {
                    rangeValue.ValueChanged = value;
                }
            }
        }

        /// <summary>
        /// Same forwarding as `ValueChanged`, applied to `SecondValue` and its own callback.
        /// </summary>
        public Action<object> SecondValueChanged
        {
            get => _secondValueChanged;
            set
            {
                _secondValueChanged = value;
                if (SecondValue is DateTimeSpanValue rangeValue)
                {
                    rangeValue.ValueChanged = value;
                }
            }
        }

        public List<string> SearchHistory
        {
            get => _searchHistory;
            set => SetProperty(ref _searchHistory, value, nameof(SearchHistory));
        }

        public string AdditionalToolTip
        {
            get => _additionalToolTip;
            set => SetProperty(ref _additionalToolTip, value, nameof(AdditionalToolTip));
        }

        public ImageSource AdditionalImageSource
        {
            get => _additionalImageSource;
            set => SetProperty(ref _additionalImageSource, value, "AdditionalImageSource");
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Rebuilds `DialogButtons` for the chosen layout. In every layout the first button runs
        /// `ConfirmCommand` and is the default button.
        /// </summary>
        public void SetButtons(MessageBoxButton messageBoxButton)
        {
            switch (messageBoxButton)
            {
                case MessageBoxButton.OK:
                    DialogButtons = new ObservableCollection<DialogButton>
                    {
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Ok, ConfirmCommand,
                            null)
                        {
                            IsDefault = true,
                        }
                    };
                    break;
                case MessageBoxButton.OKCancel:
                    DialogButtons = new ObservableCollection<DialogButton>
                    {
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Ok, ConfirmCommand,
                            null)
                        {
                            IsDefault = true,
                        },
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Cancel, CancelCommand,
                            null)
                        {
                            IsCancel = true,
                        }
                    };
                    break;
                // Here the No button carries `IsCancel`, so the cancel path of this layout runs
                // `Decline` rather than `Cancel`.
                case MessageBoxButton.YesNo:
                    DialogButtons = new ObservableCollection<DialogButton>
                    {
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Yes, ConfirmCommand,
                            null)
                        {
                            IsDefault = true,
                        },
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.No, DeclineCommand,
                            null)
                        {
                            IsCancel = true,
                        }
                    };
                    break;
                // No has neither flag in this layout. Cancel carries `IsCancel` and runs
                // `CancelCommand`.
                case MessageBoxButton.YesNoCancel:
                    DialogButtons = new ObservableCollection<DialogButton>
                    {
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Yes, ConfirmCommand,
                            null)
                        {
                            IsDefault = true,
                        },
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.No, DeclineCommand,
                            null),
                        new DialogButton(AlleLio.Language.JalrotorMessageBoxViewResource.Cancel, CancelCommand,
                            null)
                        {
                            IsCancel = true,
                        }
                    };
                    break;
            }
        }
        void OpenFileDialog()
        {
            // The dialog's result goes through the `Value` setter, so `ValueChanged` fires when it
            // differs from the current value.
            Value = FileDialogs.OpenSelectFileDialog();
        }

        void OpenFolderDialog()
        {
            Value = FileDialogs.OpenSelectFolderDialog();
        }

        /// <summary>
        /// `ConfirmAction` runs before the close, so it can still read `Value` and `SecondValue`
        /// while the dialog is open.
        /// </summary>
        void Confirm()
        {
            ConfirmAction?.Invoke();
            if (_close)
            {
                CloseAction?.Invoke();
            }
        }

        /// <summary>
        /// Confirm is disabled exactly while the error text is visible; any other visibility
        /// enables it.
        /// </summary>
        bool ConfirmEnabled()
        {
            return ErrorTextVisibility != Visibility.Visible;
        }

        /// <summary>
        /// Runs the caller's cancel handling first, then closes the dialog unconditionally.
        /// </summary>
        void Cancel()
        {
            CancelAction?.Invoke();
            CloseAction?.Invoke();
        }

        void Decline()
        {
            DeclineAction?.Invoke();
            CloseAction?.Invoke();
        }

        /// <summary>
        /// Each command is created on first access and cached, so the view always binds to the same
        /// instance.
        /// </summary>
        public DelegateCommand ConfirmCommand => _confirmCommand ?? (_confirmCommand = new DelegateCommand(Confirm, ConfirmEnabled));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(Cancel));

        public DelegateCommand DeclineCommand => _declineCommand ?? (_declineCommand = new DelegateCommand(Decline));

        public DelegateCommand FileDialogCommand => _fileDialogCommand ?? (_fileDialogCommand = new DelegateCommand(OpenFileDialog));

        public DelegateCommand FolderDialogCommand => _folderDialogCommand ?? (_folderDialogCommand = new DelegateCommand(OpenFolderDialog));

        /// <summary>
        /// Null unless a caller assigns one; unlike the other commands it is not created here.
        /// </summary>
        public DelegateCommand AdditionalCommand
        {
            get => _additionalCommand;
            set => SetProperty(ref _additionalCommand, value, "AdditionalCommand");
        }
        /// <summary>
        /// Plain auto-property without change notification; it is filled by `SetButtons`.
        /// </summary>
        public ObservableCollection<DialogButton> DialogButtons { get; set; }
        public Action ConfirmAction
        {
            get => _confirmAction;
            set => SetProperty(ref _confirmAction, value, "ConfirmAction");
        }
        public Action CancelAction
        {
            get => _cancelAction;
            set => SetProperty(ref _cancelAction, value, "CancelAction");
        }
        public Action DeclineAction
        {
            get => _declineAction;
            set => SetProperty(ref _declineAction, value, "DeclineAction");
        }
        /// <summary>
        /// Provided by whatever hosts the dialog. If it is null, the commands run their actions but
        /// nothing closes.
        /// </summary>
        public Action CloseAction
        {
            get => _closeAction;
            set => SetProperty(ref _closeAction, value, "CloseAction");
        }
    }
}
