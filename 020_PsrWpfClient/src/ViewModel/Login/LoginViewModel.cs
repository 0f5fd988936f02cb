using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.Models;
using BridaTix.ViewModel;
using ExceptionHelper = AlleLio.ExceptionHelper;

namespace PsrWpfClient.ViewModel.Login
{
    /// <summary>
    /// Login of the client: the shared login steps against the selected database profile, or the
    /// login data another client hands over. A finished login is reported through the callback.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private readonly Action<bool> _finished;

        public LoginViewModel(Action<bool> finished)
        {
            _finished = finished;
            LoginModel = new LoginModel();
            BaseLoginViewModel = new SharedLoginViewModelBase();
        }

        public LoginModel LoginModel { get; }

        public SharedLoginViewModelBase BaseLoginViewModel { get; }

        public void Prepare()
        {
            CreateCurrentSession();
            LoginModel.DatabaseProfiles.AddRange(LoginModel.LoadDatabaseProfiles());
            LoginModel.DatabaseProfiles.AddRange(LoginModel.LoadRegistryProfiles());
            Guid lastProfileId = LoginModel.LoadLastDatabaseProfile();
            LoginModel.UserNameOrProfileChanged += (sender, args) => LoginModel.InitializeViewModel(BaseLoginViewModel);
            // "/logindata db='NAME'; u='USER'" preselects the profile of that database and the user.
            LoginModel.SelectedDatabaseProfile = (App.Client.AutoSelectDatabaseAndUser ? LoginModel.DatabaseProfiles.FirstOrDefault(p => string.Equals(p.DatabaseName, App.Client.AutoSelectedDatabaseName, StringComparison.OrdinalIgnoreCase)) : null)
                ?? LoginModel.DatabaseProfiles.FirstOrDefault(p => p.Id == lastProfileId) ?? LoginModel.DatabaseProfiles.FirstOrDefault();
            LoginModel.InitializeFromProfile();
            if (App.Client.AutoSelectDatabaseAndUser && !string.IsNullOrEmpty(App.Client.AutoUserName))
            {
                LoginModel.UserName = App.Client.AutoUserName;
            }

            var authFlow = new AuthenticationFlow(new AuthenticationFlowConfig { AutoLogin = LoginModel.GetAutoLogonData() });
            BaseLoginViewModel.InitializeBaseLoginViewModel(authFlow, "WPFClient", OnLoginFinished,
                action => Application.Current.Dispatcher.Invoke(action),
                ex => App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex)),
                null, VersionHelper.GetClientVersionString(), App.Client.SessionId.ToString());
        }

        public void CheckAutologin()
        {
            if (App.Client.IgnoreAutoLogin || BaseLoginViewModel.GetAutoLogin() == null) return;

            App.Client.AutoLoggedIn = true;
            LoginModel.CreateProfileForAutoLogonData(BaseLoginViewModel.GetAutoLogin(), true);
            LoginModel.InitializeViewModel(BaseLoginViewModel);
            BaseLoginViewModel.ProceedIfAutologin = true;
            BaseLoginViewModel.ProceedIfLogout = true;
            BaseLoginViewModel.RestartLoginProcess();
        }

        public async Task LoginWithCredentialData(CredentialData credentialData)
        {
            try
            {
                App.Client.SessionId = new SessionId(credentialData.SessionId);
                CreateCurrentSession();
                LoginModel.CreateNewHandlerSessionFromCredentialData(credentialData);
                await FinishLogin(App.Client.SessionId);
            }
            catch (Exception ex)
            {
                App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex));
                Application.Current.Dispatcher.Invoke(() => _finished(false));
            }
        }

        private async void OnLoginFinished(AuthenticatedLoginData authData)
        {
            try
            {
                LoginModel.CreateNewHandlerSessionFromAuthenticationData(authData);
                App.Client.SessionId = new SessionId(authData.SessionId);
                App.Client.KeyHelper = authData.KeyHelper;
                App.Client.EncryptedUserpassword = authData.EncryptedPassword;
                await FinishLogin(App.Client.SessionId);
            }
            catch (Exception ex)
            {
                App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex));
                _finished(false);
            }
        }

        /// <summary>
        /// The client session of App.Client.SessionId, with the settings file, unless it exists.
        /// </summary>
        private static void CreateCurrentSession()
        {
            if (!CurrentSession.HasSession(App.Client.SessionId))
            {
                CurrentSession.CreateSession(ApplicationType.Wpf, App.Client.LoadSettings() ?? new ClientSettings(), App.Client.SaveSettings, App.Client.LoadSettings);
            }
        }

        private async Task FinishLogin(SessionId sessionId)
        {
            LoginModel.InitializeSession(sessionId);
            await LoginModel.LoginFinalize(sessionId);
            App.ServerFileVersion = MaintenanceHelper.GetServerFileVersion(sessionId)?.ToString();
            Application.Current.Dispatcher.Invoke(() => _finished(true));
        }
    }
}
