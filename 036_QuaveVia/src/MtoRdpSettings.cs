using System.Linq;
using AlleRo;
using MtoSerializationLib;

namespace QuaveVia
{
    /// <summary>
    /// Contains settings for an RDP connection.
    /// </summary>
    public class MtoRdpSettings : IJalrotorTerminalSettings, IJalrotorSerializeable
    {
        /// <summary>
        /// Controls whether Enhanced RDP Security is enabled. If enabled, either the Current Windows credentials
        /// or RDP CredSSP smartcard will be used to authenticate to the target system. If it is not
        /// enabled, standard RDP security will be used (and login credentials must be embedded in the config
        /// file instead of smartcard. Default=true
        /// </summary>
        public bool EnableCredSspSupport { get; set; } = true;

        /// <summary>
        /// DesktopWidth controls remote desktop Width. If you have ConnectionBar.Visible set to true, this
        /// defaults to the width of the MTO main client window, otherwise it uses the screen dimensions
        /// The minimum width is 200 and the maximum is 4096, so if the main client width is outside of
        /// these boundaries, it will default to the screen resolution.
        /// If SmartSizing is true, these override the actual desktop size, so be sure to set the values
        /// larger than your target window or you'll get black margins.
        /// </summary>
        public int DesktopWidth { get; set; }

        /// <summary>
        /// DesktopHeight controls the remote session desktop height. If the ConnectionBar.Visible property is set to true,
        /// this property is ignored in new tab mode and is set to the available Height of the tab content area. When in
        /// Window mode, it defaults to the height of the remote session window; this will default to the main client height
        /// open or closed connection bar if the Main Client is minimized. If the main window is minimized, it defaults to the
        /// vertical screen resolution.
        /// If SmartSizing is true, these override the actual desktop size, so be sure to set the values
        /// larger than your target window or you'll get black margins.
        /// </summary>
        public int DesktopHeight { get; set; }

        /// <summary>
        /// Port is the remote RDP server port Default =3389.
        /// </summary>
        public int Port { get; set; } = 3389;

        /// <summary>
        /// IpAddress sets the remote IP to use for the connection. Note that the IP address must be a fully
        /// qualified name, i.e. "192.168.1.100". You can specify a port number in the connection
        /// string for the addresses above using standard URL notation; i.e "192.168.1.100:3390".
        /// Conversely, you can omit the IP, so if you wanted a default port delivered with an config
        /// file, you could postfix to the Server property of IP ":4874", for instance. Leaving this property
        /// blank is the same as using the Server property on account editing.
        /// </summary>
        public string IpAddress { get; set; } = string.Empty;

        /// <summary>
        /// Server is the remote machine name to log in to. You can specify IP to this property, but the property
        /// is purely for the Server login fields. You can specify a port from PortNumber in the connection
        /// string for the servername address above using standard URL notation; i.e MyComputer:3390. An
        /// alternative is to use the PortNumber property for that information.
        /// </summary>
        public string Server { get; set; } = string.Empty;

        /// <summary>
        /// UserName is the login login for the remote connection.
        /// </summary>
        public string UserName { get; set; } = string.Empty;

        /// <summary>
        /// Password you want to use for the remote connection.
        /// </summary>
        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// Domain you want to use for the remote connection.
        /// </summary>
        public string Domain { get; set; } = string.Empty;

        /// <summary>
        /// KeyboardHookMode controls where keyboard actions - like the Windows key or any others that
        /// cross over between your local PC and the server - are handled. (ActiveX only)
        /// </summary>
        public KeyboardHooks KeyboardHookMode { get; set; }

        /// <summary>
        /// Declared before KeyboardHookMode is given a value, so a new settings object starts at
        /// OnTheLocalComputer, the first member with value 0.
        /// </summary>
        public enum KeyboardHooks
        {
            /// <summary>
            /// Keyboard actions will be handled on the local system running MTO, messages will be sent
            /// to the remote server via the RDP connection.
            /// </summary>
            OnTheLocalComputer,
            /// <summary>
            /// Keyboard actions will be captured and handled by the remote server.
            /// </summary>
            OnTheRemoteComputer,
            /// <summary>
            /// Keyboard actions will be sent to the remote server only while the remote session is in
            /// full-screen mode.
            /// </summary>
            InFullScreenModeOnly
        }

