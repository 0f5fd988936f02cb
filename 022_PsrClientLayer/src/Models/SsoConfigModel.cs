/*
 * Holds the text and visibility of an information panel for data binding, and raises
 * PropertyChanged on every assignment, even when the value is unchanged. Only the text is set by
 * the constructor, so InfoPanelVisibility starts at the enum default, Visible.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using PsrClientLayer.Annotations;

namespace PsrClientLayer.Models
{
    public class SsoConfigModel : INotifyPropertyChanged
    {
        private string _infoPanelText;
        private Visibility _infoPanelVisibility;

        public SsoConfigModel(string infoPanelText)
        {
            InfoPanelText = infoPanelText;
        }

        public string InfoPanelText
        {
            get => _infoPanelText;
            set
            {
                _infoPanelText = value;
                OnPropertyChanged();
            }
        }

        public Visibility InfoPanelVisibility
        {
            get => _infoPanelVisibility;
            set
            {
                _infoPanelVisibility = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
