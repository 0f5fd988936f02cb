using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Media;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// State of one progress bar: task name, colour, current and maximum value, and an optional sub progress.
    /// </summary>
    public class ProgressBinding : INotifyPropertyChanged
    {
        private double _currentValue;
        private double _maxValue;
        private bool _isIndeterminate;
        private string _info;

        public ProgressBinding(string taskName, SolidColorBrush colorBrush, bool dontShowNotificationOnFinish)
        {
            TaskName = taskName;
            ColorBrush = colorBrush;
            DontShowNotificationOnFinish = dontShowNotificationOnFinish;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _taskName;
        public string TaskName
        {
            get => _taskName;
            protected set { _taskName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// When the value or the info text last changed.
        /// </summary>
        public DateTime LastUpdate { get; private set; }

        public SolidColorBrush ColorBrush { get; }

        public bool DontShowNotificationOnFinish { get; }

        public SolidColorBrush SubProgressColorBrush { get; set; }

        public ProgressBinding SubProgress { get; set; }

        public ProgressBinding ParentProgress { get; set; }

        /// <summary>
        /// Made with the progress, so the task it shows can check for a cancel and be cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();

        public double CurrentValue
        {
            get => _currentValue;
            set { _currentValue = value; LastUpdate = DateTime.Now; OnPropertyChanged(); }
        }

        public double MaxValue
        {
            get => _maxValue;
            set { _maxValue = value; OnPropertyChanged(); }
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set { _isIndeterminate = value; OnPropertyChanged(); }
        }

        public string Info
        {
            get => _info;
            set { _info = value; LastUpdate = DateTime.Now; OnPropertyChanged(); }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
