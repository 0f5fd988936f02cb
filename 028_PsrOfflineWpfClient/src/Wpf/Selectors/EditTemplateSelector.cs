using PsrOfflineWpfClient.ViewModel.Common;
using BridaTix.Enums;
using BridaTix.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Selectors
{
    /// <summary>
    ///     Template Selector for Edit Templates
    /// </summary>
    public class EditTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        ///     Gets or sets the edit boolean template.
        /// </summary>
        public DataTemplate EditBooleanTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit date time template.
        /// </summary>
        public DataTemplate EditDateTimeTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit string template.
        /// </summary>
        public DataTemplate EditStringTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit time template.
        /// </summary>
        public DataTemplate EditTimeTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit integer template.
        /// </summary>
        public DataTemplate EditIntegerTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit file path template.
        /// </summary>
        public DataTemplate EditFilePathTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit path template.
        /// </summary>
        public DataTemplate EditFolderPathTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit memo template.
        /// </summary>
        public DataTemplate EditMemoTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the edit date time span template.
        /// </summary>
        public DataTemplate EditDateTimeSpanTemplate { get; set; }

        /// <summary>
        ///     When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom
        ///     logic.
        /// </summary>
        /// <returns>
        ///     Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null or a non-EditViewModel item returns null, leaving WPF to present the item
            // without a template.
            var editViewModel = item as EditViewModel;
            if (editViewModel == null)
            {
                return null;
            }

            // Each EditType maps to exactly one template and the checks do not overlap, so their
            // order does not matter. A template property left unset also yields null.
            if (editViewModel.EditType == EditType.EditTypeBool)
            {
                return EditBooleanTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeDateTime)
            {
                return EditDateTimeTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeString)
            {
                return EditStringTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeFilePath)
            {
                return EditFilePathTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeFolderPath)
            {
                return EditFolderPathTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeTime)
            {
                return EditTimeTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeInteger)
            {
                return EditIntegerTemplate;
            }

            if (editViewModel.EditType == EditType.EditTypeMemo)
            {
                return EditMemoTemplate;
            }

            // EditTypeDateSpan uses the DateTimeSpan template despite the differing names.
            if (editViewModel.EditType == EditType.EditTypeDateSpan)
            {
                return EditDateTimeSpanTemplate;
            }

            // An EditType value with no branch above ends up here, so a new edit type needs its
            // own check to get an editor.
            return null;
        }
    }
}
