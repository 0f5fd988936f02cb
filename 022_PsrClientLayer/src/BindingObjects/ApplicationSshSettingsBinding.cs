/*
 * Exposes an MtoSshSettings object for binding. Its properties write straight into that object and
 * raise change notifications, with no validation step. It also lists the window start modes for
 * selection and fills the settings from a credential container. InitializeFromContainer always
 * replaces the username and password when the container has items, but it sets the server only
 * when none is configured yet, trying the host name first and then the IP address.
 */
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ApplicationSshSettingsBinding : PsrBindableBase
    {
        public ApplicationSshSettingsBinding(MtoSshSettings sshSettings)
        {
            SshSettings = sshSettings;
        }

        public MtoSshSettings SshSettings { get; }

        public string Server
        {
            get => SshSettings.Server;
            set
            {
                SshSettings.Server = value;
                OnPropertyChanged(nameof(Server));
            }
        }

        public int Port
        {
            get => SshSettings.Port;
            set
            {
                SshSettings.Port = value;
                OnPropertyChanged(nameof(Port));
            }
        }

        public bool IsTelnetConnection
        {
            get => SshSettings.IsTelnetConnection;
            set
            {
                SshSettings.IsTelnetConnection = value;
                OnPropertyChanged(nameof(IsTelnetConnection));
            }
        }

        public string PrivateKeyFilePath
        {
            get => SshSettings.PrivateKeyFilePath;
            set
            {
                SshSettings.PrivateKeyFilePath = value;
                OnPropertyChanged(nameof(PrivateKeyFilePath));
            }
        }

        public MtoSshSettings.SshWindowStartMode WindowStartMode
        {
            get => SshSettings.WindowStartMode;
            set
            {
                SshSettings.WindowStartMode = value;
                OnPropertyChanged(nameof(WindowStartMode));
            }
        }

        public bool RecordSession
        {
            get => SshSettings.RecordSession;
            set
            {
                SshSettings.RecordSession = value;
                OnPropertyChanged(nameof(RecordSession));
            }
        }

        /// <summary>
        /// This reads every value of the enum through Enum.GetValues and is rebuilt on each read,
        /// so new enum members appear without any change here.
        /// </summary>
        public IEnumerable<MtoSshSettings.SshWindowStartMode> AllWindowStartMode => MtoSshSettings.SshWindowStartMode
            .GetValues(typeof(MtoSshSettings.SshWindowStartMode)).Cast<MtoSshSettings.SshWindowStartMode>();

        public void InitializeFromContainer(JalrotorContainer container, string applicationName)
        {
            // A null container or a null Items list returns at once and leaves all existing
            // settings as they were, including any credentials.
            if (container?.Items == null) return;
            // If several user-name items exist, only the first is used.
            string username = container.Items
                .FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName)
                ?.GetValueAsString();
            // The password comes from the first password item; an OTP item holds no password.
            string password = container.Items.FirstOrDefault(i => i.IsPasswordItem())?.Decrypt(SessionId,
                string.Format(HandlerResource.ApplicationDecryptPassword, applicationName));
            // Missing items become empty strings, so a container holding only a user-name item
            // sets Username and clears any earlier Password to "".
            SshSettings.Username = username ?? "";
            SshSettings.Password = password ?? "";

            // A server that is already set is kept; the container is used only when Server is
            // null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(SshSettings.Server))
            {
                SshSettings.Server = container.Items
                    .FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemHostName)
                    ?.GetValueAsString();
                // This falls back to the IP item when there is no host-name item or its value is
                // blank; with neither item, Server ends up null.
                if (string.IsNullOrWhiteSpace(SshSettings.Server))
                    SshSettings.Server = container.Items
                        .FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemIp)
                        ?.GetValueAsString();
            }
        }
    }
}
