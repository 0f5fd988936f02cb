using JalrotorStringLib;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;

namespace BridaTix.Controls
{
    /// <summary>
    /// DevExpress text edit special character that renders a hyperlink if typed
    /// </summary>
    public class JalrotorHyperlink : Hyperlink
    {
		// Using a DependencyProperty as the backing store for NavigateUriString.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty NavigateUriStringProperty =
			DependencyProperty.Register("NavigateUriString", typeof(string), typeof(JalrotorHyperlink), new UIPropertyMetadata());

        public string NavigateUriString
        {
            get { return (string)GetValue(NavigateUriStringProperty); }
            set { SetValue(NavigateUriStringProperty, value); }
        }

		/// <summary>
		/// Default constructor
		/// </summary>
		public JalrotorHyperlink()
        {
            // The click handler is attached once for the lifetime of the hyperlink.
            Click += HyperlinkClicked;
        }

        private void HyperlinkClicked(object sender, RoutedEventArgs args)
        {
            // The address is only started after it passes the validity check. Otherwise the click
            // is left unhandled, so the base hyperlink behaviour still applies.
            if (JalrotorStringFunc.IsValidUrl(NavigateUriString))
            {
                // Process.Start hands the address to the shell, which opens it with the default
                // handler.
                Process.Start(NavigateUriString);
                args.Handled = true;
            }
        }
    }
}
