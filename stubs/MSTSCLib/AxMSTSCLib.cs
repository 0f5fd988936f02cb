// Stand-in for the AxMSTSCLib wrapper (aximp output for mstscax.dll, the Windows Remote Desktop ActiveX
// control). There is no RDP client here: Connect reports a disconnect at once, with a description saying so.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MSTSCLib;

namespace AxMSTSCLib
{
    public class AxMsRdpClient8NotSafeForScripting : Control, ISupportInitialize, IMsTscNonScriptable
    {
        private readonly IMsRdpClientAdvancedSettings _advanced = new IMsRdpClientAdvancedSettings();
        private readonly IMsRdpClientTransportSettings _transport = new IMsRdpClientTransportSettings();

        public event EventHandler OnConnected;
        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;
        public event EventHandler OnEnterFullScreenMode;
        public event EventHandler OnLeaveFullScreenMode;
        public event EventHandler OnConnectionBarPullDown;

        public AxHost.State OcxState { get; set; }
        public string Server { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string ClearTextPassword { private get; set; }
        public int ColorDepth { get; set; }
        public int DesktopWidth { get; set; }
        public int DesktopHeight { get; set; }
        public string FullScreenTitle { get; set; }
        public ExtendedDisconnectReasonCode ExtendedDisconnectReason { get; private set; }
        public IMsRdpClientAdvancedSettings AdvancedSettings2 => _advanced;
        public IMsRdpClientAdvancedSettings AdvancedSettings3 => _advanced;
        public IMsRdpClientAdvancedSettings AdvancedSettings5 => _advanced;
        public IMsRdpClientAdvancedSettings AdvancedSettings7 => _advanced;
        public IMsRdpClientSecuredSettings SecuredSettings2 { get; } = new IMsRdpClientSecuredSettings();
        public IMsRdpClientTransportSettings TransportSettings => _transport;
        public IMsRdpClientTransportSettings TransportSettings2 => _transport;

        private bool _fullScreen;

        public bool FullScreen
        {
            get => _fullScreen;
            set
            {
                if (_fullScreen == value) return;
                _fullScreen = value;
                (value ? OnEnterFullScreenMode : OnLeaveFullScreenMode)?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public object GetOcx() => this;

        public void Connect()
        {
            ExtendedDisconnectReason = ExtendedDisconnectReasonCode.exDiscReasonNoInfo;
            OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(0));
        }

        public void Disconnect()
        {
        }

        public int Reconnect(uint width, uint height)
        {
            DesktopWidth = (int)width;
            DesktopHeight = (int)height;
            return 0;
        }

        public string GetErrorDescription(uint disconnectReason, uint extendedDisconnectReason)
        {
            return "No Remote Desktop client is available on this system.";
        }
    }

    public class AxMsRdpClient6 : AxMsRdpClient8NotSafeForScripting
    {
    }
}
