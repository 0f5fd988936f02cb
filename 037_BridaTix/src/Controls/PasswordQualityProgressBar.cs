/*
 * Extends the standard progress bar with two quality marker positions that a template can bind to.
 * The constructor loads the bar's own template from a resource dictionary in the assembly. The
 * SizeChanged handler then turns the two percentage properties into pixel offsets based on the
 * bar's current width and publishes them through the offset dependency properties. Offsets are
 * only recalculated on a resize, so changing a percentage or switching the indicator on afterwards
 * keeps the old offsets until the next size change.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Controls
{
    public class PasswordQualityProgressBar : ProgressBar
    {
        // apply the template
        public PasswordQualityProgressBar()
        {
            // The dictionary is merged into this control's own Resources so the lookup below finds
            // the key locally. FindResource throws when the key exists nowhere, so the null check
            // only covers a resource that is not a ControlTemplate.
            Resources.MergedDictionaries.Add(
                new ResourceDictionary() { Source = new Uri("/BridaTix;component/Templates/PasswordQualityProgressBarTemplate.xaml", UriKind.Relative) });
            ControlTemplate template = FindResource("PasswordQualityProgressBarTemplate") as ControlTemplate;

            if (template != null)
                Template = template;

            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!ShowPasswordQualityIndicator) 
                return;

            // A zero width or a zero percentage leaves both offsets unchanged, which on first use
            // means their default of 0.0.
            if (ActualWidth <= 0 || IndicatorLevel1Percentage == 0 || IndicatorLevel2Percentage == 0) 
                return;

            // Example: at a width of 250 with the default percentages 20 and 80, the markers land
            // at 50 and 200.
            IndicatorLevel1XPosition = IndicatorLevel1Percentage * ActualWidth / 100.0;
            IndicatorLevel2XPosition = IndicatorLevel2Percentage * ActualWidth / 100.0;
        }

        public bool ShowPasswordQualityIndicator
        {
            get
            {
                return (bool)GetValue(ShowPasswordQualityIndicatorProperty);
            }
            set
            {
                SetValue(ShowPasswordQualityIndicatorProperty, value);
            }
        }

 

        /// <summary>
        /// The X position of the first quality indicator 
        /// </summary>
        public double IndicatorLevel1XPosition
        {
            get
            {
                return (double)GetValue(IndicatorLevel1XPositionProperty);
            }
            private set
            {
                SetValue(IndicatorLevel1XPositionProperty, value);
            }
        }

        /// <summary>
        /// The X position of the second quality indicator 
        /// </summary>
        public double IndicatorLevel2XPosition 
        {
            get
            {
                return (double)GetValue(IndicatorLevel2XPositionProperty);
            }
            private set
            {
                SetValue(IndicatorLevel2XPositionProperty, value);
            }
        }

        /// <summary>
        /// The progress in percentage for the first level indicator
        /// </summary>
        public int IndicatorLevel1Percentage
        {
            get
            {
                return (int)GetValue(IndicatorLevel1PercentageProperty);
            }
            set
            {
                SetValue(IndicatorLevel1PercentageProperty, value);
            }
        }

        /// <summary>
        /// The progress in percentage for the second level indicator
        /// </summary>
        public int IndicatorLevel2Percentage 
        {
            get
            {
                return (int)GetValue(IndicatorLevel2PercentageProperty);
            }
            set
            {
                SetValue(IndicatorLevel2PercentageProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, which makes the size handler skip the offset calculation entirely.
        /// </summary>
        public static readonly DependencyProperty ShowPasswordQualityIndicatorProperty =
            DependencyProperty.Register("ShowPasswordQualityIndicator", typeof(bool),
                typeof(PasswordQualityProgressBar),
                new UIPropertyMetadata(false));

        public static readonly DependencyProperty IndicatorLevel1XPositionProperty =
            DependencyProperty.Register("IndicatorLevel1XPosition", typeof(double),
                typeof(PasswordQualityProgressBar),
                null);

        public static readonly DependencyProperty IndicatorLevel2XPositionProperty =
            DependencyProperty.Register("IndicatorLevel2XPosition", typeof(double),
                typeof(PasswordQualityProgressBar),
                null);

        /// <summary>
        /// Percentages are not range-checked: a value above 100 places a marker past the bar's
        /// right edge, and a negative one places it before the left edge.
        /// </summary>
        public static readonly DependencyProperty IndicatorLevel1PercentageProperty =
            DependencyProperty.Register("IndicatorLevel1Percentage", typeof(int),
                typeof(PasswordQualityProgressBar),
                new UIPropertyMetadata(20));

        public static readonly DependencyProperty IndicatorLevel2PercentageProperty =
            DependencyProperty.Register("IndicatorLevel2Percentage", typeof(int),
                typeof(PasswordQualityProgressBar),
                new UIPropertyMetadata(80));
    }
}
