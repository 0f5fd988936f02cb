/*
 * Plays a time span as a sequence of images: a timer advances a slider whose position is the
 * fraction of the span between the earliest and latest TimeLine dates, and each slider change is
 * turned back into a date that updates DisplayText and is passed to DateChangedCommand. The shown
 * image comes from a binding with path ActiveItem, not from this code. OnApplyTemplate finds the
 * template parts, hooks their events, computes the mapping and starts playback; Unloaded tears
 * this down and a later Loaded repeats it. Thumb drags and IsLoading pause the timer without
 * changing _isRunning, the user's play state.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using PrisaRio;

namespace BridaTix.Controls
{
    public class ImagesPlayerControl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Frames per second when Fps is not set; at 24 the timer fires about every 41.67 ms.
        /// </summary>
        private const int DefaultFps = 24;
        private const int DefaultSpeedFactor = 1;
        /// <summary>
        /// Speeds the speed button steps through in this order, wrapping from 8 back to 1.
        /// </summary>
        private readonly int[] _speedFactorOptions = { 1, 2, 4, 8 };
        /// <summary>
        /// Span from earliest to latest TimeLine date in seconds, used to derive _step.
        /// </summary>
        private double _timeFactor;
        /// <summary>
        /// Slider advance per timer tick at 1x, 1/(span·Fps), so that Fps ticks at 1x cover one
        /// second of the span.
        /// </summary>
        private double _step;

        /// <summary>
        /// Ends of the slider's range: _startDate maps to 0 and _endDate to 1.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;

        #region UI

        private Button _playButton;
        private Button _changeSpeedButton;
        private Slider _timeline;
        /// <summary>
        /// Null until the first play and again after Unloaded.
        /// </summary>
        private Timer _playtimer;
        private DockPanel _imagePanel;

        #endregion

        /// <summary>
        /// _isRunning is the play state the user chose; while _isDragging is set, slider changes
        /// are only stored in _tempTimlineValue until the thumb is released.
        /// </summary>
        private bool _isRunning;
        private bool _isDragging;
        private double _tempTimlineValue;

        #region Public Properties
        
        #region DependencyObjects

        // Using a DependencyProperty as the backing store for ActiveItem.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ActiveItemProperty = DependencyProperty.Register(
            "ActiveItem",
            typeof(object),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Executed with the date of the slider position each time that position is applied,
        /// whether by playback, a jump or user input.
        /// </summary>
        public static readonly DependencyProperty DateChangedCommandProperty = DependencyProperty.Register(
            "DateChangedCommand",
            typeof(DelegateCommand<DateTime>),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// TimeLineChanged runs only when a new sequence is assigned; adding to or removing from
        /// the same collection does not raise the callback, so span and ticks keep their earlier
        /// values.
        /// </summary>
        public static readonly DependencyProperty TimeLineProperty = DependencyProperty.Register(
            "TimeLine",
            typeof(IEnumerable<DateTime>),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            (d, e) => {((ImagesPlayerControl)d).TimeLineChanged(); }
            ));

        /// <summary>
        /// Multiplier on the slider advance per tick; the speed button only sets 1, 2, 4 or 8, but
        /// any int can be bound.
        /// </summary>
        public static readonly DependencyProperty SpeedFactorProperty = DependencyProperty.Register(
            "SpeedFactor",
            typeof(int),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            DefaultSpeedFactor
            ));

        /// <summary>
        /// Read when the timer is created and when TimeLine is set; the property has no change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty FpsProperty = DependencyProperty.Register(
            "Fps",
            typeof(int),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            DefaultFps
            ));

        /// <summary>
        /// When true, playback skips stretches of one second or more that contain no TimeLine date,
        /// see CheckJumpToNextTick.
        /// </summary>
        public static readonly DependencyProperty IgnoreIdleProperty = DependencyProperty.Register(
            "IgnoreIdle",
            typeof(bool),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            false
            ));

        public static readonly DependencyProperty DisplayTextProperty = DependencyProperty.Register(
            "DisplayText",
            typeof(string),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            null
            ));

        public static readonly DependencyProperty SpeedTextProperty = DependencyProperty.Register(
            "SpeedText",
            typeof(string),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            string.Format("{0}x", DefaultSpeedFactor)
            ));

        /// <summary>
        /// Switches the image between fitted display and its own size inside a scroll viewer.
        /// </summary>
        public static readonly DependencyProperty RealSizeImagesProperty = DependencyProperty.Register(
            "RealSizeImages",
            typeof(bool),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            (d, e) => {((ImagesPlayerControl)d).RealSizeImagesChanged(); }
        ));

        /// <summary>
        /// While true, controls are disabled and the timer is paused without clearing the play
        /// state.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(
            "IsLoading",
            typeof(bool),
            typeof(ImagesPlayerControl),
            new UIPropertyMetadata(
            (d, e) => {((ImagesPlayerControl)d).IsLoadingChanged(); }
            ));

        #endregion

        #region CLR Properties

        public object ActiveItem
        {
            get { return GetValue(ActiveItemProperty); }
            set { SetValue(ActiveItemProperty, value); }
        }

        public DelegateCommand<DateTime> DateChangedCommand
        {
            get { return (DelegateCommand<DateTime>)GetValue(DateChangedCommandProperty); }
            set { SetValue(DateChangedCommandProperty, value); }
        }

        public IEnumerable<DateTime> TimeLine
        {
            get { return (IEnumerable<DateTime>)GetValue(TimeLineProperty); }
            set { SetValue(TimeLineProperty, value); }
        }

        public int SpeedFactor
        {
            get { return (int)GetValue(SpeedFactorProperty); }
            set { SetValue(SpeedFactorProperty, value); }
        }

        public int Fps
        {
            get { return (int)GetValue(FpsProperty); }
            set { SetValue(FpsProperty, value); }
        }

        public bool IgnoreIdle
        {
            get { return (bool)GetValue(IgnoreIdleProperty); }
            set { SetValue(IgnoreIdleProperty, value); }
        }

        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
            set { SetValue(DisplayTextProperty, value); }
        }

        public string SpeedText
        {
            get { return (string)GetValue(SpeedTextProperty); }
            set { SetValue(SpeedTextProperty, value); }
        }

        public bool RealSizeImages
        {
            get { return (bool)GetValue(RealSizeImagesProperty); }
            set { SetValue(RealSizeImagesProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        #endregion

        #endregion

        #region Init and Events

        static ImagesPlayerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImagesPlayerControl), new FrameworkPropertyMetadata(typeof(ImagesPlayerControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unloaded tears the parts down and re-arms Loaded, so a control removed and added
            // again runs this method once more from OnLoaded.
            Unloaded += OnUnloaded;
            Loaded -= OnLoaded;

            if (Template != null)
            {
                var playButton = Template.FindName("PlayButton", this) as Button;

                if (playButton != null && !ReferenceEquals(playButton, _playButton))
                {
                    playButton.Click -= PlayButtonOnClick;
                }

                _playButton = playButton;

                if (_playButton != null)
                {
                    _playButton.Click += PlayButtonOnClick;
                }

                var changeSpeedButton = Template.FindName("ChangeSpeedButton", this) as Button;

                if (changeSpeedButton != null && !ReferenceEquals(changeSpeedButton, _changeSpeedButton))
                {
                    changeSpeedButton.Click -= ChangeSpeedButtonOnClick;
                }

                _changeSpeedButton = changeSpeedButton;

                if (_changeSpeedButton != null)
                {
                    _changeSpeedButton.Click += ChangeSpeedButtonOnClick;
                }

                var timeline = Template.FindName("Timeline", this) as Slider;

                if (timeline != null && !ReferenceEquals(timeline, _timeline))
                {
                    timeline.ValueChanged -= TimelineValueChanged;
                    timeline.Loaded -= TimelineOnLoaded;

                    var track = (Track)timeline.Template.FindName("PART_Track", timeline);
                    var timeLineThumb = track?.Thumb;

                    if (timeLineThumb != null)
                    {
                        timeLineThumb.DragStarted -= ThumbOnDragStarted;
                        timeLineThumb.DragCompleted -= ThumbOnDragCompleted;
                    }
                }

                _timeline = timeline;

                if (_timeline != null)
                {
                    _timeline.ValueChanged += TimelineValueChanged;
                    // The thumb only exists once the slider's own template is applied, so its drag
                    // handlers are attached in TimelineOnLoaded.
                    _timeline.Loaded += TimelineOnLoaded;
                }

                _imagePanel = Template.FindName("ImagePanel", this) as DockPanel;
            }

            // Enabled state follows IsLoading first; TimeLineChanged then disables the slider and
            // buttons again when there are fewer than two dates.
            DisableControls(!IsLoading);
            TimeLineChanged();

            InitializeImage(false);

            // Playback starts as soon as the template is applied; with no timer yet,
            // PlayButtonOnClick creates one.
            PlayButtonOnClick(this, null);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            // The timer is stopped and disposed here; after a reload PlayButtonOnClick finds it
            // null and creates a new one.
            Loaded += OnLoaded;

            StopTimer();
            _playtimer?.Dispose();
            _playtimer = null;

            if (_playButton != null)
            {
                _playButton.Click -= PlayButtonOnClick;
                _playButton = null;
            }

            if (_changeSpeedButton != null)
            {
                _changeSpeedButton.Click -= ChangeSpeedButtonOnClick;
                _changeSpeedButton = null;
            }

            if (_timeline != null)
            {
                _timeline.ValueChanged -= TimelineValueChanged;
                _timeline.Loaded -= TimelineOnLoaded;
                _timeline = null;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            // Repeats the whole template setup, which also restarts playback because StopTimer
            // cleared _isRunning on unload.
            OnApplyTemplate();
        }

        private void TimelineOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The thumb is reached through PART_Track, the track part name of the standard Slider
            // template.
            var track = (Track)(sender as Slider)?.Template.FindName("PART_Track", _timeline);
            var timeLineThumb = track?.Thumb;

            if(timeLineThumb == null) { return; }

            timeLineThumb.DragStarted += ThumbOnDragStarted;
            timeLineThumb.DragCompleted += ThumbOnDragCompleted;
        }

        private void ThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _isDragging = true;
            // Only the timer stops; _isRunning stays true so ThumbOnDragCompleted can resume
            // playback.
            if (_isRunning)
            {
                _playtimer?.Stop();
            }
        }

        private void ThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _isDragging = false;
            // The position is applied once, at release, instead of on every value change during
            // the drag.
            ChangeActiveTimelineValue(_tempTimlineValue);

            if (_isRunning)
            {
                _playtimer?.Start();
            }
        }

        private void ChangeSpeedButtonOnClick(object sender, RoutedEventArgs e)
        {
            // If SpeedFactor is not one of the options, i stays 0 and the next speed is 2; for
            // example 3 becomes 2, while 8 wraps to 1.
            var i = 0;
            for (var j = 0; j < _speedFactorOptions.Length; j++)
            {
                if (_speedFactorOptions[j] == SpeedFactor)
                {
                    i = j;
                    break;
                }
            }

            var nextIndex = i + 1;
            if (nextIndex >= _speedFactorOptions.Length)
            {
                nextIndex = 0;
            }

            SpeedFactor = _speedFactorOptions[nextIndex];
            SpeedText = string.Format("{0}x", SpeedFactor);
        }

        #endregion

        #region Timer

        private void CreateTimer()
        {
            if (_playtimer != null)
            {
                _playtimer.Stop();
                _playtimer.Dispose();
                _playtimer = null;
            }

            // Interval in milliseconds, 1000/24 ≈ 41.67 at Fps 24. A System.Timers.Timer raises
            // Elapsed on a thread-pool thread, hence the dispatcher call in PlaytimerOnElapsed.
            var timeout = 1000 / Convert.ToDouble(Fps);
            _playtimer = new Timer(timeout);
            _playtimer.Elapsed += PlaytimerOnElapsed;
        }

        private void StartTimer()
        {
            _playtimer?.Start();
            _isRunning = true;
        }

        private void StopTimer()
        {
            _playtimer?.Stop();
            _isRunning = false;
        }

        #endregion

        private void PlayButtonOnClick(object sender, RoutedEventArgs e)
        {
            if (_isRunning)
            {
                StopTimer();
            }
            else
            {
                if (_playtimer == null)
                {
                    CreateTimer();
                }

                // Pressing play at the slider's maximum restarts from the beginning.
                if (_timeline.Value == _timeline.Maximum)
                {
                    _timeline.Value = 0;
                }

                StartTimer();
            }
        }

        private void PlaytimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher?.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    // _timeline is null after Unloaded, so a tick queued before then only stops
                    // the timer; once the value reaches 1, the end date, playback stops.
                    if (_timeline != null && _timeline.Value < 1)
                    {
                        // With a 120 s span at Fps 24, 24 ticks of 1/2880 move the slider 1/120
                        // per second, so the span plays in 120 s at 1x and 30 s at 4x. Setting
                        // Value raises TimelineValueChanged, which publishes the new date.
                        _timeline.Value += _step * SpeedFactor;
                        if (IgnoreIdle)
                        {
                            CheckJumpToNextTick();
                        }
                    }
                    else
                    {
                        StopTimer();
                    }
                }
                catch (Exception ex)
                {
                    // A failing tick is reported and the timer keeps running, so the next tick
                    // tries again.
                    PsrTrace.ReportMessage(null, "Exception on PlaytimerElapsed", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                }
            }));
        }

        private void CheckJumpToNextTick()
        {
            if (TimeLine == null ||!(TimeLine.Count() > 1))
            {
                return;
            }

            var date = GetDateTimeFromTick();
            var lastDateTime = new List<DateTime>();

            // Copied once so both queries below work on the same entries.
            foreach (var d in TimeLine)
            {
                lastDateTime.Add(d);
            }

            // With no entry before the current date, LastOrDefault yields DateTime's default
            // value, so the gap is huge and the jump happens at once.
            var last = lastDateTime.LastOrDefault(d => d < date);

            // Example: entries at 0 s, 10 s and 60 s of the span; playback passes 10 s normally,
            // and at about 11 s the gap from 10 s reaches one second, so the slider jumps to the
            // 60 s tick.
            if ((date - last).TotalSeconds < 1)
            {
                return;
            }

            // With no later entry, the jump goes to the end date, which maps to slider value 1.
            var nextDateTime = lastDateTime.Where(d => d > date).DefaultIfEmpty(_endDate).First();
            _timeline.Value = GetTickFromDateTime(nextDateTime);
        }

        private void TimelineValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isDragging)
            {
                _tempTimlineValue = e.NewValue;
                return;
            }

            ChangeActiveTimelineValue(e.NewValue);
        }

        private void ChangeActiveTimelineValue(double value)
        {
            // The date is read from the slider's current value through GetDateTimeFromTick.
            var date = GetDateTimeFromTick();

            UpdateDisplayText(date);
            DateChangedCommand?.Execute(date);
        }

        private void TimeLineChanged()
        {
            DoubleCollection dateTimeCollection;

            // With fewer than two entries there is no span to play, so the controls are disabled.
            // Before the template is applied there is nothing to update; OnApplyTemplate calls this.
            if (_timeline == null || _changeSpeedButton == null || _playButton == null)
            {
                return;
            }

            if (TimeLine == null || !(TimeLine.Count() > 1))
            {
                _timeline.IsEnabled = false;
                _changeSpeedButton.IsEnabled = false;
                _playButton.IsEnabled = false;
                return;
            }

            _timeline.IsEnabled = !IsLoading;
            _changeSpeedButton.IsEnabled = !IsLoading;
            _playButton.IsEnabled = !IsLoading;

            // Min and Max are used, so TimeLine need not be sorted.
            _startDate = TimeLine.Min();
            _endDate = TimeLine.Max();
            UpdateDisplayText(_startDate);

            // Example: 10:00:00 to 10:02:00 gives _timeFactor 120 and, at Fps 24, _step 1/2880.
            _timeFactor = (_endDate - _startDate).TotalSeconds;
            _step = 1 / (_timeFactor * Convert.ToDouble(Fps));
            dateTimeCollection = new DoubleCollection();

            // Each date becomes a tick at its fraction of the span; 10:00:30 in the span above
            // sits at 0.25.
            foreach (var d in TimeLine)
            {
                dateTimeCollection.Add(GetTickFromDateTime(d));
            }

            _timeline.Ticks = dateTimeCollection;
        }

        private void UpdateDisplayText(DateTime date)
        {
            var timeSpan = _endDate - _startDate;
            // Subtracting start + (end − date) from end leaves date − start, the elapsed time;
            // with the span above, 10:00:30 shows "00:30 / 02:00".
            var actualTimeSpan = _endDate - _startDate.AddSeconds((_endDate - date).TotalSeconds);
            var format = @"hh\:mm\:ss";
            // Hours are left out when the whole span is under one hour.
            if (timeSpan.TotalHours < 1)
            {
                format = @"mm\:ss";
            }
            DisplayText = actualTimeSpan.ToString(format) + " / " + timeSpan.ToString(format);
        }

        private double GetTickFromDateTime(DateTime date)
        {
            // Since _step·Fps equals 1/_timeFactor, this is elapsed seconds divided by the span;
            // GetDateTimeFromTick is the inverse. Both need _startDate and _step as set by
            // TimeLineChanged.
            return (date - _startDate).TotalSeconds * _step * Convert.ToDouble(Fps);
        }

        private DateTime GetDateTimeFromTick()
        {
            var seconds = _timeline.Value / _step / Convert.ToDouble(Fps);
            return _startDate.AddSeconds(seconds);
        }

        #region UI

        private void InitializeImage(bool showScrollbars)
        {
            _imagePanel.Children.Clear();
            var image = new Image();
            // The binding names no source, so ActiveItem is resolved on the image's inherited
            // DataContext.
            image.SetBinding(Image.SourceProperty, new Binding("ActiveItem"));
            image.SetValue(DockPanel.DockProperty, Dock.Top);
            if (showScrollbars)
            {
                // Inside a scroll viewer the image is not squeezed to the panel, so it can show at
                // its own size and be scrolled.
                var scrollViewer = new ScrollViewer();
                scrollViewer.SetValue(DockPanel.DockProperty, Dock.Top);
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                scrollViewer.Content = image;
                _imagePanel.Children.Add(scrollViewer);
            }
            else
            {
                _imagePanel.Children.Add(image);
            }
        }

        #endregion

        private void RealSizeImagesChanged()
        {
            InitializeImage(RealSizeImages);
        }

        private void IsLoadingChanged()
        {
            DisableControls(!IsLoading);
            // Only the timer is touched, not _isRunning, so playback resumes after loading if it
            // was playing before.
            if (IsLoading)
            {
                _playtimer?.Stop();
            }
            else
            {
                if (_isRunning)
                {
                    _playtimer?.Start();
                }
            }
        }

        /// <summary>
        /// The parameter is the new enabled state; nothing changes until all four parts have been
        /// found.
        /// </summary>
        private void DisableControls(bool enable)
        {
            if (_imagePanel == null || _timeline == null || _changeSpeedButton == null || _playButton == null)
            {
                return;
            }

            _imagePanel.IsEnabled = enable;
            _timeline.IsEnabled = enable;
            _changeSpeedButton.IsEnabled = enable;
            _playButton.IsEnabled = enable;
        }
    }
}
