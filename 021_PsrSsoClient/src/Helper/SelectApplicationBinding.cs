using System.Linq;
using PsrClientLayer.Handler;
using PsrSsoLib;
using QuaveVia.PsrService;

namespace PsrSsoClient.Helper
{
    /// <summary>
    /// One choice for a Windows fill: a container linked to an application, with the config to run.
    /// </summary>
    public class SelectApplicationBinding
    {
        public SelectApplicationBinding(JalrotorData container, JalrotorData application, string databaseName, SsoConfig ssoConfig)
        {
            Container = container;
            Application = application;
            DatabaseName = databaseName;
            SsoConfig = ssoConfig;
            SessionId = new SessionId(App.Client.Sessions.FirstOrDefault(s => s.DatabaseName == databaseName)?.SessionId);
        }

        public JalrotorData Container { get; }
        public JalrotorData Application { get; }
        public string DatabaseName { get; }
        public SsoConfig SsoConfig { get; }
        public SessionId SessionId { get; }
        public string ApplicationName => Application?.DataName();
        public string ContainerName => Container?.DataName();
    }
}
