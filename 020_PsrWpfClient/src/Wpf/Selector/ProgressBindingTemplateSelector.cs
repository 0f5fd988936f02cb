/*
 * Switches a progress display between a determinate bar and an indeterminate bar.
 */
using PsrClientLayer.BindingObjects;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class ProgressBindingTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProgressBarContentTemplate { get; set; }

        public DataTemplate ProgressBarIndeterminateContentTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not a ProgressBinding get null.
            if (!(item is ProgressBinding binding))
                return null;

            // Only IsIndeterminate equal to false picks the determinate bar. Every other value
            // falls through to the indeterminate template.
            if (binding.IsIndeterminate == false)
                return ProgressBarContentTemplate;

            return ProgressBarIndeterminateContentTemplate;
        }
    }
}
