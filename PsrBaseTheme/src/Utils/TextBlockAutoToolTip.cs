using System.Windows;
using System.Windows.Controls;

namespace PsrBaseTheme.Utils
{
    /// <summary>
    /// Attached flag: a text block shows its full text as tooltip while the text is trimmed.
    /// </summary>
    public static class TextBlockAutoToolTip
    {
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
            "Enabled", typeof(bool), typeof(TextBlockAutoToolTip), new PropertyMetadata(false, OnEnabledChanged));

        public static bool GetEnabled(DependencyObject element) => (bool)element.GetValue(EnabledProperty);

        public static void SetEnabled(DependencyObject element, bool value) => element.SetValue(EnabledProperty, value);

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBlock textBlock))
                return;

            textBlock.SizeChanged -= OnSizeChanged;
            if ((bool)e.NewValue)
            {
                textBlock.SizeChanged += OnSizeChanged;
                UpdateToolTip(textBlock);
            }
            else
            {
                textBlock.ClearValue(FrameworkElement.ToolTipProperty);
            }
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e) => UpdateToolTip((TextBlock)sender);

        private static void UpdateToolTip(TextBlock textBlock)
        {
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var isTrimmed = textBlock.DesiredSize.Width > textBlock.ActualWidth || textBlock.DesiredSize.Height > textBlock.ActualHeight;
            textBlock.ToolTip = isTrimmed ? textBlock.Text : null;
        }
    }
}
