/*
 * Text block with two extra properties. AutoToolTip is passed on to TextBlockAutoToolTip, and
 * MaxLines is turned into a MaxHeight using the line height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PsrBaseTheme.Utils;

namespace BridaTix.Controls
{
    public class JalrotorTextBlock : TextBlock
    {
        public bool AutoToolTip
        {
            get => (bool)GetValue(AutoToolTipProperty);
            set => SetValue(AutoToolTipProperty, value);
        }

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        public JalrotorTextBlock()
        {
            // The change callback does not run for the default value, so the default true is
            // applied here.
            TextBlockAutoToolTip.SetEnabled(this, this.AutoToolTip);
        }

        private static void AutoToolTipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is JalrotorTextBlock textBlock))
                return;

            TextBlockAutoToolTip.SetEnabled(textBlock, (bool)e.NewValue);
        }

        /// <summary>
        /// Recalculated only when MaxLines changes. Later font or line-height changes leave
        /// MaxHeight as it was.
        /// </summary>
        private static void OnMaxLinesPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is JalrotorTextBlock textBlock))
                return;

            var lineHeight = textBlock.LineHeight;
            if (Double.IsNaN(lineHeight))
            {
                // LineHeight is NaN when left automatic, so it is estimated instead. For example,
                // font size 12 with line spacing 1.33 gives ceil(15.96) = 16, and MaxLines 3 then
                // yields 48.
                lineHeight = Math.Ceiling(textBlock.FontSize * textBlock.FontFamily.LineSpacing);
            }
            textBlock.MaxHeight = lineHeight * textBlock.MaxLines;
        }

        public static readonly DependencyProperty AutoToolTipProperty = DependencyProperty.Register(@"AutoToolTip", typeof(bool), typeof(JalrotorTextBlock), new PropertyMetadata(true, AutoToolTipPropertyChanged));
        /// <summary>
        /// MaxLines defaults to 0 without running the callback, so MaxHeight is left untouched
        /// until MaxLines is set.
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty = DependencyProperty.Register(@"MaxLines", typeof(int), typeof(JalrotorTextBlock), new PropertyMetadata(0, OnMaxLinesPropertyChangedCallback));
    }
}
