using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Help panel of the SSO configuration: the hint for the current step.
    /// </summary>
    public class SsoHelpViewModel : PsrViewModelBase
    {
        private string _helpText;

        public SsoHelpViewModel(string helpText)
        {
            _helpText = helpText;
        }

        public string HelpText
        {
            get => _helpText;
            set => SetProperty(ref _helpText, value, () => HelpText);
        }
    }
}
