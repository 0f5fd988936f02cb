using System;
using System.Text.RegularExpressions;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Dialog content to try a regular expression against a sample text; Apply hands the pattern
    /// back through RegExConfigurationClose, Cancel closes without it.
    /// </summary>
    public class RegExCheckerViewModel : PsrViewModelBase
    {
        private string _pattern;
        private string _testText;

        public RegExCheckerViewModel(string pattern)
        {
            _pattern = pattern;
            ApplyCommand = new PsrDelegateCommand(() => Close(true));
            CancelCommand = new PsrDelegateCommand(() => Close(false));
        }

        public event CloseRegExConfigurationEventHandler RegExConfigurationClose;

        public bool ShowButtons { get; set; }

        public string Pattern
        {
            get => _pattern;
            set
            {
                SetProperty(ref _pattern, value, () => Pattern);
                RaisePropertyChanged(() => IsMatch);
            }
        }

        public string TestText
        {
            get => _testText;
            set
            {
                SetProperty(ref _testText, value, () => TestText);
                RaisePropertyChanged(() => IsMatch);
            }
        }

        /// <summary>
        /// False too while the pattern is not a valid regular expression.
        /// </summary>
        public bool IsMatch
        {
            get
            {
                try
                {
                    return Regex.IsMatch(TestText ?? string.Empty, Pattern ?? string.Empty);
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
        }

        public PsrDelegateCommand ApplyCommand { get; }

        public PsrDelegateCommand CancelCommand { get; }

        private void Close(bool apply)
        {
            RegExConfigurationClose?.Invoke(this, new RegExCloseEventArgs { CloseComplete = true, IsAppyed = apply, Pattern = Pattern });
        }
    }
}
