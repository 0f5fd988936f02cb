using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.ViewModel.Common;

namespace PsrOfflineWpfClient.ViewModel.Password
{
    /// <summary>
    /// Reading area and quick view of a password: its header, its fields and its footer.
    /// </summary>
    public class PasswordPreviewViewModel : PreviewViewModel<OmContainer>
    {
        private OmContainer _password;
        private OmContainerItem _selectedItem;

        public PasswordPreviewViewModel(OmContainer password = null)
        {
            DataHeaderViewModel = new DataHeaderViewModel(true);
            DataFooterViewModel = new DataFooterViewModel();
            ChangeData(password);
        }

        public OmContainer Password
        {
            get => _password;
            private set => SetProperty(ref _password, value, () => Password);
        }

        public OmContainerItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value, () => SelectedItem);
        }

        public override void ChangeData(OmContainer password)
        {
            Password = password;
            SelectedItem = null;
            DataHeaderViewModel.ChangeData(password);
            DataFooterViewModel.ChangeData(password);
        }

        public override void Dispose()
        {
            DataHeaderViewModel.Dispose();
            DataFooterViewModel.Dispose();
        }
    }
}
