// Stand-in for the MSTSCLib interop assembly (generated from mstscax.dll, the Windows Remote Desktop
// ActiveX control): only the settings interfaces and event argument the client uses.
namespace MSTSCLib
{
    public interface IMsTscNonScriptable
    {
        string ClearTextPassword { set; }
    }

    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public enum ExtendedDisconnectReasonCode
    {
        exDiscReasonNoInfo = 0
    }

    public class IMsRdpClientAdvancedSettings
    {
        public int RDPPort { get; set; } = 3389;
        public bool GrabFocusOnConnect { get; set; }
        public int EnableWindowsKey { get; set; }
        public bool RedirectDrives { get; set; }
        public bool RedirectPorts { get; set; }
        public bool RedirectPrinters { get; set; }
        public bool RedirectSmartCards { get; set; }
        public bool DisplayConnectionBar { get; set; }
        public bool SmartSizing { get; set; }
        public bool EnableAutoReconnect { get; set; }
        public uint AuthenticationLevel { get; set; }
        public bool ConnectionBarShowMinimizeButton { get; set; }
        public bool EnableCredSspSupport { get; set; }
        public bool ConnectToAdministerServer { get; set; }
    }

    public class IMsRdpClientSecuredSettings
    {
        public int KeyboardHookMode { get; set; }
        public int AudioRedirectionMode { get; set; }
    }

    public class IMsRdpClientTransportSettings
    {
        public uint GatewayUsageMethod { get; set; }
        public uint GatewayProfileUsageMethod { get; set; }
        public string GatewayHostname { get; set; }
        public uint GatewayCredsSource { get; set; }
        public int GatewayIsSupported { get; set; }
        public string GatewayPassword { get; set; }
        public string GatewayUsername { get; set; }
        public string GatewayDomain { get; set; }
    }
}