        /// <summary>
        /// Controls whether SmartSizing is turned on or not for the remote session.
        ///
        /// If SmartSizing is false, connections will be drawn in True resolution - if you specify 1024x768,
        /// then the entire contents of your remote desktop will be drawn, regardless of the size of your
        /// MTO sessions. If SmartSizing is true, the desktop will size itself to the size you have specified
        /// for DesktopWidth/DesktopHeight.
        ///
        /// This setting is ignored if the ConnectionBar.Visible property is set to true.
        /// </summary>
        public bool SmartSizing { get; set; }

        /// <summary>
        /// Controls whether the StartButton key on a Windows Keyboard will be captured.
        /// </summary>
        public bool EnableWindowsKey { get; set; }

        /// <summary>
        /// ColorDepth controls the color depth used for the remote session. In the case of the Radmin
        /// control, it only supports 8 and 15 bit color depth.
        ///
        /// The limitation on the RDP control is that it can't change color depth during an active connection,
        /// so if you need to display multiple color depth screens, then you need to create multiple controls.
        ///
        /// See Known Issues on MSTSCAX Control for more info on color depth issues.
        /// </summary>
        public ColorDepthBpp ColorDepth { get; set; } = ColorDepthBpp.Bpp16;

        /// <summary>
        /// The member values equal the bits per pixel, so casting ColorDepth to int gives the depth
        /// directly, e.g. Bpp24 gives 24. Renumbering these would change that result.
        /// </summary>
        public enum ColorDepthBpp
        {
            /// <summary> 8 bpp</summary>
            Bpp8 = 8,

            /// <summary> 15 bpp</summary>
            Bpp15 = 15,

            /// <summary> 16 bpp</summary>
            Bpp16 = 16,

            /// <summary> 24 bpp</summary>
            Bpp24 = 24,

            /// <summary> 32 bpp</summary>
            Bpp32 = 32,
        }

        /// <summary>
        /// AudioRedirectionMode has no initializer, so new settings start at BringToThisComputer
        /// (0). The values 0, 1 and 2 are fixed by the order of the members, so reordering them
        /// changes what a stored number means.
        /// </summary>
        public enum AudioModes
        {
            /// <summary>
            /// Represents the AudioMode enumeration (AudioModes) named 'BringToThisComputer'
            /// which has numeric value 0.
            /// </summary>
            
            BringToThisComputer,

            /// <summary>
            /// Represents the AudioMode enumeration (AudioModes) named 'LeaveAtRemoteComputer'
            /// which has numeric value 1.
            /// </summary>
            
            LeaveAtRemoteComputer,

            /// <summary>
            /// Represents the AudioMode enumeration (AudioModes) named 'DoNotPlay'
            /// which has numeric value 2.
            /// </summary>
            DoNotPlay
        }

        /// <summary>
        /// These values are plain codes to compare against, not flags. The enum can't be used to
        /// map a code back to one name, because some values repeat a meaning under different names,
        /// e.g. DNS lookup failure appears as both 260 and 1288.
        /// </summary>
        public enum RdpDisconnectReasonCode
        {
            /// <summary>
            /// RemoteMyToolsClient does not know the disconnect reason code.
            /// </summary>
            DisconnectReasonNoInfo = 0,
            /// <summary>
            /// The application handled this exception internally.
            /// </summary>
            DisconnectReasonLocalNotError = 1,
            /// <summary>
            /// Remote account does not have access privileges. Client initiated disconnection.
            /// </summary>
            DisconnectReasonRemoteByUser = 2,
            /// <summary>
            /// Remote system is not responding or is off-line.
            /// </summary>
            DisconnectReasonByServer = 3,
            /// <summary>
            /// The user aborted a connection attempt.
            /// </summary>
            DisconnectReasonUserAborted = 7943,
            /// <summary>
            /// Winsock's FD_CLOSE notification event occurred without a disconnect code.
            /// </summary>
            DisconnectReasonAtClientWinsockFDCLOSE = 2308,

