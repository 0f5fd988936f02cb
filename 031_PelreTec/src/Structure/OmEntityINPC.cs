using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PelreTec.Structure
{
    /// <summary>
    /// Base of the offline objects: raises PropertyChanged when a property really changes.
    /// </summary>
    public class OmEntityINPC : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores value and raises PropertyChanged under propertyName (the caller's name unless given);
        /// returns false when the value was already equal.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
