using System;
using System.Reflection;
using System.ServiceModel;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using QuaveVia.PsrService;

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

        internal static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, Private).SetValue(target, value);
        }
    }
}
