/*
 * Supplies the dashboard model, whose setup and refresh steps are empty, and chooses the dashboard
 * tab's caption from a per-session option.
 */
namespace PsrClientLayer.Models
{
    public class ApplicationsDashboardModel
    {
        public ApplicationsDashboardModel()
        {
            Initialize();
        }

        #region Method

        public void Initialize()
        {
        }

        public void Refresh()
        {
        }
        #endregion



        #region Static

        public static string GetDisplayName(PsrClientLayer.Handler.SessionId sessionId)
        {
            // If the session's option to show the module name is off, the plain dashboard text is
            // returned; otherwise the dashboard-applications text is returned.
            if (!PsrClientLayer.Handler.HandlerManager.GetSession(sessionId).OptionHandler.ShowModuleNameInDashboardTab)
                return AlleLio.Language.ApplicationsDashboardViewResource.Dashboard;

            return AlleLio.Language.ApplicationsDashboardViewResource.DashboardApplications;
        }

        #endregion
    }
}
