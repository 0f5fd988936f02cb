using System.Collections.ObjectModel;
using PsrSsoLib;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Direct insert panel of the SSO configuration: offers the optional items (password fields and
    /// the like) to insert into the selected input; closing reports whether an item was chosen.
    /// </summary>
    public class SsoDirectInsertViewModel : PsrViewModelBase
    {
        private SsoExecuteItem _selectedItem;
        private PsrDelegateCommand _insertCommand;
        private PsrDelegateCommand _cancelCommand;

        public event CloseCloseDirectEventHandler CloseDirectInsertView;

        public SsoDirectInsertViewModel(ObservableCollection<SsoExecuteItem> optionalItems)
        {
            OptionalItems = optionalItems ?? new ObservableCollection<SsoExecuteItem>();
        }

        public ObservableCollection<SsoExecuteItem> OptionalItems { get; }

        public SsoExecuteItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value, () => SelectedItem);
        }

        public PsrDelegateCommand InsertCommand => _insertCommand ??= new PsrDelegateCommand(() => Close(true));

        public PsrDelegateCommand CancelCommand => _cancelCommand ??= new PsrDelegateCommand(() => Close(false));

        private void Close(bool complete)
        {
            CloseDirectInsertView?.Invoke(this, new CloseDirectInsertViewEventArgs
            {
                CloseComplete = complete && SelectedItem != null,
                ConfigMode = SelectedItem?.Mode ?? default
            });
        }
    }
}
