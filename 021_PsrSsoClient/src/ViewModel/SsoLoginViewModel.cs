using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using ElnoTra;
using ElnoTra.Registry;
using JalrotorStringLib;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.Automatic;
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
            LoginModel.UserNameOrProfileChanged += (sender, args) => HandProfileToLogin();
            OfflineDatabases = OfflineDatabaseProfileList.LoadFromRegistry();
            SelectedOfflineDatabase = OfflineDatabases.LastDatabaseName;
            OfflineUserName = OfflineDatabases.LastUserName;
            AddDatabaseProfileCommand = new DelegateCommand(() => App.Client.ShowDatabaseProfileWindow(new DatabaseProfileSettings(), (profile, saved) =>
            {
                if (saved) LoginModel.AddDatabaseProfile(profile);
            }));
            EditDatabaseProfileCommand = new DelegateCommand(() => App.Client.ShowDatabaseProfileWindow(LoginModel.SelectedDatabaseProfile, (profile, saved) =>
            {
                if (!saved) return;
                LoginModel.ChangeDatabaseProfile(profile);
                HandProfileToLogin();
            }), () => LoginModel.CanChangeDatabaseProfile(LoginModel.SelectedDatabaseProfile));
            OfflineLoginCommand = new DelegateCommand(OfflineLogin);
        }

        public LoginModel LoginModel { get; }

        public SharedLoginViewModelBase BaseLoginViewModel { get; }

        public DelegateCommand AddDatabaseProfileCommand { get; }

        public DelegateCommand EditDatabaseProfileCommand { get; }

        /// <summary>
        /// The offline databases the offline client keeps; choosing one logs in to it instead of the server.
        /// </summary>
        public OfflineDatabaseProfileList OfflineDatabases { get; }

        public string SelectedOfflineDatabase { get; set; }

        public string OfflineUserName { get; set; }

        public string OfflinePassword { get; set; }

        public DelegateCommand OfflineLoginCommand { get; }

        public Task Prepare()
        {
            LoginModel.DatabaseProfiles.AddRange(LoginModel.LoadDatabaseProfiles());
            LoginModel.DatabaseProfiles.AddRange(LoginModel.LoadRegistryProfiles());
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
            AutoLogonData autoLogin = BaseLoginViewModel.GetAutoLogin();
            if (App.Client.IgnoreAutoLogin || autoLogin == null) return;

            LoginModel.CreateProfileForAutoLogonData(autoLogin, true);
            HandProfileToLogin();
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

        /// <summary>
        /// The shared login reads server, database and user from the base view model.
        /// </summary>
        private void HandProfileToLogin()
        {
            LoginModel.InitializeViewModel(BaseLoginViewModel);
            BaseLoginViewModel.UserName ??= LoginModel.SelectedDatabaseProfile?.LastUserName;
        }

        private void OfflineLogin()
        {
            try
            {
                // As the offline client's login: the connection checks the credentials and hands on its details.
                OmConnectionBase connection = OfflineDatabases.GetConnection(SelectedOfflineDatabase, OfflineUserName?.ToUpper(), JalrotorStringFunc.GetBytes(OfflinePassword ?? string.Empty));
                if (connection == null) return;

                OmDatabase.CloseConnection(connection);
                _finished(true, connection, Guid.Empty);
            }
            catch (Exception ex)
            {
                App.Client.ShowNotification(ExceptionHelper.GetExceptionText(ex));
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
