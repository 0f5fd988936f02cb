using System;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// Automatic logon of this windows user: it may be set up when the user right ConfigureAutologin
    /// allows it, and is stored per windows user.
    /// </summary>
    public static class AutoLogonWpfHelper
    {
        public static bool UserCanUseAutoLogon(SessionId sessionId) => OptionHelper.GetInstance(sessionId).GetBoolOption("ConfigureAutologin");

        public static bool HasAutoLogonConfigured() => AutoLogonUtils.HasAutoLogonConfigured();

        /// <summary>
        /// False when storing failed; the error is shown.
        /// </summary>
        public static bool ConfigureAutoLogon()
        {
            try
            {
                AutoLogonUtils.ConfigureAutoLogon(App.Client.SessionId);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// False when no automatic logon was set up.
        /// </summary>
        public static bool RemoveAutologon()
        {
            if (!AutoLogonUtils.HasAutoLogonConfigured())
                return false;
            AutoLogonUtils.RemoveAutoLogon();
            return true;
        }
    }
}
