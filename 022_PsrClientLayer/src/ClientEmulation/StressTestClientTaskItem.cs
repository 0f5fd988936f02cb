using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using PrisaRio;

namespace PsrClientLayer.ClientEmulation
{
    /// <summary>
    /// State of one simulated client of the stress test: current action, run count, errors and its log.
    /// </summary>
    public class StressTestClientTaskItem : INotifyPropertyChanged
    {
        private string _currentAction;
        private int _runCount;
        private bool _hasErrors;
        private bool _isOutdated;
        private string _outdatedText;

        public int ThreadId { get; set; }

        public ObservableCollection<LogEventArgs> LogMessages { get; } = new ObservableCollection<LogEventArgs>();

        public string CurrentAction
        {
            get { return _currentAction; }
            set { _currentAction = value; OnPropertyChanged(); }
        }

        public int RunCount
        {
            get { return _runCount; }
            set { _runCount = value; OnPropertyChanged(); }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
            set { _hasErrors = value; OnPropertyChanged(); }
        }

        public bool IsOutdated
        {
            get { return _isOutdated; }
            set { _isOutdated = value; OnPropertyChanged(); }
        }

        public string OutdatedText
        {
            get { return _outdatedText; }
            set { _outdatedText = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void AddLogMessage(LogEventArgs logMessage)
        {
            lock (LogMessages)
            {
                LogMessages.Add(logMessage);
            }
        }

        /// <summary>
        /// Keeps only the newest <paramref name="maxCount"/> log messages.
        /// </summary>
        public void TruncateLogs(int maxCount)
        {
            lock (LogMessages)
            {
                foreach (var logMessage in LogMessages.Take(LogMessages.Count - maxCount).ToList())
                {
                    LogMessages.Remove(logMessage);
                }
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
