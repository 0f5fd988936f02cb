/*
 * Holds bindable settings for a waiting indicator: width, height, text and visibility. Each setter
 * stores the value and raises PropertyChanged with its property name, even when the value has not
 * changed.
 */
using PsrClientLayer.Annotations;

namespace PsrClientLayer.Models
{
    public class WaitingIndicatorModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private double _width;
        public double Width { get { return _width; } set { _width = value; OnPropertyChanged("Width"); } }

        private double _height;
        public double Height { get { return _height; } set { _height = value; OnPropertyChanged("Height"); } }

        private string _waitingText;
        public string WaitingText { get { return _waitingText; } set { _waitingText = value; OnPropertyChanged("WaitingText"); } }

        private bool _visible;
        public bool Visible { get { return _visible; } set { _visible = value; OnPropertyChanged("Visible"); } }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null-conditional invoke skips raising the event when no handler is subscribed.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
