/*
 * Chooses the dashboard tab caption for a session from its options; the instance setup and refresh
 * methods do nothing.
 */
using PsrClientLayer.Handler;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
  public class NotificationDashboardModel
  {
    public NotificationDashboardModel()
    {
      Initialize();
    }

    public void Initialize()
    {

    }

    public void Refresh()
    {

    }

    public static string GetDisplayName(SessionId sessionId)
    {
      var session = HandlerManager.GetSession(sessionId);
      var option = session.OptionHandler;

      // The option is read on every call, so a changed setting shows in the next caption.
      if (!option.ShowModuleNameInDashboardTab)
      {
        return NotificationDashboardViewResource.Dashboard;
      }
      else
      {
        return NotificationDashboardViewResource.DashboardNotifications;
      }
    }
  }
}
