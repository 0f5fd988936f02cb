using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using Security.Tests.PsrServiceClientLayer;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class TriggerHandlerTests
    {
        [ServiceContract(Name = "IPsrService")]
        public interface IAlertHost
        {
            [OperationContract(Action = "http://tempuri.org/IPsrService/GetTriggerAlerts", ReplyAction = "http://tempuri.org/IPsrService/GetTriggerAlertsResponse")]
            List<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter);

            [OperationContract(Action = "http://tempuri.org/IPsrService/CloseSession", ReplyAction = "http://tempuri.org/IPsrService/CloseSessionResponse")]
            void CloseSession();
        }

        /// <summary>
        /// Holds the entry's alerts and answers an active read-state condition as the filter names it.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class AlertHost : IAlertHost
        {
            public readonly Guid DataId = Guid.NewGuid();
            public readonly List<JalrotorNotifyTriggerAlert> Alerts = new List<JalrotorNotifyTriggerAlert>();

            public List<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter)
            {
                var readTypes = listFilter.FilterGroups.OfType<ListFilterGroupTriggerRead>()
                    .SelectMany(g => g.TriggerRead).Where(r => r.FilterActive == true).Select(r => r.ReadType).ToList();
                return Alerts.Where(a => a.DataId == listFilter.DataId)
                    .Where(a => readTypes.All(t => t == ListFilterObjectTriggerReadType.NoFilter || (t == ListFilterObjectTriggerReadType.Read) == a.Read))
                    .ToList();
            }

            public void CloseSession()
            {
            }
        }

        private static bool HasUnread(params bool[] alertsRead)
        {
            var alertHost = new AlertHost();
            alertHost.Alerts.AddRange(alertsRead.Select(read => new JalrotorNotifyTriggerAlert { Id = Guid.NewGuid(), DataId = alertHost.DataId, Read = read }));
            return TestConnection.Served<IAlertHost, bool>(alertHost, connection =>
            {
                var handlerType = typeof(SessionId).Assembly.GetType("PsrClientLayer.Handler.TriggerHandler");
                var handler = Activator.CreateInstance(handlerType, new SessionId("alerts"), connection);
                return (bool)handlerType.GetMethod("HasTriggerAlertUnread").Invoke(handler, new object[] { alertHost.DataId });
            });
        }

        [Fact]
        public void AnEntryWithOnlyReadAlertsHasNoUnreadAlert()
        {
            Assert.False(HasUnread(true, true));
        }

        [Fact]
        public void AnEntryWithAnUnreadAlertHasAnUnreadAlert()
        {
            Assert.True(HasUnread(false));
        }
    }
}
