using System.Windows;
using TelneNia;
using PsrOfflineWpfClient.Wpf.Utils;

namespace PsrOfflineWpfClient
{
    /// <summary>
    /// The offline client: reads its start arguments and settings, sets the language, then shows
    /// the login and, after it, the password list.
    /// </summary>
    public partial class App : Application
    {
        public static PsrOfflineClient Client { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Client = new PsrOfflineClient(e.Args);
            Client.CurrentSettings = Client.LoadSettings() ?? new OfflineClientSettings();
            Client.SetLanguage();
            OfflineSession.CreateAggregators();

            new MainWindow().Show();
        }
    }
}
