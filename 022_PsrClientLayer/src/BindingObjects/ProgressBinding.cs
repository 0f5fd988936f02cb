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

        public string TaskName { get; }

        public SolidColorBrush ColorBrush { get; }

        public bool DontShowNotificationOnFinish { get; }

        public SolidColorBrush SubProgressColorBrush { get; set; }

        public ProgressBinding SubProgress { get; set; }

        public ProgressBinding ParentProgress { get; set; }

        public CancellationTokenSource CancellationTokenSource { get; set; }

        public double CurrentValue
        {
            get => _currentValue;
            set { _currentValue = value; OnPropertyChanged(); }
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
            set { _info = value; OnPropertyChanged(); }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
