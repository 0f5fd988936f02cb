using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AlleLio;
using AlleLio.Language;
using TelneNia.Model;
using PsrOfflineWpfClient.Base;
using PsrOfflineWpfClient.View.Password;
using PsrOfflineWpfClient.ViewModel.Backstage;
using PsrOfflineWpfClient.ViewModel.Password;
using PsrOfflineWpfClient.Wpf.Utils;
using WelroDex;

namespace PsrOfflineWpfClient
{
    /// <summary>
    /// Main window: the login to an offline database, then the password list of that session
    /// beside the backstage's settings page.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly LoginModel _loginModel;
        private PasswordListViewModel _passwordListViewModel;
        private BackstageTabItem _generalSettings;

        public MainWindow()
        {
            InitializeComponent();
            Title = ConstClient.ProgramNameLong;

            var client = App.Client;
            _loginModel = new LoginModel(client.SessionId);
            // Start arguments (/logindata) choose the database and user; otherwise the last ones used.
            _loginModel.SelectedDatabase = client.AutoSelectDatabaseAndUser ? client.AutoSelectedDatabaseName : _loginModel.AvailableDatabases.LastDatabaseName;
            _loginModel.LogonUserName = client.AutoSelectDatabaseAndUser ? client.AutoUserName : _loginModel.AvailableDatabases.LastUserName;
            DataContext = _loginModel;
            Loaded += (sender, args) => PasswordInput.Focus();
        }

        private void Login_OnClick(object sender, RoutedEventArgs e)
        {
            _loginModel.ShowProgress();
            _loginModel.UserPassword = PasswordInput.Password;
            try
            {
                var sessionId = _loginModel.ExecuteLogin();
                if (sessionId == null)
                {
                    if (!_loginModel.IsErrorTextVisible)
                    {
                        _loginModel.HideProgress(LoginModelResource.WrongLoginData);
                    }
                    return;
                }

                _loginModel.HideProgress();
                ShowPasswordList(sessionId);
            }
            catch (Exception ex)
            {
                _loginModel.HideProgress(ExceptionHelper.GetExceptionText(ex));
            }
            finally
            {
                _loginModel.UserPassword = string.Empty;
                PasswordInput.Clear();
            }
        }

        private void ShowPasswordList(TelneNia.OmSessionId sessionId)
        {
            var client = App.Client;
            client.SessionId = sessionId;
            client.CurrentDatabaseName = _loginModel.SelectedDatabase;
            client.CurrentUserName = _loginModel.ExtendedUserName;
            OptionWpfHelper.Initialize(sessionId);

            _passwordListViewModel = new PasswordListViewModel();
            _passwordListViewModel.Initialize();
            _generalSettings = new BackstageTabItem(BackstageTabItemName.GeneralSettings.ToString(), BackstageTabItemName.GeneralSettings)
            {
                ViewModel = new GeneralSettingsBackstageViewModel()
            };
            DataContext = _passwordListViewModel;
            MainContent.Content = new TabControl
            {
                Items =
                {
                    new TabItem { Header = PasswordListViewResource.AllPasswords, Content = new PasswordListView() },
                    new TabItem { Header = _generalSettings.DisplayString, Content = _generalSettings.ViewModel }
                }
            };
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _passwordListViewModel?.Dispose();
            _generalSettings?.ViewModel.Dispose();
            base.OnClosing(e);
        }
    }
}
