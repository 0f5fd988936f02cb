using System;
using PsrAuthenticationObjectLib.Authentication.Request;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Dialog content that runs the login flow of the current user in second-factor mode, so the
    /// user authenticates and then configures a new second factor;
    /// finished is called when the server accepted it, canceled when the user gives up.
    /// </summary>
    public class ManageSecondFactorViewModel : ChangeUserPasswordViewModel
    {
        public ManageSecondFactorViewModel(Action finished, Action canceled)
            : base(finished, canceled, AuthenticatorOperationMode.ChangeSecondFactor)
        {
        }
    }
}
