/*
 * Picks the editor template for one option row in an options editing view. It takes the option
 * binding from an OptionEditViewModel and first checks its category, then its OptionType. Template
 * properties are set by whoever declares the selector, and any property left unset yields null.
 */
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Common;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class OptionEditTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A non-OptionEditViewModel item and a missing Model or Option all end up as null
            // here, so no template is chosen.
            OptionsBinding option = (item as OptionEditViewModel)?.Model.Option;

            if (option == null)
                return null;

            // The category test runs before any type test, so an option in this category gets the
            // shortcut editor whatever its OptionType is.
            if (option.Category == "OptionCategoryKeyboardShortcuts")
            {
                return OptionKeyboardShortcutTemplate;
            }

            // Each type test uses ==, so only that exact type matches: a subclass of
            // MtoOptionBoolean, for example, does not get this template.
            if (option.OptionType == typeof(MtoOptionBoolean))
            {
                return OptionBooleanTemplate;
            }

            if (option.OptionType == typeof(MtoOptionDateTime))
            {
                return OptionDateTimeTemplate;
            }

            if (option.OptionType == typeof(MtoOptionIntegerExt))
            {
                return OptionIntegerExtTemplate;
            }

            if (option.OptionType == typeof(MtoOptionInteger))
            {
                return OptionIntegerTemplate;
            }

            if (option.OptionType == typeof(JalrotorOptionString))
            {
                return OptionStringTemplate;
            }

            if (option.OptionType == typeof(MtoOptionFile))
            {
                return OptionFilePathTemplate;
            }

            if (option.OptionType == typeof(MtoOptionFolder))
            {
                return OptionFolderPathTemplate;
            }

            if (option.OptionType == typeof(MtoOptionList))
            {
                return OptionListTemplate;
            }

            if (option.OptionType == typeof(MtoOptionTime))
            {
                return OptionTimeTemplate;
            }

            // The UI scale editor is used only when both the type is MtoOptionDoubleExt and the
            // name is ApplicationUiScale. A MtoOptionDoubleExt option with any other name matches
            // no branch and ends up null.
            if (option.OptionType == typeof(MtoOptionDoubleExt) && option.Name == "ApplicationUiScale")
            {
                return OptionUiScaleTemplate;
            }

            // An MtoOptionDouble option named ApplicationUiScale is excluded here. It matches no
            // later branch either, so it also gets null.
            if (option.OptionType == typeof(MtoOptionDouble) && option.Name != "ApplicationUiScale")
            {
                return OptionDoubleTemplate;
            }

            if (option.OptionType == typeof(MtoOptionGlobalEncrypted))
            {
                return OptionPasswordTemplate;
            }

            // Types not listed above fall through to null, the same result as a missing option.
            return null;
        }

        public DataTemplate OptionBooleanTemplate { get; set; }

        public DataTemplate OptionDateTimeTemplate { get; set; }

        public DataTemplate OptionIntegerTemplate { get; set; }

        public DataTemplate OptionDoubleTemplate { get; set; }

        public DataTemplate OptionStringTemplate { get; set; }

        public DataTemplate OptionTimeTemplate { get; set; }

        public DataTemplate OptionFilePathTemplate { get; set; }

        public DataTemplate OptionFolderPathTemplate { get; set; }

        public DataTemplate OptionListTemplate { get; set; }

        public DataTemplate OptionUiScaleTemplate { get; set; }

        public DataTemplate OptionKeyboardShortcutTemplate { get; set; }

        public DataTemplate OptionIntegerExtTemplate { get; set; }

        public DataTemplate OptionPasswordTemplate { get; set; }
    }
}
