using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils.ClientCommunication;

namespace PsrWpfClient
{
    /// <summary>
    /// The desktop client: one instance a user; a second start brings the first one to the front.
    /// </summary>
    public partial class App : Application
    {
        public static global::PsrWpfClient.Utils.PsrWpfClient Client { get; private set; }

        public static string ClientFileVersion { get; } = FileVersionInfo.GetVersionInfo(typeof(App).Assembly.Location).FileVersion;

        /// <summary>
        /// Set at login from the server's maintenance service.
        /// </summary>
        public static string ServerFileVersion { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var current = Process.GetCurrentProcess();
            var other = Process.GetProcessesByName(current.ProcessName).FirstOrDefault(p => p.Id != current.Id && p.SessionId == current.SessionId);
            if (other != null)
            {
                try
                {
                    new ClientCommunicationClient(other.Id).RequestMaximize();
                }
                catch (Exception)
                {
                    //ignore: the other instance does not answer
                }
                Shutdown();
                return;
            }

            DispatcherUnhandledException += OnDispatcherUnhandledException;
            Client = new global::PsrWpfClient.Utils.PsrWpfClient(e.Args);
            Client.NotificationService = new DevExpress.Mvvm.UI.NotificationService(Client.CreateToast);
            new MainWindow().Show();
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ExceptionNotificationHelper.ShowMessage(e.Exception);
            e.Handled = true;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Client?.Dispose();
            if (Client?.RestartClientOnClosing == true)
            {
                Process.Start(typeof(App).Assembly.Location);
            }
            base.OnExit(e);
        }
    }
}
