using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using AlleLio;
using AlleLio.Language;
using BridaTix.Helpers;
using BridaTix.Windows;

namespace BridaTix.ViewModel {
    public class InfoAboutViewModel : ViewModelBase {
        private readonly Action _closeAction;
        private readonly string _defaultWebBrowserOption;
        private string _thirdPartyLicensesFile;
        private bool _isLightClient;
        private string _version;
        private string _copyright;
        private string _applicationName;
        private bool _isThirdPartyLicensesFileAvailable;

        /// <summary>
        /// Starts at 1; Show112017 is the only code here that changes it, and it sets 280.
        /// </summary>
        private int _x_112017 = 1;

        public int x_112017 {
            get => _x_112017;
            set => SetProperty(ref _x_112017, value, () => x_112017);
        }

        public string Version {
            get => _version;
            set => SetProperty(ref _version, value, () => Version);
        }

        public string Copyright {
            get => _copyright;
            set => SetProperty(ref _copyright, value, () => Copyright);
        }

        public string ApplicationName {
            get => _applicationName;
            set => SetProperty(ref _applicationName, value, () => ApplicationName);
        }

        public bool IsThirdPartyLicensesFileAvailable {
            get => _isThirdPartyLicensesFileAvailable;
            set => SetProperty(ref _isThirdPartyLicensesFileAvailable, value, () => IsThirdPartyLicensesFileAvailable);
        }

        /// <summary>
        /// Picks one of two resource entries by the flag given to the constructor; no change
        /// notification is raised because the flag is only set there.
        /// </summary>
        public string HelpUrl => _isLightClient ? InfoAboutWindowResource.LightHelpUrl : InfoAboutWindowResource.HelpUrl;

        #region Commands

        private DelegateCommand<string> _openUrlCommand;
        private DelegateCommand _closeCommand;
        private DelegateCommand<MouseButtonEventArgs> _showDebugCommand;
        private DelegateCommand<MouseWheelEventArgs> _show112017DebugCommand;
        private DelegateCommand _showThirdPartyLicensesCommand;

        public DelegateCommand<string> OpenUrlCommand => _openUrlCommand ?? (_openUrlCommand = new DelegateCommand<string>(OpenUrl));

        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() => _closeAction?.Invoke()));

        public DelegateCommand<MouseButtonEventArgs> ShowDebugCommand => _showDebugCommand ??
                                                                         (_showDebugCommand = new DelegateCommand<MouseButtonEventArgs>(ShowDebugWindow));

        public DelegateCommand<MouseWheelEventArgs> Show112017Command => _show112017DebugCommand ??
                                                                         (_show112017DebugCommand = new DelegateCommand<MouseWheelEventArgs>(
                                                                              Show112017));

        public DelegateCommand ShowThirdPartyLicensesCommand => _showThirdPartyLicensesCommand ??
                                                                (_showThirdPartyLicensesCommand = new DelegateCommand(ShowThirdPartyLicenses));
        #endregion

        public InfoAboutViewModel(Action closeAction, string defaultWebBrowserOption, bool isLightClient = false) {
            _closeAction = closeAction;
            // A null option becomes an empty string before it is passed on to
            // WebBrowserHelperBase.
            _defaultWebBrowserOption = defaultWebBrowserOption ?? string.Empty;
            _isLightClient = isLightClient;
            // Runs during construction, so the bound properties are filled before the view reads
            // them.
            InitializeFromAssembly();
        }

        private void InitializeFromAssembly() {
            var assembly = Assembly.GetEntryAssembly();
            var version = string.Empty;

            AssemblyFileVersionAttribute productVersionAttribute = null;
            var productVersionArray = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            // Only the first attribute of each type is read; with no file-version attribute,
            // version stays empty.
            if (productVersionArray.Length > 0) {
                productVersionAttribute = productVersionArray[0] as AssemblyFileVersionAttribute;
            }

            if (productVersionAttribute != null) {
                version = productVersionAttribute.Version;
            }

            var assemblyName = assembly.GetName();
            // Example: an assembly named App with no file-version attribute yields "App: ".
            Version = assemblyName.Name + ": " + version;

            AssemblyProductAttribute productAttribute = null;
            var productArray = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (productArray.Length > 0) {
                productAttribute = productArray[0] as AssemblyProductAttribute;
            }

            if (productAttribute != null) {
                ApplicationName = productAttribute.Product;
            }

            AssemblyCopyrightAttribute copyrightAttribute = null;
            var copyRightArray = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (copyRightArray.Length > 0) {

                copyrightAttribute = copyRightArray[0] as AssemblyCopyrightAttribute;
            }

            if (copyrightAttribute != null) {
                Copyright = copyrightAttribute.Copyright;
            }

            // The file is expected in the entry assembly's folder; whether it exists is checked
            // once here and again on each open.
            _thirdPartyLicensesFile = Path.Combine(Path.GetDirectoryName(assembly.Location), "Third-Party Licenses.txt");
            IsThirdPartyLicensesFileAvailable = File.Exists(_thirdPartyLicensesFile);
        }

        private void OpenUrl(string url) {
            // Null, empty or whitespace URLs do nothing.
            if (string.IsNullOrWhiteSpace(url)) {
                return;
            }

            try {
                WebBrowserHelperBase.OpenUrlInWebBrowser(url, _defaultWebBrowserOption);
            } catch (Exception exception) {
                // A failure to launch the browser is shown as a warning dialog and does not
                // propagate out of the command.
                JalrotorMessageBoxHelper.ShowDialog(ExceptionHelper.GetExceptionText(exception), ExceptionResource.WarningTitle, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        private void ShowDebugWindow(MouseButtonEventArgs e) {
            // Only a double-click opens the window; single and triple clicks are ignored. Each
            // double-click creates another non-modal window.
            if (e.ClickCount != 2) {
                return;
            }

            DebugLogWindow debugLogWindow = new DebugLogWindow();
            debugLogWindow.Show();
        }

        private void Show112017(MouseWheelEventArgs e) {
            // IsKeyToggled reports each key's toggle state, not whether it is held down, so C, S
            // and T must all be toggled when the wheel turns.
            if (Keyboard.IsKeyToggled(Key.C) && Keyboard.IsKeyToggled(Key.S) && Keyboard.IsKeyToggled(Key.T)) {
                x_112017 = 280;
            }
        }

        private void ShowThirdPartyLicenses() {
            // Checked again because the file may have been removed since construction; only an
            // existing path is handed to Process.Start.
            if (!File.Exists(_thirdPartyLicensesFile)) {
                return;
            }

            System.Diagnostics.Process.Start(_thirdPartyLicensesFile);
        }
    }
}