            /// <summary>
            /// The client failed to decompress data received from the server (and has disconnected/failed to
            /// connect)
            /// </summary>
            DisconnectReasonClientDecompressionError = 3080,
            /// <summary>
            /// Timeout occurred while waiting for  response from Server.
            /// </summary>
            DisconnectReasonConnectionTimedOut = 264,
            /// <summary>
            /// A server side cryptographic error occurred (and has disconnected/failed to connect)
            /// </summary>
            DisconnectReasonDecryptionError = 3078,
            /// <summary>
            /// Could not resolve host name. (DNS lookup failed)
            /// </summary>
            DisconnectReasonDNSLookupFailed = 260,
            /// <summary>
            /// Could not resolve host name. (DNS lookup failed)
            /// </summary>
            DisconnectReasonDNSLookupFailed2 = 1288,
            /// <summary>
            /// A server side cryptographic error occurred (and has disconnected/failed to connect)
            /// </summary>
            DisconnectReasonEncryptionError = 2822,
            /// <summary>
            /// Could not resolve host name. (DNS lookup failed)
            /// </summary>
            DisconnectReasonGetHostByNameFailed = 1540,
            /// <summary>
            /// Remote machine's IP address could not be resolved.
            /// </summary>
            DisconnectReasonHostNotFound = 520,
            /// <summary>
            /// The application failed to initialize the Winsock library.
            /// </summary>
            DisconnectReasonInternalError = 1032,
            /// <summary>
            /// RemoteMyToolsClient was unable to verify the authenticity of the server.
            /// </summary>
            DisconnectReasonInternalSecurityError = 2310,
            /// <summary>
            /// RemoteMyToolsClient was unable to verify the authenticity of the server.
            /// </summary>
            DisconnectReasonInternalSecurityError2 = 2566,
            /// <summary>
            /// RemoteMyToolsClient encryption level mismatch.
            /// </summary>
            DisconnectReasonInvalidEncryption = 1286,
            /// <summary>
            /// Unable to allocate CSocketAddress object.
            /// </summary>
            DisconnectReasonInvalidIP = 2052,
            /// <summary>
            /// Server security data did not match with that of the client. The client aborts the connection.
            /// </summary>
            DisconnectReasonInvalidServerSecurityInfo = 1542,
            /// <summary>
            /// Invalid server security data.
            /// </summary>
            DisconnectReasonInvalidSecurityData = 1030,
            /// <summary>
            /// Remote machine's IP address is Invalid.
            /// </summary>
            DisconnectReasonInvalidIPAddr = 776,
            /// <summary>
            /// The application failed to obtain a licensing error message from the server.
            /// </summary>
            DisconnectReasonLicensingFailed = 2056,
            /// <summary>
            /// The application failed to obtain a licensing error message from the server.
            /// </summary>
            DisconnectReasonLicensingTimeout = 2312,
            /// <summary>
            /// Internal memory allocation failed.
            /// </summary>
            DisconnectReasonOutOfMemory = 262,
            /// <summary>
            /// Internal memory allocation failed.
            /// </summary>
            DisconnectReasonOutOfMemory2 = 518,
            /// <summary>
            /// Initialization of RemoteMyToolsClient failed. Insufficient memory.
            /// </summary>
            DisconnectReasonOutOfMemory3 = 774,
            /// <summary>
            /// The server certificate could not be unpacked by the client -client initiated disconnect.
            /// </summary>
            DisconnectReasonServerCertificateUnpackErr = 1798,
            /// <summary>
            /// Connection to remote machine failed.
            /// </summary>
            DisconnectReasonSocketConnectFailed = 516,
            /// <summary>
            /// Receiving data from remote machine failed.
            /// </summary>
            DisconnectReasonSocketRecvFailed = 1028,
            /// <summary>
            /// An error occurred related to the references to the server entry.
            /// </summary>
            DisconnectReasonTimeoutOccurred = 1796,
            /// <summary>
            /// An error occurred related to the reconnect timer callback function.
            /// </summary>
            DisconnectReasonTimerError = 1544,
            /// <summary>
            /// Sending data to remote machine failed.
            /// </summary>
            DisconnectReasonWinsockSendFailed = 772,

