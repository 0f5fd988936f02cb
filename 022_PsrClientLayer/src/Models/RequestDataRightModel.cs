/*
 * Holds the target of a data-right request and passes it to the session. The option handler says
 * whether a request reason is enabled, and the right handler receives the request.
 */
using System;
using AlleRo;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class RequestDataRightModel : PsrModelBase
    {
        private bool _reasonRequired;

        public RequestDataRightModel(Guid dataId, JalrotorEntityObjectType entityType, string externalLink)
        {
            DataId = dataId;
            EntityType = entityType;
            ExternalLink = externalLink;
        }

        public bool LoadEnableRequestDataRightReason()
        {
            return Session.OptionHandler.EnableRequestDataRightReason;
        }

        /// <summary>
        /// Only DataId and EntityType are sent; ReasonRequired and ExternalLink are not passed
        /// along.
        /// </summary>
        public void RequestDataRight()
        {
            Session.RightHandler.RequestDataRight(DataId, EntityType);
        }

        public Guid DataId { get; }
        public JalrotorEntityObjectType EntityType { get; }

        public bool ReasonRequired
        {
            get => _reasonRequired;
            set => SetProperty(ref _reasonRequired, value);
        }

        public string ExternalLink { get; }
    }
}
