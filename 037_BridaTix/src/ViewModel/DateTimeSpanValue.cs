/*
 * Holds an optional from/to date pair. Each change raises property notification and calls
 * `ValueChanged` with this object. No equality check guards the setters, and nothing enforces that
 * `FromValue` precedes `ToValue`.
 */
using System;
using DevExpress.Mvvm;

namespace BridaTix.ViewModel
{
    public class DateTimeSpanValue : ViewModelBase
    {
        private DateTime? _fromValue;
        private DateTime? _toValue;

        public DateTime? FromValue
        {
            get => _fromValue;
            set
            {
                _fromValue = value;
                RaisePropertyChanged();
                // Passes the whole pair rather than the new date, so a listener reads both ends
                // from the argument.
                ValueChanged?.Invoke(this);
            }
        }

        public DateTime? ToValue
        {
            get => _toValue;
            set
            {
                _toValue = value;
                RaisePropertyChanged();
                ValueChanged?.Invoke(this);
            }
        }

        public Action<object> ValueChanged { get; set; }
    }
}
