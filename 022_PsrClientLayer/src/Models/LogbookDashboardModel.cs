/*
 * Picks the title for the logbook dashboard tab for a given session; the constructor calls
 * Initialize, whose body is empty.
 */
using PsrClientLayer.Handler;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
	public class LogbookDashboardModel
	{
		#region Constructor

		public LogbookDashboardModel()
        {
            Initialize();
        }

		#endregion

		#region Public methods

		public void Initialize()
		{
		}

		public void Refresh()
		{
		}

        public static string GetDisplayName(SessionId sessionId)
        {
            var ownOptionHandler = HandlerManager.GetSession(sessionId).OptionHandler;
            // When the session option to show the module name in dashboard tabs is on, the
            // logbook-specific title is used; otherwise the plain dashboard title is used.
            return ownOptionHandler.ShowModuleNameInDashboardTab ? LogbookDashboardViewResource.DashboardLogbook : LogbookDashboardViewResource.Dashboard;
        }

        #endregion
    }
}
