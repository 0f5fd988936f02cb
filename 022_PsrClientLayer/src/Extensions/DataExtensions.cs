/*
 * Extension methods on data objects that give their image, tell whether they can be protected, and
 * check what the current connection may do with them. Rights come from the session's RightHandler.
 * CheckRights and CanExport build on GetRights.
 */
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using System;
using System.Windows.Media;

namespace PsrClientLayer.Extensions
{
  public static class DataExtensions
  {
    public static ImageSource GetImage(this JalrotorData data)
    {
      return ImageResourceHelper.GetImageSource(data.GetImageName());
    }

    /// <summary>
    /// Only password items inside a container of type ContainerPassword qualify. A missing session
    /// or container gives false.
    /// </summary>
    public static bool IsProtectable(this JalrotorData data, SessionId sessionId)
    {
      JalrotorContainerItem containerItem = data as JalrotorContainerItem;
      if (containerItem == null || !containerItem.IsPasswordItem())
        return false;
      HandlerSession session = HandlerManager.GetSession(sessionId);
      if (session == null)
        return false;
      JalrotorContainer container = session.ContainerHandler.GetContainer(containerItem.ContainerId);
      return container != null && container.ContainerType == JalrotorContainerType.ContainerPassword;
    }

    public static Rights? GetRights(this JalrotorData data, SessionId sessionId)
    {
      return HandlerManager.GetSession(sessionId)?.RightHandler.GetCurrentConnectionDataRights(data.Id);
    }

    public static bool CheckRights(this JalrotorData data, SessionId sessionId, Rights rights)
    {
      if (data == null)
        return false;
      Rights? dataRights = data.GetRights(sessionId);
      // HasFlag needs every bit of rights, so asking for two combined rights fails when only one
      // is granted. Unknown rights give false.
      return dataRights.HasValue && dataRights.GetValueOrDefault().HasFlag(rights);
    }

    public static bool CanExport(this JalrotorData data, SessionId sessionId)
    {
      return data.CheckRights(sessionId, Rights.RightExport);
    }
  }
}
