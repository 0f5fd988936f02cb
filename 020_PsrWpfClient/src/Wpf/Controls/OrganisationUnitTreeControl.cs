using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.Enums;

namespace PsrWpfClient.Wpf.Controls
{
    /// <summary>
    /// Organisation unit picker; its template shows a lookup edit or a grid by DisplayMode.
    /// </summary>
    public class OrganisationUnitTreeControl : Control
    {
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register(nameof(DisplayMode), typeof(OrganisationUnitTreeDisplayMode), typeof(OrganisationUnitTreeControl));

        public OrganisationUnitTreeDisplayMode DisplayMode
        {
            get => (OrganisationUnitTreeDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }
    }
}
