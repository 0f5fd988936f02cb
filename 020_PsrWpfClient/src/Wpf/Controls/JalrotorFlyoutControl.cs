using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using PsrClientLayer.Annotations;
using PrisaRio;


namespace PsrWpfClient.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for JalrotorFlyoutControl.xaml
    /// </summary>
    public partial class JalrotorFlyoutControl : INotifyPropertyChanged, IDisposable
    {
        #region >>> FIELD DEFINITIONS

        /// <summary>
        /// These are backing fields for the notifying properties. They are written only through the
        /// private setters, except _target in Dispose.
        /// </summary>
        bool _isOpen;
        UIElement _target;
        object _notificationContent;
        ImageSource _notificationImage;
        double _notificationImageWidth;
        double _notificationImageHeight;
        bool _staysOpen;
        bool _showIndicator;
        DevExpress.Xpf.Editors.Flyout.FlyoutPlacement _placement;
        HorizontalAlignment _indicatorHorizontalAlignment;
        VerticalAlignment _indicatorVerticalAlignment;
        bool _isStretchedPlacement;
        HorizontalAlignment _flyoutHorizontalAlignment;
        VerticalAlignment _flyoutVerticalAlignment;

        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        public JalrotorFlyoutControl()
        {
            InitializeComponent();
        }

        #region >>> DEPENDENCY PROPERTIES

        /// <summary>
        /// There is no default value or change callback, so the value is null until it is bound or
        /// set. It is read only by Initialize.
        /// </summary>
        public static readonly DependencyProperty TargetElementProperty = DependencyProperty.Register("TargetElement", typeof(UIElement), typeof(JalrotorFlyoutControl));

        #endregion

        #region >>> HELPER METHODS

        /// <summary>
        /// Every setting is applied on each call, so any argument left out falls back to its
        /// default rather than keeping the earlier value. A NaN image size is WPF's Auto, so the
        /// image uses its natural size.
        /// </summary>
        public void Initialize(UIElement target, ImageSource notificationImage, object notificationContent, MtoFlyoutPlacement placement = MtoFlyoutPlacement.Right,
                               bool showIndidcator = true, double notificationImageHeight = double.NaN, double notificationImageWidth = double.NaN,
                               bool staysOpen = true, HorizontalAlignment indicatorHorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment indicatorVerticalAlignment = VerticalAlignment.Center)
        {
            // The bound TargetElement takes precedence over the target argument, and it is read
            // only here. Setting TargetElement after this call has no effect until Initialize runs
            // again.
            if (TargetElement != null)
            {
                PsrTrace.ReportMessage(null, "Target set via Binding, ignore parameter");
                // use target element DP if set
                Target = TargetElement;
            }
            else
            {
                Target = target;
            }

            NotificationImage = notificationImage;
            NotificationContent = notificationContent;
            ShowIndicator = showIndidcator;
            NotificationImageHeight = notificationImageHeight;
            NotificationImageWidth = notificationImageWidth;
            StaysOpen = staysOpen;
            IndicatorHorizontalAlignment = indicatorHorizontalAlignment;
            IndicatorVerticalAlignment = indicatorVerticalAlignment;
            // Reset before the switch so that a non-stretched placement clears any stretched state
            // left by an earlier call. The stretched cases leave Placement at its previous value,
            // and the non-stretched cases leave the flyout alignments at theirs.
            IsStretchedPlacement = false;

            // set plcement
            switch (placement)
            {
                // The stretched cases run along one edge. Top and Bottom stretch horizontally,
                // while Left and Right stretch vertically.
                case MtoFlyoutPlacement.TopStretched:
                    IsStretchedPlacement = true;
                    FlyoutHorizontalAlignment = HorizontalAlignment.Stretch;
                    FlyoutVerticalAlignment = VerticalAlignment.Top;
                    break;

                case MtoFlyoutPlacement.BottomStretched:
                    IsStretchedPlacement = true;
                    FlyoutHorizontalAlignment = HorizontalAlignment.Stretch;
                    FlyoutVerticalAlignment = VerticalAlignment.Bottom;
                    break;

                case MtoFlyoutPlacement.LeftStretched:
                    IsStretchedPlacement = true;
                    FlyoutHorizontalAlignment = HorizontalAlignment.Left;
                    FlyoutVerticalAlignment = VerticalAlignment.Stretch;
                    break;

                case MtoFlyoutPlacement.RightStretched:
                    IsStretchedPlacement = true;
                    FlyoutHorizontalAlignment = HorizontalAlignment.Right;
                    FlyoutVerticalAlignment = VerticalAlignment.Stretch;
                    break;

                // The non-stretched cases map one-to-one onto the DevExpress FlyoutPlacement
                // values. A value that matches no case leaves Placement unchanged.
                case MtoFlyoutPlacement.Top:
                    Placement = DevExpress.Xpf.Editors.Flyout.FlyoutPlacement.Top;
                    break;

                case MtoFlyoutPlacement.Bottom:
                    Placement = DevExpress.Xpf.Editors.Flyout.FlyoutPlacement.Bottom;
                    break;

                case MtoFlyoutPlacement.Left:
                    Placement = DevExpress.Xpf.Editors.Flyout.FlyoutPlacement.Left;
                    break;

                case MtoFlyoutPlacement.Right:
                    Placement = DevExpress.Xpf.Editors.Flyout.FlyoutPlacement.Right;
                    break;
            }
        }

        public void Open()
        {
            if (this.Target == null)
            {
                // Open needs Target and NotificationContent to be set first, normally by
                // Initialize. The exception names the property rather than a method parameter.
                throw new ArgumentNullException("Target");
            }
            if (this.NotificationContent == null)
            {
                throw new ArgumentNullException("NotificationContent");
            }

            // Only the flag is set here, and the popup reacts to it through the PropertyChanged
            // notification.
            this.IsOpen = true;
        }

        public void Close()
        {
            // Close has no precondition and can be called when the popup is already closed or was
            // never initialized.
            IsOpen = false;
        }

        #endregion

        #region >>> PUBLIC PROPERTIES

        /// <summary>
        /// The XAML bindable target element (alternative for late Initialize calls)
        /// </summary>
        public UIElement TargetElement
        {
            get { return (UIElement)GetValue(TargetElementProperty); }
            set { SetValue(TargetElementProperty, value); }
        }

        /// <summary>
        /// Gets a value that indicates whether the popup is open or closed.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            // Like every setter here, this raises PropertyChanged even when the value is
            // unchanged, so calling Open twice notifies twice.
            private set { _isOpen = value; OnPropertyChanged(); }
        }
        
        /// <summary>
        /// Gets a target element placed in the popup.
        /// </summary>
        public UIElement Target
        {
            get { return _target; }
            private set { _target = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the notification content.
        /// </summary>
        public object NotificationContent
        {
            get { return _notificationContent; }
            private set { _notificationContent = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the notification image.
        /// </summary>
        public ImageSource NotificationImage
        {
            get { return _notificationImage; }
            private set { _notificationImage = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the width of the notification image.
        /// </summary>
        public double NotificationImageWidth
        {
            get { return _notificationImageWidth; }
            private set { _notificationImageWidth = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets the height of the notification image.
        /// </summary>
        public double NotificationImageHeight
        {
            get { return _notificationImageHeight; }
            private set { _notificationImageHeight = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the popup automatically closes when a user presses ESC.
        /// </summary>
        public bool StaysOpen
        {
            get { return _staysOpen; }
            private set { _staysOpen = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Indicates whether an visible indicator indicating an active errors should be shown.
        /// </summary>
        public bool ShowIndicator
        {
            get { return _showIndicator; }
            private set { _showIndicator = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Set placement of the inner flyout expander. Placement is always relative to the source target.
        /// </summary>
        public DevExpress.Xpf.Editors.Flyout.FlyoutPlacement Placement
        {
            get { return _placement; }
            private set { _placement = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Describes how the JalrotorFlyoutControl.Indicator should be positioned (and aligned) horizontally inside the placement target.
        /// Go back to default after stretched placement.
        /// </summary>
        public HorizontalAlignment IndicatorHorizontalAlignment
        {
            get { return _indicatorHorizontalAlignment; }
            private set { _indicatorHorizontalAlignment = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Describes how the JalrotorFlyoutControl.Indicator should be positioned (and aligned) vertically inside the placement target.
        /// Go back to default after stretched placement.
        /// </summary>
        public VerticalAlignment IndicatorVerticalAlignment
        {
            get { return _indicatorVerticalAlignment; }
            private set { _indicatorVerticalAlignment = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Indicates whether stretched positioning for the flyout is used
        /// </summary>
        public bool IsStretchedPlacement
        {
            get { return _isStretchedPlacement; }
            private set { _isStretchedPlacement = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Describes how the JalrotorFlyoutControl.Flyout should be positioned (and aligned) horizontally inside the placement target. 
        /// Only set for stretched placement.
        /// </summary>
        public HorizontalAlignment FlyoutHorizontalAlignment
        {
            get { return _flyoutHorizontalAlignment; }
            private set { _flyoutHorizontalAlignment = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Describes how the JalrotorFlyoutControl.Flyout should be positioned (and aligned) vertically inside the placement target. 
        /// Only set for stretched placement.
        /// </summary>
        public VerticalAlignment FlyoutVerticalAlignment
        {
            get { return _flyoutVerticalAlignment; }
            private set { _flyoutVerticalAlignment = value; OnPropertyChanged(); }
        }

        #endregion

        #region >>> INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The CallerMemberName attribute fills in the setter's property name, for example
            // "IsOpen". Listeners see nothing if no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public void Dispose()
        {
            // This clears the backing field directly, so no PropertyChanged is raised for Target.
            // A later Open throws unless Initialize sets a target again.
            _target = null;
        }
    }
}
