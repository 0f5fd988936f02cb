using System;
using System.ServiceModel;
using PsrClientLayer.Handler;
using PsrClientLib;
using QuaveVia.PsrService;
using Security.Tests.PsrServiceClientLayer;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class RightHandlerTests
    {
        [ServiceContract(Name = "IPsrService")]
        public interface IRightHost
        {
            [OperationContract(Action = "http://tempuri.org/IPsrService/GetLegitimateDataRight", ReplyAction = "http://tempuri.org/IPsrService/GetLegitimateDataRightResponse")]
            JalrotorDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights);

            [OperationContract(Action = "http://tempuri.org/IPsrService/CloseSession", ReplyAction = "http://tempuri.org/IPsrService/CloseSessionResponse")]
            void CloseSession();
        }

        /// <summary>
        /// Holds one entry: the user may read the data, nothing more.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        public class RightHost : IRightHost
        {
            public readonly Guid DataId = Guid.NewGuid();

            public JalrotorDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights)
            {
                if (dataId != DataId || legitimateId != Guid.Empty || (Rights.RightRead & rights) != rights)
                    return null;
                return new JalrotorDataRight { DataId = dataId, LegitimateId = legitimateId, Rights = Rights.RightRead, RightKey = new byte[] { 1 } };
            }

            public void CloseSession()
            {
            }
        }

        private static JalrotorDataRight Ask(string method, Rights rights)
        {
            var rightHost = new RightHost();
            return TestConnection.Served<IRightHost, JalrotorDataRight>(rightHost, connection =>
            {
                connection.GetUserKey = () => new UserKey(Guid.Empty, new JalrotorRsa());
                var handlerType = typeof(SessionId).Assembly.GetType("PsrClientLayer.Handler.RightHandler");
                var handler = Activator.CreateInstance(handlerType, new SessionId("rights"), connection);
                return (JalrotorDataRight)handlerType.GetMethod(method).Invoke(handler, new object[] { rightHost.DataId, rights });
            });
        }

        [Fact]
        public void TheSessionDataRightIsLookedUpWithTheRequestedRight()
        {
            var right = Ask("GetCurrentSessionDataRight", Rights.RightRead);

            Assert.NotNull(right);
            Assert.Equal(Rights.RightRead, right.Rights);
        }

        [Fact]
        public void TheSessionDataRightWithRightKeyIsLookedUpWithTheRequestedRight()
        {
            var right = Ask("GetCurrentSessionDataRightWithRightKey", Rights.RightRead);

            Assert.NotNull(right?.RightKey);
        }
    }
}
