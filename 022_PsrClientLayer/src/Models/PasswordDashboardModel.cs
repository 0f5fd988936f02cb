/*
 * Picks the localized title for the passwords dashboard tab from a per-session option, through a
 * static lookup that needs no model instance.
 */
using DevExpress.Mvvm;
using PsrClientLayer.Handler;
using PsrClientLib;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
    public class PasswordDashboardModel
    {
        #region Init
        public PasswordDashboardModel()
        {
            Initialize();
        }

        #region Init
        public void Initialize()
        {
        }
        #endregion
        #endregion
        public void Refresh()
        {
        }

        public static string GetDisplayName(SessionId sessionId)
        {
            HandlerSession clientHandle = HandlerManager.GetSession(sessionId);
            // If the session's option asks for module names in tab titles, the passwords-specific
            // label is returned; otherwise the generic dashboard label is.
            if(clientHandle.OptionHandler.ShowModuleNameInDashboardTab) return PasswordDashboardViewResource.DashboardPasswords;
            else return PasswordDashboardViewResource.Dashboard;
        }
    }
}
