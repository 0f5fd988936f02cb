using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using ElnoTra;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.Models;
using BridaTix.ViewModel;
using ExceptionHelper = AlleLio.ExceptionHelper;

namespace PsrSsoClient.ViewModel
{
    /// <summary>
    /// Online login of the agent: the shared login steps against the selected database profile, or
    /// the login data another client hands over. Each finished login is reported through the callback.
    /// </summary>
    public class SsoLoginViewModel : ViewModelBase
    {
        private readonly Func<string> _getSessionId;
        private readonly Action<bool, OmConnectionBase, Guid> _finished;

        public SsoLoginViewModel(Func<string> getSessionId, Action<bool, OmConnectionBase, Guid> finished)
        {
            _getSessionId = getSessionId;
            _finished = finished;
            LoginModel = new LoginModel();
            BaseLoginViewModel = new SharedLoginViewModelBase();
        }

        public LoginModel LoginModel { get; }

        public SharedLoginViewModelBase BaseLoginViewModel { get; }

        public Task Prepare()
        {
            LoginModel.DatabaseProfiles.AddRange(LoginModel.LoadDatabaseProfiles());
            Guid lastProfileId = LoginModel.LoadLastDatabaseProfile();
            LoginModel.SelectedDatabaseProfile = LoginModel.DatabaseProfiles.FirstOrDefault(p => p.Id == lastProfileId) ?? LoginModel.DatabaseProfiles.FirstOrDefault();

            var authFlow = new AuthenticationFlow(new AuthenticationFlowConfig { AutoLogin = LoginModel.GetAutoLogonData() });
            BaseLoginViewModel.InitializeBaseLoginViewModel(authFlow, "SSOClient", OnLoginFinished,
                action => Application.Current.Dispatcher.Invoke(action),
                ex => App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex)),
                null, VersionHelper.GetClientVersionString(), _getSessionId());

            return Task.CompletedTask;
        }

        public void CheckAutologin()
        {
            if (App.Client.IgnoreAutoLogin || BaseLoginViewModel.GetAutoLogin() == null) return;

            BaseLoginViewModel.ProceedIfAutologin = true;
            BaseLoginViewModel.ProceedIfLogout = true;
            BaseLoginViewModel.RestartLoginProcess();
        }

        public async Task LoginWithCredentialData(CredentialData credentialData)
        {
            try
            {
                App.Client.UseNewSessionId(credentialData.SessionId);
                LoginModel.CreateNewHandlerSessionFromCredentialData(credentialData);
                await FinishLogin(new SessionId(credentialData.SessionId));
            }
            catch (Exception ex)
            {
                App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex));
                Application.Current.Dispatcher.Invoke(() => _finished(false, null, Guid.Empty));
            }
        }

        private async void OnLoginFinished(AuthenticatedLoginData authData)
        {
            try
            {
                LoginModel.CreateNewHandlerSessionFromAuthenticationData(authData);
                Base.SsoSession session = App.Client.Sessions.FirstOrDefault(s => s.SessionId == authData.SessionId);
                if (session != null) session.KeyHelper = authData.KeyHelper;

                await FinishLogin(new SessionId(authData.SessionId));
            }
            catch (Exception ex)
            {
                App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex));
                _finished(false, null, Guid.Empty);
            }
        }

        private async Task FinishLogin(SessionId sessionId)
        {
            LoginModel.InitializeSession(sessionId);
            await LoginModel.LoginFinalize(sessionId);
            Application.Current.Dispatcher.Invoke(() => _finished(true, null, LoginModel.SelectedDatabaseProfile?.Id ?? Guid.Empty));
        }
    }
}
