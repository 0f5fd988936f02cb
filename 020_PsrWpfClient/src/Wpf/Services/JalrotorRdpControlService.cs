/*
 * Wraps an MtoRdpControl, assigned through the RdpControl dependency property, behind the
 * IMtoRdpContolService interface. Each method forwards to the control and does nothing when none
 * is set; queries then report false, and Settings and GetControl report null.
 */
using DevExpress.Mvvm.UI;
using QuaveVia;
using PsrWpfClient.Wpf.Controls;
using System.Windows;

namespace PsrWpfClient.Wpf.Services
{
    public class JalrotorRdpControlService : ServiceBase, IMtoRdpContolService
    {

        #region Services
        public MtoRdpControl RdpControl
        {
            get { return (MtoRdpControl)GetValue(RdpControlProperty); }
            set { SetValue(RdpControlProperty, value); }
        }
        public static readonly DependencyProperty RdpControlProperty =
            DependencyProperty.Register("RdpControl", typeof(MtoRdpControl), typeof(JalrotorRdpControlService), new PropertyMetadata(null));

        public MtoRdpSettings Settings
        {
            // Returns the control's current RdpSettings, or null while no control is bound.
            get { return RdpControl?.RdpSettings; }
        }
        #endregion


        #region Methods

        public void Connect()
        {
            RdpControl?.Connect();
        }

        public void Disconnect()
        {
            RdpControl?.Disconnect();
        }

        public void FullScreen()
        {
            // Always requests full screen; this service offers no call that leaves it.
            RdpControl?.SetFullScreen(true);
        }

        public void BeforeClose()
        {
            RdpControl?.BeforeClose();
        }

        public void Dispose()
        {
            // Disposes the control without clearing RdpControl, so later calls still reach the
            // disposed instance.
            RdpControl?.Dispose();
        }

        public bool DoesSupportFullscreen()
        {
            return RdpControl?.DoesSupportFullScreen ?? false;
        }

        public bool IsConnected()
        {
            return RdpControl?.IsConnected ?? false;
        }

        public MtoRdpControl GetControl()
        {
            return RdpControl;
        }

        public void SetWindow(Window window)
        {
            RdpControl?.SetWindow(window);
        }
        #endregion
    }
}
