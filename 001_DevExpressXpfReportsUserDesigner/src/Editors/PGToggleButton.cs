/*
 * A toggle button that takes its look from a default style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.ComponentModel;
namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PGToggleButton : ToggleButton {
		static PGToggleButton() {
			// Without this override, WPF would apply the base ToggleButton theme style instead of
			// one targeting PGToggleButton.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PGToggleButton), new FrameworkPropertyMetadata(typeof(PGToggleButton)));
		}
	}
}
