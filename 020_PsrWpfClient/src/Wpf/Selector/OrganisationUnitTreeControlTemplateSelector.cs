/*
 * Shows an organisation unit tree either as a lookup combobox or as a grid, depending on the
 * display mode of the control that hosts the presenter.
 */
using PsrClientLayer.Enums;
using PsrWpfClient.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class OrganisationUnitTreeControlTemplateSelector : DataTemplateSelector
    {
        public DataTemplate OuLookUpEditTemplate { get; set; }
        public DataTemplate OuGridControlTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The mode is read from the container's TemplatedParent. The selector only works
            // inside an OrganisationUnitTreeControl's own template; anywhere else it returns null.
            var ouTreeControl = (container as FrameworkElement)?.TemplatedParent as OrganisationUnitTreeControl;

            if (ouTreeControl != null)
            {
                // Display modes other than Combobox and List have no case and fall through to
                // null.
                switch (ouTreeControl.DisplayMode)
                {
                    case OrganisationUnitTreeDisplayMode.Combobox:
                        return OuLookUpEditTemplate;
                    case OrganisationUnitTreeDisplayMode.List:
                        return OuGridControlTemplate;
                }
            }

            return null;
        }
    }
}
