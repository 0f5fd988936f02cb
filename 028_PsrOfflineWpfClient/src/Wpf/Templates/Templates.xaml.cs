/*
 * Hides a validation error template while the element it adorns lies outside its nearest parent
 * UserControl. The Loaded handler takes the adorned element from the grid's first child and the
 * template from its second, then re-checks visibility on every layout pass of that element.
 */
using PsrOfflineWpfClient.Wpf.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Templates
{
    public partial class Templates : ResourceDictionary
    {
        private void ValidationAdorner_Loaded(object sender, RoutedEventArgs e)
        {
            Grid grid = sender as Grid;

            // Returns when the grid or the placeholder's adorned element is null or not a
            // UIElement.
            if (!(((AdornedElementPlaceholder)grid?.Children[0])?.AdornedElement is UIElement uiElement))
            {
                return;
            }

            FrameworkElement validationTemplate = (FrameworkElement)grid.Children[1];
            if (validationTemplate == null)
            {
                return;
            }

            UserControl parentUserControl = uiElement.GetVisualParent<UserControl>();
            if (parentUserControl == null)
            {
                return;
            }

            uiElement.LayoutUpdated += (s, args) =>
            {
                validationTemplate.Visibility = IsUserVisible(uiElement as FrameworkElement, parentUserControl) ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        private bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
            {
                return false;
            }

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);

            // Counts as visible if either corner is inside. For example, a 20x20 element at
            // (-10,-10) in a 100x100 container has its bottom-right corner at (10,10), so it stays
            // visible.
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
    }
}
