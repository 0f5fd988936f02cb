/*
 * Controls an RDP session. It can connect, disconnect, go full screen and be prepared for closing,
 * and it reports whether full screen is supported. It also exposes the control, a window setter
 * and the settings.
 */
using QuaveVia;
using PsrWpfClient.Wpf.Controls;
using System.Windows;
using System.Windows.Interop;
using PsrWpfClient.Wpf;

namespace PsrWpfClient.Wpf.Services
{
    public interface IMtoRdpContolService
    {
        void Connect();
        void Disconnect();
        void FullScreen();
        void BeforeClose();
        void Dispose();
        bool DoesSupportFullscreen();
        bool IsConnected();
        MtoRdpControl GetControl();
        void SetWindow(Window window);
        MtoRdpSettings Settings { get; }
    }
}
