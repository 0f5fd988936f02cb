using TelneNia.Enums;
using PsrOfflineWpfClient.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Selectors
{
    /// <summary>
    ///     The organisation unit tree control template selector.
    /// </summary>
    public class OrganisationUnitTreeControlTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        ///     Gets or sets the ou look up edit template.
        /// </summary>
        public DataTemplate OuLookUpEditTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the ou grid control template.
        /// </summary>
        public DataTemplate OuGridControlTemplate { get; set; }

        /// <summary>
        ///     Selects the template.
        /// </summary>
        /// <param name="item">
        ///     The item.
        /// </param>
        /// <param name="container">
        ///     The container.
        /// </param>
        /// <returns>
        ///     The <see cref="DataTemplate" />.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The choice depends on the OrganisationUnitTreeControl whose template created the
            // container, not on the item. Containers created elsewhere get null.
            var elem = (container as FrameworkElement)?.TemplatedParent as OrganisationUnitTreeControl;
            if (elem != null)
            {
                // DisplayMode values other than LookupEdit and Grid fall through to null.
                switch (elem.DisplayMode)
                {
                    case OrganisationUnitTreeDisplayMode.LookupEdit:
                        return OuLookUpEditTemplate;
                    case OrganisationUnitTreeDisplayMode.Grid:
                        return OuGridControlTemplate;
                }
            }

            return null;
        }
    }
}
