using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Hardcodet.Wpf.TaskbarNotification;
using CalbeTix.Language;
using PsrClientLayer;
using PsrSsoClient.Base;
using PsrSsoClient.Helper;
using PsrWpfClient.Utils.ClientCommunication;

namespace PsrSsoClient
{
    /// <summary>
    /// The tray agent: creates the client, its tray icon and menu, offers the login (taken over from
    /// another client or automatic when possible) and listens for login requests of other processes.
    /// </summary>
    public partial class App : Application
    {
        public static SsoClient Client { get; private set; }

        private TaskbarIcon _taskbarIcon;
        private readonly MenuItem _logoutMenuItem = new MenuItem { Header = "Logout" };

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A second start asks the running agent to show its login, as the desktop client does.
            Process current = Process.GetCurrentProcess();
            Process other = Process.GetProcessesByName(current.ProcessName).FirstOrDefault(p => p.Id != current.Id && p.SessionId == current.SessionId);
            if (other != null)
            {
                try
                {
                    ChannelFactory<IClientCommunicationService>.CreateChannel(new NetNamedPipeBinding(),
                        new EndpointAddress(ClientCommunicationHelper.GetFullClientConnectionName(other.Id))).RequestLogin();
                }
                catch (Exception)
                {
                    //ignore: the other agent does not answer
                }
                Shutdown();
                return;
            }

            Client = new SsoClient(e.Args);

            _taskbarIcon = new TaskbarIcon { ToolTipText = SsoBaseResource.ApplicationName, ContextMenu = CreateTrayMenu() };
            Client.InitializeTaskbarIcon(_taskbarIcon);
            _taskbarIcon.Icon = Client.ApplicationIcon;
            Client.NotificationService = new TrayNotificationService(text => Client.ShowTrayNotification(text));
            Client.LoginStatusChanged += (sender, args) => Dispatcher.Invoke(UpdateLogoutMenuItems);

            await Client.ShowLoginWindow((Client.LoadSettings() as ClientSettings)?.StartMinimizedToSystemTray == true);

            // A login handed over by another client replaces the automatic login.
            Task<bool> credentialsExchange = Client.StartCredentialsExchangeService();
            if (credentialsExchange == null || !await credentialsExchange)
                Client.PerformAutologinIfAvailible();

            new ClientCommunicationService(Process.GetCurrentProcess().Id, Client).StartService();
        }

        public void ClearLogoutMenuItem(string databaseName)
        {
            foreach (MenuItem item in _logoutMenuItem.Items.OfType<MenuItem>().Where(i => (string)i.Header == databaseName).ToList())
                _logoutMenuItem.Items.Remove(item);

            _logoutMenuItem.IsEnabled = _logoutMenuItem.Items.Count > 0;
        }

        private void UpdateLogoutMenuItems()
        {
            _logoutMenuItem.Items.Clear();
            foreach (SsoSession session in Client.Sessions.Where(s => s.Agent != null || s.OfflineAgent != null))
            {
                var item = new MenuItem { Header = session.DatabaseName };
                item.Click += (sender, args) => Client.Logout(session);
                _logoutMenuItem.Items.Add(item);
            }

            _logoutMenuItem.IsEnabled = _logoutMenuItem.Items.Count > 0;
        }

        private ContextMenu CreateTrayMenu()
        {
            var menu = new ContextMenu();
            menu.Items.Add(CreateMenuItem(SsoLoginViewResource.Login, async () => await Client.ShowLoginWindow()));
            menu.Items.Add(_logoutMenuItem);
            _logoutMenuItem.IsEnabled = false;
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateMenuItem(SsoTemplateViewResource.Template, Client.ShowTemplateWindow));
            menu.Items.Add(CreateMenuItem(SsoOptionsViewResource.Settings, Client.ShowOptionsWindow));

            var autofillItem = new MenuItem { Header = "Autofill", IsCheckable = true, IsChecked = Client.IsAgentActive };
            autofillItem.Click += (sender, args) => autofillItem.IsChecked = Client.AutofillActiveChanged();
            menu.Items.Add(autofillItem);

            menu.Items.Add(CreateMenuItem(SsoOptionsViewResource.Browser, Client.IsOnTerminalServer ? (System.Action)Client.InitBrowserForTerminalServer : Client.InstallBrowserAddon));
            menu.Items.Add(CreateMenuItem(SsoOptionsViewResource.InfoAbout, Client.ShowInfoAbout));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateMenuItem(SsoLoginViewResource.ApplicationShutdown, () =>
            {
                _taskbarIcon.Dispose();
                Shutdown();
            }));
            return menu;
        }

        private static MenuItem CreateMenuItem(string header, System.Action action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (sender, args) => action();
            return item;
        }
    }
}
