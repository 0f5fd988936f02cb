/*
 * Shows a template group list as a lookup combobox or as a grid, depending on the hosting
 * control's display mode.
 */
using PsrWpfClient.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class TemplateGroupListControlTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LookUpEditTemplate { get; set; }
        public DataTemplate GridControlTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The mode comes from the container's TemplatedParent. Outside a
            // TemplateGroupListControl's template the result is always null.
            var groupTreeControl = (container as FrameworkElement)?.TemplatedParent as TemplateGroupListControl;

            if (groupTreeControl != null)
            {
                // Display modes other than Combobox and List return null.
                switch (groupTreeControl.DisplayMode)
                {
                    case TemplateGroupListDisplayMode.Combobox:
                        return LookUpEditTemplate;
                    case TemplateGroupListDisplayMode.List:
                        return GridControlTemplate;
                }
            }

            return null;
        }
    }
}
