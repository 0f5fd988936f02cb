using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Controls
{
    /// <summary>
    /// Template group picker; its template shows a lookup edit or a grid by DisplayMode.
    /// </summary>
    public class TemplateGroupListControl : Control
    {
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register(nameof(DisplayMode), typeof(TemplateGroupListDisplayMode), typeof(TemplateGroupListControl));

        public TemplateGroupListDisplayMode DisplayMode
        {
            get => (TemplateGroupListDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }
    }
}
