// Stands in for DevExpress (reporting and printing: XtraReports, XtraPrinting, Xpf.Printing, Xpf.Reports, Xpf.Utils.Themes): the bases of the report designer parts.
using System;
using System.Windows.Markup;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraPrinting
{
    public class Page { }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public class Watermark
    {
        public string Text { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public static XtraReport GetDefaultReport() => new XtraReport();
    }

    public class XRWatermark : Watermark { }
}

namespace DevExpress.XtraReports.Localization.Native
{
    public class CultureItem
    {
        public CultureItem(string name) : this(name, name) { }

        public CultureItem(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; }
        public string DisplayName { get; }
    }
}

namespace DevExpress.Xpf.Printing.Native
{
    /// <summary>Edits a new watermark (made by CreateWatermark) for a page, starting from the given one.</summary>
    public class WatermarkEditorViewModel
    {
        public WatermarkEditorViewModel(Watermark watermark, Page page)
        {
            Page = page;
            Watermark = CreateWatermark();
            Watermark.Text = watermark?.Text;
        }

        public Watermark Watermark { get; }
        public Page Page { get; }

        protected virtual Watermark CreateWatermark() => new Watermark();
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public interface IReportStorage
    {
        XtraReport CreateNew();
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.ReportWizard
{
    public interface IWizardReportProvider
    {
        XtraReport NewReport { get; }
    }
}

namespace DevExpress.Xpf.Utils.Themes
{
    /// <summary>A resource key markup extension: it provides itself.</summary>
    public abstract class ThemeKeyExtensionGeneric : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
