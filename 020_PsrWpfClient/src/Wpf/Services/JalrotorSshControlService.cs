/*
 * Exposes a JalrotorSshControl, bound through the SshControl dependency property, behind
 * IMtoSshContolService. Every method forwards to the control when one is set and otherwise does
 * nothing, with IsConnected reporting false and DetachProcess returning null.
 */
using DevExpress.Mvvm.UI;
using PsrWpfClient.Wpf.Controls;
using System.Diagnostics;
using System.Windows;

namespace PsrWpfClient.Wpf.Services
{
    /// <summary>
    /// SSH Control
    /// </summary>
    public class JalrotorSshControlService : ServiceBase, IMtoSshContolService
    {

        #region DependencyProperty

        /// <summary>
        /// SshControl
        /// </summary>
        public JalrotorSshControl SshControl
        {
            get { return (JalrotorSshControl)GetValue(SshControlProperty); }
            set { SetValue(SshControlProperty, value); }
        }
        public static readonly DependencyProperty SshControlProperty =
            DependencyProperty.Register("SshControl", typeof(JalrotorSshControl), typeof(JalrotorSshControlService), new PropertyMetadata(null));

        #endregion

        #region Methods

        public void Connect()
        {
            SshControl?.Connect();
        }


        /// <summary>
        /// Passes an existing Process to the control's Connect overload.
        /// </summary>
        public void Connect(Process existingProcess)
        {
            SshControl?.Connect(existingProcess);
        }

        public Process DetachProcess()
        {
            // Returns the process the control gives up, or null when no control is set.
            return SshControl?.DetachProcess();
        }

        public void Disconnect()
        {
            SshControl?.Disconnect();
        }

        public void BeforeClose()
        {
            SshControl?.BeforeClose();
        }

        public void SetFocus()
        {
            SshControl?.SetFocus();
        }

        public void FullScreen()
        {
            // Only switches into full screen; there is no matching call to leave it.
            SshControl?.SetFullScreen(true);
        }

        public void Dispose()
        {
            // Disposes the control but keeps it in SshControl, so later calls still reach it.
            SshControl?.Dispose();
        }

        public bool IsConnected()
        {
            return SshControl?.IsConnected ?? false;
        }

        #endregion
    }


}
