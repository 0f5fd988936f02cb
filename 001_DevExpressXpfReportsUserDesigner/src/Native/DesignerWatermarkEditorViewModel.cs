/*
 * Adapts the watermark editor view model for the report designer, handing the watermark and page
 * to the base constructor unchanged.
 */
using DevExpress.Mvvm.Native;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing.Native;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class DesignerWatermarkEditorViewModel : WatermarkEditorViewModel {
        public DesignerWatermarkEditorViewModel(XRWatermark watermark, Page page) : base(watermark, page) { }
        /// <summary>
        /// Supplies a new XRWatermark, the same type the constructor accepts, whenever the view
        /// model creates a watermark.
        /// </summary>
        protected override Watermark CreateWatermark() {
            return new XRWatermark();
        }
    }
}