            /// <summary>
            /// CredSSP errors
            /// </summary>
            SSL_ERR_LOGON_FAILURE = 2055,
            /// <summary>
            /// These CredSSP codes have no members of their own between them, so each must stay
            /// unique within the enum. Adding a duplicate value would make converting the number
            /// back to a name ambiguous.
            /// </summary>
            SSL_ERR_NO_SUCH_USER = 2567,
            SSL_ERR_PASSWORD_EXPIRED = 3847,
            SSL_ERR_PASSWORD_MUST_CHANGE = 4615,
            SSL_ERR_ACCOUNT_LOCKED_OUT = 3335,
            SSL_ERR_ACCOUNT_EXPIRED = 3591,
            SSL_ERR_ACCOUNT_DISABLED = 2823,
            SSL_ERR_ACCOUNT_RESTRICTION = 3079,
            SSL_ERR_DELEGATION_POLICY = 5639,
            SSL_ERR_NO_AUTHENTICATING_AUTHORITY = 6151,
            SSL_ERR_POLICY_NTLM_ONLY = 5895,
            SSL_ERR_CERT_EXPIRED = 6919,
            SSL_ERR_FRESH_CRED_REQUIRED_BY_SERVER = 8455,
            SSL_ERR_SMARTCARD_CARD_BLOCKED = 8711,
            SSL_ERR_SMARTCARD_WRONG_PIN = 7175,
        }

        /// <summary>
        /// AuthenticationLevel has no initializer, so new settings default to ConnectAndDontWarn
        /// (0).
        /// </summary>
        public enum AuthenticationLevels
        {
            /// <summary>
            /// Represents the AuthenticationLevel enumeration (AuthenticationLevels) named 'ConnectAndDontWarn'
            /// which has numeric value 0.
            /// </summary>
            
            ConnectAndDontWarn,

            /// <summary>
            /// Represents the AuthenticationLevel enumeration (AuthenticationLevels) named 'DoNotConnect'
            /// which has numeric value 1.
            /// </summary>
            
            DoNotConnect,

            /// <summary>
            /// Represents the AuthenticationLevel enumeration (AuthenticationLevels) named 'WarnMe'
            /// which has numeric value 2.
            /// </summary>
            
            WarnMe
        }

        /// <summary>
        /// Flag to indicate if connections will be redirected to the Windows default printer.
        /// </summary>
        public bool RedirectPrinters { get; set; }

        /// <summary>
        /// The audio redirection mode for the connection (play on remote, play on local machine, silent).
        /// </summary>
        public AudioModes AudioRedirectionMode { get; set; }

        /// <summary>
        /// WindowStartMode is left unset, so new settings default to StartInTab (0), which is new
        /// tab mode.
        /// </summary>
        public enum RdpWindowStartMode
        {
            StartInTab, // = new tab mode
            StartFullscreen,
            StartInWindow
        }

        /// <summary>
        /// Indicates if session recording is enabled
        /// </summary>
        public bool RecordSession { get; set; }

        /// <summary>
        /// Indicates if drives will be redirected in the remote session.
        /// </summary>
        public bool RedirectDrives { get; set; }

        /// <summary>
        /// Indicates if serial ports will be redirected in the remote session.
        /// </summary>
        public bool RedirectPorts { get; set; }

