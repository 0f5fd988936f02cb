using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using PsrClientLib;
using PsrMaintenanceServiceLayer;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrServiceClientLayer
{
    public class ConnectionRetryTests
    {
        private static Exception ConnectionReset()
        {
            return new CommunicationException("reset", new IOException("io",
                new CommunicationException("inner", new SocketException((int)SocketError.ConnectionReset))));
        }

        /// <summary>
        /// Runs PsrServiceOperation; the health check before each attempt hands the connection an open
        /// client again, as the real one would be rebuilt after a reset.
        /// </summary>
        private static (Exception thrown, int attempts) Run(Func<Exception> failure)
        {
            var connection = TestConnection.Create();
            try
            {
                var checker = new HealthStatus("127.0.0.1", "TestDb", () =>
                {
                    TestConnection.Set(typeof(ClientConnectionBase), connection, "_psrService", TestConnection.OpenClient());
                    return null;
                });
                typeof(Connection).GetProperty(nameof(Connection.HealthStatusChecker)).SetValue(connection, checker);

                int attempts = 0;
                Func<PsrServiceClient, int> call = client => { attempts++; throw failure(); };
                MethodInfo operation = typeof(Connection).GetMethods(TestConnection.Private)
                    .Single(m => m.Name == "PsrServiceOperation" && m.IsGenericMethod).MakeGenericMethod(typeof(int));

                var thrown = Assert.Throws<TargetInvocationException>(() => operation.Invoke(connection, new object[] { call }));
                return (thrown.InnerException, attempts);
            }
            finally
            {
                connection.Dispose();
            }
        }

        [Fact]
        public void AConnectionResetIsTriedFiveTimesThenThrown()
        {
            var (thrown, attempts) = Run(ConnectionReset);

            Assert.Equal(5, attempts);
            Assert.IsType<SocketException>(thrown.InnerException.InnerException.InnerException);
        }

        [Fact]
        public void OtherCommunicationErrorsAreNotRetried()
        {
            var (thrown, attempts) = Run(() => new CommunicationException("down", new IOException("io")));

            Assert.Equal(1, attempts);
            Assert.Equal("down", thrown.Message);
        }
    }
}
