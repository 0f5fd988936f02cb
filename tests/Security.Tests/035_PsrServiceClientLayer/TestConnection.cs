using System;
using System.Reflection;
using System.ServiceModel;
using PsrClientLib;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using QuaveVia.PsrService;
using Security.Tests.SeltaTra;

namespace Security.Tests.PsrServiceClientLayer
{
    /// <summary>
    /// Connection.CreateConnection needs the server (health check, user id); its private constructor
    /// builds the same object without it. Mono's WCF lacks the message security the real clients use,
    /// so an open http client takes the place of the service client.
    /// </summary>
    internal static class TestConnection
    {
        internal const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        internal static Connection Create()
        {
            return (Connection)Activator.CreateInstance(typeof(Connection), Private, null,
                new object[] { "127.0.0.1", new ClientSideCertificateValidation(), "TestDb", "alice", "Test", null }, null);
        }

        /// <summary>
        /// An http channel opens without reaching a server.
        /// </summary>
        internal static PsrServiceClient OpenClient()
        {
            var client = new PsrServiceClient(new BasicHttpBinding(), new EndpointAddress("http://127.0.0.1:9/"));
            client.Open();
            return client;
        }

        /// <summary>
        /// Serves a fake of the service contract on a free local net.tcp port and hands use a connection
        /// whose service client talks to it; both are closed afterwards.
        /// </summary>
        internal static T Served<TContract, T>(TContract service, Func<Connection, T> use)
        {
            var uri = new Uri($"net.tcp://localhost:{WebSocketExchangeTests.FreePort()}/psrService/");
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(TContract), new NetTcpBinding(SecurityMode.None), uri);
            host.Open();
            var connection = Create();
            try
            {
                typeof(Connection).GetMethod("InitializeOperations", Private).Invoke(connection, null);
                var client = new PsrServiceClient(new NetTcpBinding(SecurityMode.None), new EndpointAddress(uri));
                client.Open();
                Set(typeof(ClientConnectionBase), connection, "_psrService", client);
                return use(connection);
            }
            finally
            {
                connection.Dispose();
                host.Close();
            }
        }

        internal static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, Private).SetValue(target, value);
        }
    }
}