        /// <summary>
        /// Indicates if smartcard readers will be redirected in the remote session.
        /// </summary>
        public bool RedirectSmartCards { get; set; }

        /// <summary>
        /// If set to true, the gateway will not be used for the RDP connection when an IP address is used to
        /// connect.
        /// </summary>
        public bool GatewayBypassLocalAddresses { get; set; }

        /// <summary>
        /// If set to true, the server administration console will be used to login to the remote server.
        /// </summary>
        public bool ConnectToAdministerServer { get; set; }

        /// <summary>
        /// If set to true, the RDP connection will automatically connect if the connection is lost.
        /// </summary>
        public bool EnableAutoReconnect { get; set; }

        /// <summary>
        /// Defines the gateway usage method for the connection. Determines whether a gateway will be used or not.
        /// </summary>
        public RdpGatewayUsageMethod GatewayUsageMethod { get; set; } = RdpGatewayUsageMethod.GatewayUsageMethodDefault;

        /// <summary>
        /// 0 = Direct connect (no gateway)
        /// 1 = use gateway method set in global settings
        /// 2 = use gateway settings below
        /// </summary>
        
        public enum RdpGatewayUsageMethod
        {
            /// <summary>
            /// The comment above gives 0, 1 and 2 for these, and that matches their order here. The
            /// property's initializer sets GatewayUsageMethodDefault (1), not None.
            /// </summary>
            GatewayUsageMethodNone,
            GatewayUsageMethodDefault,
            GatewayUsageMethodSettings
        }

        /// <summary>
        /// 0 = Use local username/password when connecting to gateway
        /// 1 = Use smartcard when connecting to gateway
        /// 4 = Allow smartcard or username/password when connecting to gateway
        /// </summary>
        public RdpGatewayCredsSource GatewayCredsSource { get; set; } = RdpGatewayCredsSource.CredsModeAny;

        /// <summary>
        /// This is a uint so its values match the 0, 1 and 4 in the comment above. CredsModeAny is
        /// set explicitly to 4, so values 2 and 3 have no name; don't treat it as the next value in
        /// sequence.
        /// </summary>
        public enum RdpGatewayCredsSource : uint
        {
            CredsModeUserpass,
            CredsModeSmartcard,
            CredsModeAny = 4
        }

        /// <summary>
        /// Username used to login to the gateway if gateway settings are used.
        /// </summary>
        public string GatewayUsername { get; set; } = "";

        /// <summary>
        /// Password used to login to the gateway if gateway settings are used.
        /// </summary>
        public string GatewayPassword { get; set; } = "";

        /// <summary>
        /// 0 = use profile settings from global options. This setting is stored in session data only.
        /// 1 = use settings from config
        /// </summary>
        public bool GatewayProfileUsageMethod { get; set; } = true;

        /// <summary>
        /// Domain used to login to the gateway if gateway settings are used.
        /// </summary>
        public string GatewayDomain { get; set; } = "";

        /// <summary>
        /// Gateway hostname used if gateway settings are used.
        /// </summary>
        public string GatewayHostName { get; set; } = "";

        /// <summary>
        /// Level of authentication for the remote session.
        /// </summary>
        public AuthenticationLevels AuthenticationLevel { get; set; }

        /// <summary>
        /// It starts out true, unlike the other bools here, so an object built in code shows the
        /// connection bar unless this is cleared.
        /// </summary>
        public bool DisplayConnectionBar { get; set; } = true;

        public RdpWindowStartMode WindowStartMode { get; set; }

        /// <summary>
        /// Every default lives in a property initializer, so this constructor adds nothing, and
        /// objects created through it start with those same defaults.
        /// </summary>
        public MtoRdpSettings()
        {
        }

        /// <summary>
        /// Returns JSON
        /// </summary>
        /// <returns></returns>
        public string GetJson()
        {
            // This serializes the whole object, so Password and GatewayPassword end up in the JSON
            // along with everything else.
            return JsonSerializer.SerializeObject(this);
        }

    }
}
