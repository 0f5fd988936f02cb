/*
 * Attaches to a validation TextBlock inside an adorner template and binds its text to the current
 * validation error. A TextTrimmingConverter shortens the text so it fits into the part of the
 * editor not used by the editor's own value. Setting AdornedElement triggers the wiring: the text
 * binding, alignment and padding chosen by the container item type, and handlers that rebind when
 * the editor's value or size changes. The measuring helpers compute text widths with each
 * control's font so the converter can compare lengths in device-independent units.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using TelneNia.BindingObjects;
using PelreTec.Structure;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    public static class ValidationService
    {
        public static readonly DependencyProperty AdornedElementProperty = DependencyProperty.RegisterAttached("AdornedElement", typeof(AdornedElementPlaceholder), typeof(ValidationService), new PropertyMetadata(null, OnAdornedElementChanged));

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
            var validationControl = d as TextBlock;
            // Only editors derived from BaseEdit are handled; other adorned elements leave the
            // TextBlock unchanged.
            var editorControl = GetAdornedElement(d).AdornedElement as BaseEdit;

            if (validationControl == null || editorControl == null)
            {
                return;
            }

            ConfigureValidationControl(validationControl, editorControl);

            // Each event sets a fresh binding, which re-runs the converter against the editor's
            // current width and value.
            editorControl.EditValueChanged += (sender, args) => OnEditorChanged(sender, validationControl);
            editorControl.SizeChanged += (sender, args) => OnEditorChanged(sender, validationControl);
        }

        private static void ConfigureValidationControl(TextBlock validationControl, BaseEdit editorControl)
        {
            // The path is resolved against the TextBlock's data context. The converter receives
            // both controls so it can measure them.
            validationControl.SetBinding(TextBlock.TextProperty, new Binding("CurrentItem.ErrorContent")
            {
                Converter = new TextTrimmingConverter(editorControl, validationControl),
            });

            // Without a ContainerItemBinding no alignment or padding is applied. The converter
            // also has no item then, so messages pass through untrimmed.
            if (!(editorControl.DataContext is ContainerItemBinding currentBinding))
            {
                return;
            }

            validationControl.HorizontalAlignment = GetHorizontalAligmentForItem(currentBinding.ContainerItem.ContainerItemType);
            validationControl.Padding = GetPaddingForItem(currentBinding.ContainerItem.ContainerItemType);

            // improve display for memo values
            if (currentBinding.ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemMemo)
            {
                validationControl.VerticalAlignment = VerticalAlignment.Top;
            }
        }

        /// <summary>
        /// Person types reserve space on the left, and every other type reserves it on the right.
        /// The memo type also gets a small top offset. The converter reuses the nonzero side as its
        /// width buffer.
        /// </summary>
        public static Thickness GetPaddingForItem(OmContainerItem.OmContainerItemType type)
        {
            if (type == OmContainerItem.OmContainerItemType.PERSON || type == OmContainerItem.OmContainerItemType.PERSON_MEMBER)
            {
                return new Thickness(25, 0, 0, 0);
            }

            if (type == OmContainerItem.OmContainerItemType.AREA)
            {
                return new Thickness(0, 0, 20, 0);
            }

            if (type == OmContainerItem.OmContainerItemType.OM_PERSON)
            {
                return new Thickness(0, 0, 20, 0);
            }

            if (type == OmContainerItem.OmContainerItemType.ContainerItemMemo)
            {
                return new Thickness(0, 3, 25, 0);
            }

            return new Thickness(0, 0, 5, 0);
        }

        /// <summary>
        /// Extra width subtracted from the space available to the message. For person types it
        /// grows with the value: a 10-character value gives 30 + (10 / 3 * 2) = 30 + 3 * 2 = 36,
        /// using integer division. An empty value gives 30.
        /// </summary>
        public static int GetAdditionalPadding(OmContainerItem.OmContainerItemType type, string editorValue)
        {
            switch (type)
            {
                case OmContainerItem.OmContainerItemType.PERSON:
                case OmContainerItem.OmContainerItemType.PERSON_MEMBER:
                {
                    if (string.IsNullOrEmpty(editorValue))
                    {
                        return 30;
                    }
                    return 30 + (editorValue.Length / 3 * 2);
                }
                case OmContainerItem.OmContainerItemType.ContainerItemMemo:
                    return 30;
                case OmContainerItem.OmContainerItemType.AREA:
                case OmContainerItem.OmContainerItemType.OM_PERSON:
                    return 25;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Matches the padding rule: person types show the message on the left, all other types on
        /// the right.
        /// </summary>
        private static HorizontalAlignment GetHorizontalAligmentForItem(OmContainerItem.OmContainerItemType type)
        {
            switch (type)
            {
                case OmContainerItem.OmContainerItemType.PERSON:
                case OmContainerItem.OmContainerItemType.PERSON_MEMBER:
                    return HorizontalAlignment.Left;
                default:
                    return HorizontalAlignment.Right;
            }
        }

        private static void OnEditorChanged(object sender, TextBlock validationControl)
        {
            if (!(sender is BaseEdit editControl))
            {
                return;
            }
            validationControl.SetBinding(TextBlock.TextProperty, new Binding("CurrentItem.ErrorContent")
            {
                Converter = new TextTrimmingConverter(editControl, validationControl),
            });
        }

        /// <summary>
        /// Measures the editor's displayed value. A DateEdit is measured by its short date string
        /// instead of the raw edit value.
        /// </summary>
        public static Size MeasureString(BaseEdit e)
        {
            var text = Convert.ToString(e.EditValue);

            if (e is DateEdit dt)
            {
                text = dt.DateTime.ToShortDateString();
            }

            return MeasureString(new Typeface(e.FontFamily, e.FontStyle, e.FontWeight, e.FontStretch), e.FontSize, text);
        }

        public static Size MeasureString(TextBlock e, string text)
        {
            return MeasureString(new Typeface(e.FontFamily, e.FontStyle, e.FontWeight, e.FontStretch), e.FontSize, text);
        }

        /// <summary>
        /// Null text is measured as empty. Culture, left-to-right flow and the font decide the
        /// size, while the brush does not affect it.
        /// </summary>
        private static Size MeasureString(Typeface typeFace, double fontSize, string text)
        {
            if (text == null)
            {
                text = string.Empty;
            }

            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeFace, fontSize, Brushes.Black);
            return new Size(formattedText.Width, formattedText.Height);
        }
    }

    /// <summary>
    /// Trims a validation message to the space next to the editor's value. The container item is
    /// captured when the converter is built, which is one reason a new converter is bound on each
    /// editor change.
    /// </summary>
    public class TextTrimmingConverter : IValueConverter
    {
        private readonly BaseEdit _editorControl;
        private readonly TextBlock _validationControl;
        private readonly OmContainerItem _item;

        public TextTrimmingConverter(BaseEdit editorControl, TextBlock validationControl)
        {
            _editorControl = editorControl;
            _validationControl = validationControl;

            if (_editorControl.DataContext is ContainerItemBinding b)
            {
                _item = b.ContainerItem;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var nullableString = value as string;

            // Empty messages, messages of three characters or fewer, and editors without a
            // container item are returned unchanged.
            if (string.IsNullOrEmpty(nullableString) || nullableString.Length <= 3 || _item == null)
            {
                return nullableString;
            }

            // Available width = editor width − width of its current value − 25 − type padding. For
            // an AREA editor 300 wide with a value 100 wide, this gives 300 − 100 − 25 − 25 = 150.
            var visibleTextArea = _editorControl.ActualWidth - ValidationService.MeasureString(_editorControl).Width - 25;
            visibleTextArea -= ValidationService.GetAdditionalPadding(_item.ContainerItemType, System.Convert.ToString(_editorControl.EditValue));

            var padding = ValidationService.GetPaddingForItem(_item.ContainerItemType);
            // The buffer is the nonzero padding side, so 20 for AREA and 25 for person types.
            // Continuing the example, a message 120 wide needs 140 and fits; one 160 wide needs
            // 180 and is trimmed.
            var buffer = padding.Left.Equals(0) ? padding.Right : padding.Left;

            var newTextSize = ValidationService.MeasureString(_validationControl, nullableString).Width + buffer;

            if (newTextSize < visibleTextArea)
            {
                return nullableString;
            }

            // The loop removes the character just before the appended "..." and measures again,
            // this time without the buffer. If only the ellipsis would remain, an empty string is
            // returned instead.
            nullableString += "...";

            while (newTextSize > visibleTextArea)
            {
                nullableString = nullableString.Remove(nullableString.Length - 4, 1);
                newTextSize = ValidationService.MeasureString(_validationControl, nullableString).Width;

                if (nullableString.Length <= 3)
                {
                    return string.Empty;
                }
            }

            return nullableString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way only, so converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
