using System;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// A right request notification together with the data object whose rights were requested.
    /// </summary>
    public class ShowDataRightRequestModel : PsrModelBase
    {
        public ShowDataRightRequestModel(NotificationModel notification, JalrotorData data)
        {
            Notification = notification;
            Data = data;
        }

        public NotificationModel Notification { get; }

        public JalrotorData Data { get; }

        /// <summary>
        /// Type of the requested object; Unknown without one.
        /// </summary>
        public JalrotorEntityObjectType EntityType => Data?.DataType() ?? JalrotorEntityObjectType.EntityObjectTypeUnknown;

        public JalrotorContainer LoadContainer(Guid containerId)
        {
            return Session.ContainerHandler.GetContainer(containerId);
        }
    }
}
