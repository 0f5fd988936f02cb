/*
 * Wraps an MtoRdpSettings instance so that a data-bound view can read and edit its RDP connection
 * options. Every wrapper property writes straight to the wrapped settings and raises a change
 * notification. The constructor maps the stored desktop width and height to a preset resolution
 * and runs the IP address check. InitializeFromContainer fills the domain, user name, password and
 * host from a container's items. The resolution preset and the raw width and height are kept in
 * step only when SelectedResolution is set: that setter writes the matching width and height back
 * through their properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using QuaveVia;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ApplicationRdpSettingsBinding : BaseErrorCheckedModel
    {
        /// <summary>
        /// Backing field for SelectedResolution. The constructor sets it from the stored width and
        /// height, and the setter pushes a preset's dimensions back into RdpSettings.
        /// </summary>
        private RemoteResolution _selectedResolution;
        /// <summary>
        /// Lazily filled cache of the lower-cased localized domain field names. It stays null until
        /// DomainFieldTranslatedSearchNames is first read.
        /// </summary>
        private string[] _domainFieldTranslatedSearchNames;

        /// <summary>
        /// RdpSettings must be assigned first, because GetResolutionByValues reads DesktopWidth and
        /// DesktopHeight through it. Assigning SelectedResolution rewrites the same width and
        /// height for a preset, or 0/0 for dynamic. For ResolutionOwn it leaves them unchanged, so
        /// loading never alters custom dimensions.
        /// </summary>
        public ApplicationRdpSettingsBinding(MtoRdpSettings rdpSettings)
        {
            RdpSettings = rdpSettings;
            
            SelectedResolution = GetResolutionByValues();

            // Runs the IP address check once so that a value already stored invalid is flagged
            // before any edit.
            CheckPlausi();
        }

        /// <summary>
        /// Copies credentials and, if needed, a host from the container into RdpSettings. Each
        /// field takes the first matching item. A null container or item list leaves the settings
        /// untouched. The writes go straight to RdpSettings and bypass the wrapper properties, so
        /// they raise no PropertyChanged and do not rerun CheckPlausi.
        /// </summary>
        public void InitializeFromContainer(JalrotorContainer container, string applicationName)
        {
            if (container?.Items == null)
            {
                return;
            }

            // The domain item is matched by its lower-cased name against the English and German
            // names from the resource, not by item type. An item whose name matches either
            // language is found.
            var domainItem = container.Items.FirstOrDefault(i => DomainFieldTranslatedSearchNames.Contains(i.Name.ToLower()));
            var domain     = domainItem?.GetValueAsString();

            var usernameItem = container.Items.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName);
            var username     = usernameItem?.GetValueAsString();

            // Takes the first password item as the password; an OTP item holds no password. The
            // formatted text names the application and is passed with the InfoMedium logbook level.
            var passwordItem = container.Items.FirstOrDefault(i => i.IsPasswordItem());
            var password     = passwordItem?.Decrypt
                (
                     SessionId
                   , string.Format(HandlerResource.ApplicationDecryptPassword, applicationName)
                   , JalrotorLogbookEvent.MtoLogbookEventShow
                );

            // A container domain replaces the stored one only when it is non-blank. An empty
            // domain item therefore keeps the configured domain.
            if (!string.IsNullOrWhiteSpace(domain))
            {
                RdpSettings.Domain = domain;
            }

            // Missing user name or password items clear the stored values to empty strings rather
            // than leaving the old ones, so later checks such as Contains never see null.
            RdpSettings.UserName = username ?? "";
            RdpSettings.Password = password ?? "";

            if (RdpSettings.UserName.Contains("\\"))
            {
                var splitCredentials = RdpSettings.UserName.Split('\\');
                RdpSettings.UserName = splitCredentials[1];

                if (string.IsNullOrWhiteSpace(RdpSettings.Domain))
                {
                    RdpSettings.Domain = splitCredentials[0];
                }
            }

            // A host is taken from the container only when neither an IP address nor a server name
            // is configured, so stored connection targets always take precedence.
            if (string.IsNullOrWhiteSpace(RdpSettings.IpAddress) && string.IsNullOrWhiteSpace(RdpSettings.Server))
            {
                var serverItem = container.Items.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemHostName);

                RdpSettings.IpAddress = serverItem?.GetValueAsString();

                // Falls back to the first IP-type item when there is no host-name item or its
                // value is blank. The result may still be null if neither item exists.
                if (string.IsNullOrWhiteSpace(RdpSettings.IpAddress))
                {
                    var domainGroupItem = container.Items.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemIp);

                    RdpSettings.IpAddress = domainGroupItem?.GetValueAsString();
                }
            }
        }

        /// <summary>
        /// Prefers the IP address and falls back to Server when the IP is null or whitespace. The
        /// result can itself be null or blank if neither is set.
        /// </summary>
        public string GetConnectionParameter()
        {
            return !string.IsNullOrWhiteSpace(IpAddress) ? IpAddress : Server;
        }

        /// <summary>
        /// The wrapped settings object. Every property below except SelectedResolution reads and
        /// writes it directly, so edits through the binding change the caller's instance.
        /// </summary>
        public MtoRdpSettings RdpSettings { get; }

        /// <summary>
        /// The All* lists feed selection controls. Each read builds a fresh sequence of every value
        /// of the enum in declaration order.
        /// </summary>
        public IEnumerable<MtoRdpSettings.ColorDepthBpp> AllColorDepths { get { return System.Enum.GetValues(typeof(MtoRdpSettings.ColorDepthBpp)).Cast<MtoRdpSettings.ColorDepthBpp>(); } }
        public IEnumerable<MtoRdpSettings.AudioModes> AllAudioModes { get { return System.Enum.GetValues(typeof(MtoRdpSettings.AudioModes)).Cast<MtoRdpSettings.AudioModes>(); } }
        public IEnumerable<MtoRdpSettings.KeyboardHooks> AllKeyboardHooks { get { return System.Enum.GetValues(typeof(MtoRdpSettings.KeyboardHooks)).Cast<MtoRdpSettings.KeyboardHooks>(); } }
        public IEnumerable<MtoRdpSettings.AuthenticationLevels> AllAuthenticationLevels { get { return System.Enum.GetValues(typeof(MtoRdpSettings.AuthenticationLevels)).Cast<MtoRdpSettings.AuthenticationLevels>(); } }
        public IEnumerable<MtoRdpSettings.RdpGatewayUsageMethod> AllRdpUsageMethods { get { return System.Enum.GetValues(typeof(MtoRdpSettings.RdpGatewayUsageMethod)).Cast<MtoRdpSettings.RdpGatewayUsageMethod>(); } }
        public IEnumerable<MtoRdpSettings.RdpGatewayCredsSource> AllGatewayCredsSources { get { return System.Enum.GetValues(typeof(MtoRdpSettings.RdpGatewayCredsSource)).Cast<MtoRdpSettings.RdpGatewayCredsSource>(); } }
        /// <summary>
        /// Lists the RemoteResolution values in declaration order, so presets appear from smallest
        /// to largest, with ResolutionDynamic first and ResolutionOwn last.
        /// </summary>
        public IEnumerable<RemoteResolution> AllResolutions { get { return System.Enum.GetValues(typeof(RemoteResolution)).Cast<RemoteResolution>(); } }
        public IEnumerable<MtoRdpSettings.RdpWindowStartMode> AllWindowStartMode
        {
            get { return System.Enum.GetValues(typeof(MtoRdpSettings.RdpWindowStartMode)).Cast<MtoRdpSettings.RdpWindowStartMode>(); }
        }

        public int Port
        {
            get { return RdpSettings.Port; }
            set
            {
                RdpSettings.Port = value;
                OnPropertyChanged(nameof(Port));
            }
        }

        /// <summary>
        /// The only setter that revalidates. It runs CheckPlausi before notifying, so error state
        /// for IpAddress is current when the view reacts to the change.
        /// </summary>
        public string IpAddress
        {
            get { return RdpSettings.IpAddress; }
            set
            {
                RdpSettings.IpAddress = value;
                CheckPlausi();
                OnPropertyChanged(nameof(IpAddress));
            }
        }

        public string Server
        {
            get { return RdpSettings.Server; }
            set
            {
                RdpSettings.Server = value;
                OnPropertyChanged(nameof(Server));
            }
        }

        public string Domain
        {
            get { return RdpSettings.Domain; }
            set
            {
                RdpSettings.Domain = value;
                OnPropertyChanged(nameof(Domain));
            }
        }

        /// <summary>
        /// Setting the width or height directly does not update SelectedResolution. A preset can
        /// stay selected while the dimensions no longer match it, until the next construction maps
        /// them again.
        /// </summary>
        public int DesktopWidth
        {
            get { return RdpSettings.DesktopWidth; }
            set
            {
                RdpSettings.DesktopWidth = value;
                OnPropertyChanged(nameof(DesktopWidth));
            }
        }

        public int DesktopHeight
        {
            get { return RdpSettings.DesktopHeight; }
            set
            {
                RdpSettings.DesktopHeight = value;
                OnPropertyChanged(nameof(DesktopHeight));
            }
        }

        public MtoRdpSettings.ColorDepthBpp ColorDepth
        {
            get { return RdpSettings.ColorDepth; }
            set
            {
                RdpSettings.ColorDepth = value;
                OnPropertyChanged(nameof(ColorDepth));
            }
        }

        public bool EnableWindowsKey
        {
            get { return RdpSettings.EnableWindowsKey; }
            set
            {
                RdpSettings.EnableWindowsKey = value;
                OnPropertyChanged(nameof(EnableWindowsKey));
            }
        }

        public bool SmartSizing
        {
            get { return RdpSettings.SmartSizing; }
            set
            {
                RdpSettings.SmartSizing = value;
                OnPropertyChanged(nameof(SmartSizing));
            }
        }

        public MtoRdpSettings.KeyboardHooks KeyboardHookMode
        {
            get { return RdpSettings.KeyboardHookMode; }
            set
            {
                RdpSettings.KeyboardHookMode = value;
                OnPropertyChanged(nameof(KeyboardHookMode));
            }
        }

        public MtoRdpSettings.AudioModes AudioRedirectionMode
        {
            get { return RdpSettings.AudioRedirectionMode; }
            set
            {
                RdpSettings.AudioRedirectionMode = value;
                OnPropertyChanged(nameof(AudioRedirectionMode));
            }
        }

        public bool RedirectDrives
        {
            get { return RdpSettings.RedirectDrives; }
            set
            {
                RdpSettings.RedirectDrives = value;
                OnPropertyChanged(nameof(RedirectDrives));
            }
        }

        public bool RedirectPrinters
        {
            get { return RdpSettings.RedirectPrinters; }
            set
            {
                RdpSettings.RedirectPrinters = value;
                OnPropertyChanged(nameof(RedirectPrinters));
            }
        }

        public bool RedirectPorts
        {
            get { return RdpSettings.RedirectPorts; }
            set
            {
                RdpSettings.RedirectPorts = value;
                OnPropertyChanged(nameof(RedirectPorts));
            }
        }

        public bool RedirectSmartCards
        {
            get { return RdpSettings.RedirectSmartCards; }
            set
            {
                RdpSettings.RedirectSmartCards = value;
                OnPropertyChanged(nameof(RedirectSmartCards));
            }
        }

        public bool EnableCredSspSupport
        {
            get { return RdpSettings.EnableCredSspSupport; }
            set
            {
                RdpSettings.EnableCredSspSupport = value;
                OnPropertyChanged(nameof(EnableCredSspSupport));
            }
        }

        public MtoRdpSettings.AuthenticationLevels AuthenticationLevel
        {
            get { return RdpSettings.AuthenticationLevel; }
            set
            {
                RdpSettings.AuthenticationLevel = value;
                OnPropertyChanged(nameof(AuthenticationLevel));
            }
        }

        public MtoRdpSettings.RdpGatewayUsageMethod GatewayUsageMethod
        {
            get { return RdpSettings.GatewayUsageMethod; }
            set
            {
                RdpSettings.GatewayUsageMethod = value;
                OnPropertyChanged(nameof(GatewayUsageMethod));
            }
        }

        public MtoRdpSettings.RdpGatewayCredsSource GatewayCredsSource
        {
            get { return RdpSettings.GatewayCredsSource; }
            set
            {
                RdpSettings.GatewayCredsSource = value;
                OnPropertyChanged(nameof(GatewayCredsSource));
            }
        }

        public string GatewayUsername
        {
            get { return RdpSettings.GatewayUsername; }
            set
            {
                RdpSettings.GatewayUsername = value;
                OnPropertyChanged(nameof(GatewayUsername));
            }
        }

        public string GatewayPassword
        {
            get { return RdpSettings.GatewayPassword; }
            set
            {
                RdpSettings.GatewayPassword = value;
                OnPropertyChanged(nameof(GatewayPassword));
            }
        }

        public bool GatewayProfileUsageMethod
        {
            get { return RdpSettings.GatewayProfileUsageMethod; }
            set
            {
                RdpSettings.GatewayProfileUsageMethod = value;
                OnPropertyChanged(nameof(GatewayProfileUsageMethod));
            }
        }

        public string GatewayDomain
        {
            get { return RdpSettings.GatewayDomain; }
            set
            {
                RdpSettings.GatewayDomain = value;
                OnPropertyChanged(nameof(GatewayDomain));
            }
        }

        public string GatewayHostName
        {
            get { return RdpSettings.GatewayHostName; }
            set
            {
                RdpSettings.GatewayHostName = value;
                OnPropertyChanged(nameof(GatewayHostName));
            }
        }

        public bool GatewayBypassLocalAddresses
        {
            get { return RdpSettings.GatewayBypassLocalAddresses; }
            set
            {
                RdpSettings.GatewayBypassLocalAddresses = value;
                OnPropertyChanged(nameof(GatewayBypassLocalAddresses));
            }
        }

        public bool ConnectToAdministerServer
        {
            get { return RdpSettings.ConnectToAdministerServer; }
            set
            {
                RdpSettings.ConnectToAdministerServer = value;
                OnPropertyChanged(nameof(ConnectToAdministerServer));
            }
        }

        public bool DisplayConnectionBar
        {
            get { return RdpSettings.DisplayConnectionBar; }
            set
            {
                RdpSettings.DisplayConnectionBar = value;
                OnPropertyChanged(nameof(DisplayConnectionBar));
            }
        }

        public bool EnableAutoReconnect
        {
            get { return RdpSettings.EnableAutoReconnect; }
            set
            {
                RdpSettings.EnableAutoReconnect = value;
                OnPropertyChanged(nameof(EnableAutoReconnect));
            }
        }

        public bool RecordSession
        {
            get { return RdpSettings.RecordSession; }
            set
            {
                RdpSettings.RecordSession = value;
                OnPropertyChanged(nameof(RecordSession));
            }
        }

        /// <summary>
        /// The change notification for SelectedResolution is raised before SetResolutionValues.
        /// DesktopWidth and DesktopHeight then raise their own notifications as the preset
        /// dimensions are written through their properties.
        /// </summary>
        public RemoteResolution SelectedResolution
        {
            get { return _selectedResolution; }
            set
            {
                _selectedResolution = value;
                OnPropertyChanged(nameof(SelectedResolution));
                SetResolutionValues();
            }
        }

        public MtoRdpSettings.RdpWindowStartMode WindowStartMode
        {
            get { return RdpSettings.WindowStartMode; }
            set
            {
                RdpSettings.WindowStartMode = value;
                OnPropertyChanged(nameof(WindowStartMode));
            }
        }

        /// <summary>
        /// Clears errors for every property, not just IpAddress, then records the result of the IP
        /// check. Any error added for another property is lost whenever the IP changes.
        /// </summary>
        private void CheckPlausi()
        {
            ClearErrorsForAllProperties();

            AddError(GetErrrorForInvalidIpAddress(IpAddress), nameof(IpAddress));
        }

        /// <summary>
        /// Maps the stored width and height to a preset by exact match on both values. 0/0 means
        /// dynamic. Any other pair, such as 1600x900 or 0x768, yields ResolutionOwn.
        /// </summary>
        private RemoteResolution GetResolutionByValues()
        {
            if (DesktopWidth == 0 && DesktopHeight == 0)
            {
                return RemoteResolution.ResolutionDynamic;
            }

            if (DesktopWidth == 1024 && DesktopHeight == 768)
            {
                return RemoteResolution.Resolution1024x768;
            }

            if (DesktopWidth == 1280 && DesktopHeight == 720)
            {
                return RemoteResolution.Resolution1280x720;
            }

            if (DesktopWidth == 1280 && DesktopHeight == 768)
            {
                return RemoteResolution.Resolution1280x768;
            }

            if (DesktopWidth == 1280 && DesktopHeight == 800)
            {
                return RemoteResolution.Resolution1280x800;
            }

            if (DesktopWidth == 1280 && DesktopHeight == 1024)
            {
                return RemoteResolution.Resolution1280x1024;
            }

            if (DesktopWidth == 1366 && DesktopHeight == 768)
            {
                return RemoteResolution.Resolution1366x768;
            }

            if (DesktopWidth == 1440 && DesktopHeight == 900)
            {
                return RemoteResolution.Resolution1440x900;
            }

            if (DesktopWidth == 1400 && DesktopHeight == 1050)
            {
                return RemoteResolution.Resolution1400x1050;
            }

            if (DesktopWidth == 1680 && DesktopHeight == 1050)
            {
                return RemoteResolution.Resolution1680x1050;
            }

            if (DesktopWidth == 1920 && DesktopHeight == 1080)
            {
                return RemoteResolution.Resolution1920x1080;
            }

            if (DesktopWidth == 1920 && DesktopHeight == 1200)
            {
                return RemoteResolution.Resolution1920x1200;
            }

            return RemoteResolution.ResolutionOwn;
        }

        /// <summary>
        /// Writes the preset's dimensions through the DesktopWidth and DesktopHeight properties so
        /// each raises a change notification. ResolutionDynamic stores 0/0, the same pair
        /// GetResolutionByValues reads as dynamic. ResolutionOwn has no case and leaves the current
        /// custom values as they are.
        /// </summary>
        private void SetResolutionValues()
        {
            switch (SelectedResolution)
            {
                case RemoteResolution.Resolution1024x768:
                    DesktopWidth = 1024;
                    DesktopHeight = 768;
                    break;

                case RemoteResolution.Resolution1280x720:
                    DesktopWidth = 1280;
                    DesktopHeight = 720;
                    break;

                case RemoteResolution.Resolution1280x768:
                    DesktopWidth = 1280;
                    DesktopHeight = 768;
                    break;

                case RemoteResolution.Resolution1280x800:
                    DesktopWidth = 1280;
                    DesktopHeight = 800;
                    break;

                case RemoteResolution.Resolution1280x1024:
                    DesktopWidth = 1280;
                    DesktopHeight = 1024;
                    break;

                case RemoteResolution.Resolution1366x768:
                    DesktopWidth = 1366;
                    DesktopHeight = 768;
                    break;

                case RemoteResolution.Resolution1440x900:
                    DesktopWidth = 1440;
                    DesktopHeight = 900;
                    break;

                case RemoteResolution.Resolution1400x1050:
                    DesktopWidth = 1400;
                    DesktopHeight = 1050;
                    break;

                case RemoteResolution.Resolution1680x1050:
                    DesktopWidth = 1680;
                    DesktopHeight = 1050;
                    break;

                case RemoteResolution.Resolution1920x1080:
                    DesktopWidth = 1920;
                    DesktopHeight = 1080;
                    break;

                case RemoteResolution.Resolution1920x1200:
                    DesktopWidth = 1920;
                    DesktopHeight = 1200;
                    break;

                case RemoteResolution.ResolutionDynamic:
                    DesktopWidth = 0;
                    DesktopHeight = 0;
                    break;
            }
        }

        /// <summary>
        /// Built on first use from the PasswordDomainFieldSearchName resource in en-US and de-DE,
        /// lower-cased to match the lower-cased item names. A culture with no such resource string
        /// contributes a null entry, which no item name can match.
        /// </summary>
        private string[] DomainFieldTranslatedSearchNames
        {
            get
            {
                if (_domainFieldTranslatedSearchNames != null)
                {
                    return _domainFieldTranslatedSearchNames;
                }

                var cultures = new[] { "en-US", "de-DE" };

                _domainFieldTranslatedSearchNames = cultures.Select(c => RdpSettingsResource.ResourceManager.GetString("PasswordDomainFieldSearchName", CultureInfo.CreateSpecificCulture(c))?.ToLower()).ToArray();

                return _domainFieldTranslatedSearchNames;
            }
        }

        /// <summary>
        /// Preset desktop sizes offered for the session. ResolutionDynamic stands for width and
        /// height 0, and ResolutionOwn for any other pair kept as entered. Declaration order is the
        /// order AllResolutions shows.
        /// </summary>
        public enum RemoteResolution
        {
            ResolutionDynamic,
            Resolution1024x768,
            Resolution1280x720,
            Resolution1280x768,
            Resolution1280x800,
            Resolution1280x1024,
            Resolution1366x768,
            Resolution1440x900,
            Resolution1400x1050,
            Resolution1680x1050,
            Resolution1920x1080,
            Resolution1920x1200,
            ResolutionOwn
        }
    }
}
