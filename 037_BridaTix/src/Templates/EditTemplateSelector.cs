/*
 * Picks the DataTemplate for an EditViewModel according to its EditType, from templates assigned
 * in XAML. Items that are not an EditViewModel, or whose EditType has no matching branch, get
 * null, which leaves WPF to its default content presentation.
 */
using DevExpress.Mvvm;
using BridaTix.Enums;
using BridaTix.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Templates
{
    public class EditTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditBooleanTemplate { get; set; }
        public DataTemplate EditDateTimeTemplate { get; set; }
        public DataTemplate EditStringTemplate { get; set; }
        public DataTemplate EditTimeTemplate { get; set; }
        public DataTemplate EditIntegerTemplate { get; set; }
        public DataTemplate EditFilePathTemplate { get; set; }
        public DataTemplate EditFolderPathTemplate { get; set; }
        public DataTemplate EditMemoTemplate { get; set; }
        public DataTemplate EditDateTimeSpanTemplate { get; set; }
        public DataTemplate EditStringHistoryTemplate { get; set; }
        public DataTemplate EditIpRangeTemplate { get; set; }

        /// <summary>
        /// Its private getter makes it settable but not readable from outside, so XAML can assign
        /// the password template while only SelectTemplate reads it.
        /// </summary>
        public DataTemplate EditPasswordTemplate { private get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Each EditType is compared in turn and the first match returns its template; a
            // template property left unset also yields null.
            if (!(item is EditViewModel editViewModel)) return null;

            if (editViewModel.EditType == EditType.EditTypeBool) return EditBooleanTemplate;
            if (editViewModel.EditType == EditType.EditTypeDateTime) return EditDateTimeTemplate;
            if (editViewModel.EditType == EditType.EditTypeString) return EditStringTemplate;
            if (editViewModel.EditType == EditType.EditTypeFilePath) return EditFilePathTemplate;
            if (editViewModel.EditType == EditType.EditTypeFolderPath) return EditFolderPathTemplate;
            if (editViewModel.EditType == EditType.EditTypeTime) return EditTimeTemplate;
            if (editViewModel.EditType == EditType.EditTypeInteger) return EditIntegerTemplate;
            if (editViewModel.EditType == EditType.EditTypeMemo) return EditMemoTemplate;
            // EditTypeDateSpan maps to the property named EditDateTimeSpanTemplate.
            if (editViewModel.EditType == EditType.EditTypeDateSpan) return EditDateTimeSpanTemplate;
            if (editViewModel.EditType == EditType.EditTypeStringHistory) return EditStringHistoryTemplate;
            if (editViewModel.EditType == EditType.EditTypeIpRange) return EditIpRangeTemplate;
            if (editViewModel.EditType == EditType.EditTypePassword) return EditPasswordTemplate;

            return null;
        }
    }
}
