using PsrClientLayer.Handler;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
    public class DocumentDashboardModel
    {
        /// <summary>
        /// Static, so the tab title can be built from the session id alone, with no model instance.
        /// </summary>
        public static string GetDisplayName(SessionId sessionId)
        {
            var clientHandle = HandlerManager.GetSession(sessionId);
            if (clientHandle.OptionHandler.ShowModuleNameInDashboardTab) return DocumentDashboardViewResource.DashboardDocuments;
            else return DocumentDashboardViewResource.Dashboard;
        }
    }
}
