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
    /// Dialog content that runs the login flow of the current user in second-factor mode, so the
    /// user authenticates and then configures a new second factor;
    /// finished is called when the server accepted it, canceled when the user gives up.
    /// </summary>
    public class ManageSecondFactorViewModel : ViewModelBase, IDisposable
    {
        public ManageSecondFactorViewModel(Action finished, Action canceled)
        {
            Model = new ChangeSecondFactorModel();
            BaseLoginViewModel = new SharedLoginViewModelBase(true, false);
            Model.InitializeViewModel(BaseLoginViewModel);
            BaseLoginViewModel.LoginCanceled = canceled;
            BaseLoginViewModel.InitializeBaseLoginViewModel(new AuthenticationFlow(new AuthenticationFlowConfig()), "WPFClient",
                authData => finished(), action => Application.Current.Dispatcher.Invoke(action),
                ex => ExceptionNotificationHelper.ShowMessage(ex), null, VersionHelper.GetClientVersionString(),
                App.Client.SessionId.ToString(), AuthenticatorOperationMode.ChangeSecondFactor);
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
