using System;
using DevExpress.Mvvm;
using PsrClientLayer;
using AlleLio.Language;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.PasswordGenerator
{
    /// <summary>
    /// Generates passwords; the confirm action gets the chosen password, or "" when cancelled.
    /// Length and leet setting are kept per user.
    /// </summary>
    public class PasswordGeneratorViewModel : PsrViewModelBase
    {
        private const string OptionName = "PasswordGeneratorSettings";
        private readonly Action<string> _confirmAction;
        private readonly TorsaRo.PasswordGenerator _generator = new TorsaRo.PasswordGenerator();
        private PasswordGeneratorSettings _settings = new PasswordGeneratorSettings();
        private string _password;

        public PasswordGeneratorViewModel(Action<string> confirmAction, string confirmText)
        {
            _confirmAction = confirmAction;
            ConfirmText = confirmText;
            GenerateCommand = new DelegateCommand(Generate);
            ConfirmCommand = new DelegateCommand(() => _confirmAction?.Invoke(Password ?? ""));
            CancelCommand = new DelegateCommand(() => _confirmAction?.Invoke(""));
        }

        public string ConfirmText { get; }

        public int Length { get => _settings.Length; set { _settings.Length = value; RaisePropertyChanged(nameof(Length)); } }

        public bool UseLeet { get => _settings.UseLeet; set { _settings.UseLeet = value; RaisePropertyChanged(nameof(UseLeet)); } }

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                RaisePropertyChanged(nameof(Strength));
            }
        }

        public int Strength => _generator.CheckPasswordStrength(Password ?? "");

        public DelegateCommand GenerateCommand { get; }

        public DelegateCommand ConfirmCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public string GetTitle() => ExtrasViewResource.PasswordGeneratorTitle;

        public void Initialize()
        {
            _settings = OptionWpfHelper.GetObjectOption<PasswordGeneratorSettings>(OptionName, CurrentSession.User) ?? new PasswordGeneratorSettings();
            RaisePropertiesChanged(nameof(Length), nameof(UseLeet));
            Generate();
        }

        public void SaveConfiguration() => OptionWpfHelper.UpdateOptionObject(OptionName, null, _settings, CurrentSession.User.Id);

        private void Generate() => Password = _generator.GeneratePhoneticPassword(Length, 1, '~', UseLeet);

        public class PasswordGeneratorSettings
        {
            public int Length { get; set; } = 12;

            public bool UseLeet { get; set; }
        }
    }
}
