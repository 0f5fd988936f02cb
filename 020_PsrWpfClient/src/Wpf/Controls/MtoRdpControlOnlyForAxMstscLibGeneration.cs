/*
 * A Windows Forms form that creates one AxMsRdpClient6, restores its ActiveX state from the form's
 * resource file and places it at a fixed size; Dispose releases the component container when one
 * exists.
 */
namespace PsrWpfClient.Wpf.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using AxMSTSCLib;
    using System.Drawing;


    internal class MtoRdpControlOnlyForAxMstscLibGeneration : Form
    {
        private IContainer components = null;
        private AxMsRdpClient6 axMsRdpClient61;

        #region constructors

        public MtoRdpControlOnlyForAxMstscLibGeneration()
        {
            this.InitializeComponent();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MtoRdpControlOnlyForAxMstscLibGeneration));
            this.axMsRdpClient61 = new AxMSTSCLib.AxMsRdpClient6();
            this.axMsRdpClient61.BeginInit();
            this.SuspendLayout();
            this.axMsRdpClient61.Enabled = true;
            this.axMsRdpClient61.Location = new Point(42, 57);
            this.axMsRdpClient61.Name = "axMsRdpClient61";
            this.axMsRdpClient61.OcxState = (AxHost.State)componentResourceManager.GetObject("axMsRdpClient61.OcxState");
            this.axMsRdpClient61.Size = new Size(192, 192);
            this.axMsRdpClient61.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 261);
            this.Controls.Add(this.axMsRdpClient61);
            this.Name = "MtoRdpControlOnlyForAxMstscLibGeneration";
            this.Text = "MtoRdpControlOnlyForAxMstscLibGeneration";
            this.axMsRdpClient61.EndInit();
            this.ResumeLayout(false);
        }
    }
}
