/*
 * Picks a grid cell template from the row object behind the cell. Rows holding a bool Value get
 * BoolDataTemplate, and all other values get OtherDataTemplate. Cells that aren't grid cells, or
 * rows that aren't PolicySelectionItem, get null.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace BridaTix.ViewModel
{
    public class PolicyItemCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BoolDataTemplate { get; set; }
        public DataTemplate OtherDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            PolicySelectionItem policyItem = ((item as EditGridCellData)?.RowData.Row as PolicySelectionItem);
            if (policyItem == null)
            {
                return null;
            }

            if (policyItem.Value is bool)
            {
                return BoolDataTemplate;
            }

            return OtherDataTemplate;
        }
    }
}
