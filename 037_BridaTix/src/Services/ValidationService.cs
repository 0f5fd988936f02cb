/*
 * Fits a validation error message beside a DevExpress editor, within the space the editor's own
 * text leaves free. The AdornedElement attached property is set on a TextBlock in an error
 * template. When it changes, the TextBlock's text is bound to CurrentItem.ErrorContent through a
 * TextTrimmingConverter, and the editor's EditValueChanged and SizeChanged events rebuild that
 * binding so the trimming is recomputed. Alignment and padding depend on the
 * JalrotorContainerItemType found through a ContainerItem property on the editor's DataContext,
 * which both this class and the converter read by reflection.
 */
using DevExpress.Xpf.Editors;
using QuaveVia.PsrService;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Binding = System.Windows.Data.Binding;

namespace BridaTix.Services
{
    public static class ValidationService
    {
        public static readonly DependencyProperty AdornedElementProperty = 
            DependencyProperty.RegisterAttached("AdornedElement", 
                                                typeof(AdornedElementPlaceholder), 
                                                typeof(ValidationService), 
                                                new PropertyMetadata(null, OnAdornedElementChanged));

        public static AdornedElementPlaceholder GetAdornedElement(DependencyObject d)
        {
            return d.GetValue(AdornedElementProperty) as AdornedElementPlaceholder;
        }

        public static void SetAdornedElement(DependencyObject d, AdornedElementPlaceholder value)
        {
            d.SetValue(AdornedElementProperty, value);
        }

        private static void OnAdornedElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a TextBlock that adorns a BaseEdit is configured; any other pairing is left
            // untouched.
            var validationControl = d as TextBlock;
            var adornedElement = GetAdornedElement(d).AdornedElement as BaseEdit;

            if (validationControl == null || adornedElement == null)
                return;

            ConfigureValidationControl(validationControl, adornedElement);

            // Each edit or resize re-creates the binding, which makes the converter run again with
            // the editor's current width and text.
            adornedElement.EditValueChanged += (sender, args) => 
            {
                OnEditorChanged(sender, validationControl); 
            };

            adornedElement.SizeChanged += (sender, args) =>
            {
                OnEditorChanged(sender, validationControl);
            };
        }

        private static void ConfigureValidationControl(TextBlock validationControl, BaseEdit editorControl)
        {
            Binding errorMessageBinding = new Binding(path: "CurrentItem.ErrorContent")
            {
                Converter = new TextTrimmingConverter(editorControl, validationControl)
            };

            validationControl.SetBinding(TextBlock.TextProperty, errorMessageBinding);

            // If the DataContext has no ContainerItem property, or its value is not a
            // JalrotorContainerItem, the TextBlock keeps its own alignment and padding.
            PropertyInfo containerItem = editorControl.DataContext.GetType().GetProperty("ContainerItem");

            if (containerItem == null)
                return;

            if (containerItem.GetValue(editorControl.DataContext) is JalrotorContainerItem item)
            {
                validationControl.HorizontalAlignment = GetHorizontalAligmentForItem(item.ContainerItemType);
                validationControl.Padding = GetPaddingForItem(item.ContainerItemType);

                // IP range messages are also pinned to the top, in line with the 3-unit top
                // padding from GetPaddingForItem.
                if(item.ContainerItemType == JalrotorContainerItemType.IpRange)
                    validationControl.VerticalAlignment = VerticalAlignment.Top;
            }
        }

        public static Thickness GetPaddingForItem(JalrotorContainerItemType type)
        {
            if (type == JalrotorContainerItemType.ContainerItemPassword)
            {
                return new Thickness(25, 0, 0, 0);
            }

            if (type == JalrotorContainerItemType.File || type == JalrotorContainerItemType.NewFile)
            {
                return new Thickness(0, 0, 20, 0);
            }

            if (type == JalrotorContainerItemType.IpRange)
            {
                return new Thickness(0, 3, 25, 0);
            }

            return new Thickness(0, 0, 5, 0);
        }

        /// <summary>
        /// Returns extra width reserved beside the editor text. For passwords it grows with the
        /// value length using integer division: 10 characters give 30 + 10 / 3 * 2 = 30 + 3 * 2 =
        /// 36.
        /// </summary>
        public static int GetAdditionalPadding(JalrotorContainerItemType type, string editorValue)
        {
            if (type == JalrotorContainerItemType.ContainerItemPassword)
            {
                if (string.IsNullOrEmpty(editorValue))
                    return 30;

                return 30 + editorValue.Length / 3 * 2;
            }

            if (type == JalrotorContainerItemType.IpRange)
                return 30;

            if (type == JalrotorContainerItemType.File || type == JalrotorContainerItemType.NewFile)
                return 25;

            return 5;
        }

