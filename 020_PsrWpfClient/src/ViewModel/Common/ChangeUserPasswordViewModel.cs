using System;
using System.Windows;
using DevExpress.Mvvm;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrClientLayer.Models;
using PsrClientLib;
using PsrServiceClientLayer.Authentication;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Dialog content that runs the login flow of the current user again; the server then asks for
    /// the new password (a password configuration step of the flow);
    /// finished is called when the server accepted it, canceled when the user gives up.
    /// </summary>
    public class ChangeUserPasswordViewModel : ViewModelBase, IDisposable
    {
        public ChangeUserPasswordViewModel(Action finished, Action canceled) : this(finished, canceled, AuthenticatorOperationMode.Login)
        {
        }

        /// <summary>
        /// Runs the flow in the given mode (ManageSecondFactorViewModel uses the second-factor mode).
        /// </summary>
        protected ChangeUserPasswordViewModel(Action finished, Action canceled, AuthenticatorOperationMode mode)
        {
            Model = new ChangeSecondFactorModel();
            BaseLoginViewModel = new SharedLoginViewModelBase(true, false);
            Model.InitializeViewModel(BaseLoginViewModel);
            BaseLoginViewModel.LoginCanceled = canceled;
            BaseLoginViewModel.InitializeBaseLoginViewModel(new AuthenticationFlow(new AuthenticationFlowConfig()), "WPFClient",
                authData => finished(), action => Application.Current.Dispatcher.Invoke(action),
                ex => ExceptionNotificationHelper.ShowMessage(ex), null, VersionHelper.GetClientVersionString(),
                App.Client.SessionId.ToString(), mode);
            BaseLoginViewModel.RestartLoginProcess();
        }

        public ChangeSecondFactorModel Model { get; }

        public SharedLoginViewModelBase BaseLoginViewModel { get; }

        public void Dispose()
        {
            Model.Dispose();
        }
    }
}
