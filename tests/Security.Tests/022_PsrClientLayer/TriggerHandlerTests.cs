using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PsrClientLayer.Handler;
using PsrClientLib;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using Security.Tests.PsrServiceClientLayer;
using Security.Tests.SeltaTra;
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
            var uri = new Uri($"net.tcp://localhost:{WebSocketExchangeTests.FreePort()}/psrService/");
            var alertHost = new AlertHost();
            alertHost.Alerts.AddRange(alertsRead.Select(read => new JalrotorNotifyTriggerAlert { Id = Guid.NewGuid(), DataId = alertHost.DataId, Read = read }));
            var host = new ServiceHost(alertHost);
            host.AddServiceEndpoint(typeof(IAlertHost), new NetTcpBinding(SecurityMode.None), uri);
            host.Open();
            var connection = TestConnection.Create();
            try
            {
                typeof(Connection).GetMethod("InitializeOperations", TestConnection.Private).Invoke(connection, null);
                var client = new PsrServiceClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(uri));
                client.Open();
                TestConnection.Set(typeof(ClientConnectionBase), connection, "_psrService", client);
                var handlerType = typeof(SessionId).Assembly.GetType("PsrClientLayer.Handler.TriggerHandler");
                var handler = Activator.CreateInstance(handlerType, new SessionId("alerts"), connection);
                return (bool)handlerType.GetMethod("HasTriggerAlertUnread").Invoke(handler, new object[] { alertHost.DataId });
            }
            finally
            {
                connection.Dispose();
                host.Close();
            }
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