        /// <summary>
        /// Only password items place the message on the left; all other types align it right.
        /// </summary>
        private static HorizontalAlignment GetHorizontalAligmentForItem(JalrotorContainerItemType type)
        {
            if (type == JalrotorContainerItemType.ContainerItemPassword)
            {
                return HorizontalAlignment.Left;
            }

            return HorizontalAlignment.Right;
        }

        private static void OnEditorChanged(object sender, TextBlock validationControl)
        {
            if (!(sender is BaseEdit editorControl))
                return;

            Binding errorMessageBinding = new Binding(path: "CurrentItem.ErrorContent")
            {
                Converter = new TextTrimmingConverter(editorControl, validationControl)
            };

            validationControl.SetBinding(TextBlock.TextProperty, errorMessageBinding);
        }

        /// <summary>
        /// A DateEdit is measured by its short date string rather than its raw EditValue, so the
        /// width follows the displayed date.
        /// </summary>
        public static Size MeasureString(BaseEdit e)
        {
            string text = Convert.ToString(e.EditValue);

            if(e is DateEdit dateEdit)
                text = dateEdit.DateTime.ToShortDateString();

            return MeasureString(new Typeface(e.FontFamily, e.FontStyle, e.FontWeight, e.FontStretch), e.FontSize, text);
        }

        public static Size MeasureString(TextBlock e, string text)
        {
            return MeasureString(new Typeface(e.FontFamily, e.FontStyle, e.FontWeight, e.FontStretch), e.FontSize, text);
        }

        /// <summary>
        /// Null text is measured as empty, and the brush has no effect on the measured size.
        /// </summary>
        private static Size MeasureString(Typeface typeFace, double fontSize, string text)
        {
            if (text == null)
                text = string.Empty;

            FormattedText formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeFace, fontSize, Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }
    }

    /// <summary>
    /// Shortens an error message so it fits in the editor's width beside the editor's own text,
    /// ending it with an ellipsis when it has to be cut.
    /// </summary>
    public class TextTrimmingConverter : IValueConverter
    {
        private readonly BaseEdit _editorControl;
        private readonly TextBlock _validationControl;
        private readonly JalrotorContainerItem _item;

        public TextTrimmingConverter(BaseEdit editorControl, TextBlock validationControl)
        {
            _editorControl = editorControl;
            _validationControl = validationControl;

            // The container item is read only once, here. A later change of the DataContext is
            // seen only through a new converter, such as the one OnEditorChanged creates.
            PropertyInfo containerItem = editorControl.DataContext.GetType().GetProperty("ContainerItem");

            if (containerItem == null)
                return;

            if (!(containerItem.GetValue(editorControl.DataContext) is JalrotorContainerItem item))
                return;

            _item = item;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;

            // Null, empty and messages of up to three characters are returned unchanged.
            if (string.IsNullOrEmpty(text) || text.Length <= 3)
            {
                return text;
            }

            // The free width is the editor width minus its text width, minus 25 units, minus the
            // item's extra padding. Example: an editor 300 wide whose text measures 100, with no
            // item, gives 175.
            double maxWidth = _editorControl.ActualWidth -
                              ValidationService.MeasureString(_editorControl).Width -
                              25 -
                              (_item == null ? 0 : ValidationService.GetAdditionalPadding(_item.ContainerItemType, System.Convert.ToString(_editorControl.EditValue)));

            Thickness containerItemPadding = _item == null ? new Thickness(0) : ValidationService.GetPaddingForItem(_item.ContainerItemType);
            // The message padding is the left padding when it is set, otherwise the right padding:
            // 25 for a password, 20 for a file.
            double validationControlPadding = containerItemPadding.Left.Equals(0) ? containerItemPadding.Right : containerItemPadding.Left;

            double validationControlLength = ValidationService.MeasureString(_validationControl, text).Width + validationControlPadding;

            if (validationControlLength < maxWidth)
            {
                return text;
            }

            // From here the character just before the ellipsis is removed and the rest is measured
            // again until it fits. Example: "Required field" becomes "Required field...", then
            // "Required fiel...", and so on.
            text += "...";

            while (validationControlLength > maxWidth)
            {
                text = text.Remove(text.Length - 4, 1);

                validationControlLength = ValidationService.MeasureString(_validationControl, text).Width;

                // Once only the ellipsis is left, nothing can fit, so an empty message is shown.
                if (text.Length <= 3)
                {
                    return string.Empty;
                }
            }

            return text;
        }

        /// <summary>
        /// The binding only runs from the source to the TextBlock, so converting back is not
        /// supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
