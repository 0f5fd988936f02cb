using System.Collections.ObjectModel;
using PsrSsoLib;
using PsrSsoServiceLib;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Script editor of the SSO configuration: the editor level, the optional items the steps can
    /// use and the window the user clicked as the script's target.
    /// </summary>
    public class ScriptViewModel : PsrViewModelBase
    {
        private ScriptModes _scriptMode = ScriptModes.ScriptModeSimple;
        private User32Window _selectedWindow;

        public ScriptViewModel(ObservableCollection<SsoExecuteItem> optionalItems)
        {
            OptionalItems = optionalItems ?? new ObservableCollection<SsoExecuteItem>();
        }

        public ObservableCollection<SsoExecuteItem> OptionalItems { get; }

        public ScriptModes ScriptMode
        {
            get => _scriptMode;
            set => SetProperty(ref _scriptMode, value, () => ScriptMode);
        }

        public User32Window SelectedWindow
        {
            get => _selectedWindow;
            private set => SetProperty(ref _selectedWindow, value, () => SelectedWindow);
        }

        public void OnWindowHandleClicked(User32Window window)
        {
            SelectedWindow = window;
        }
    }
}
