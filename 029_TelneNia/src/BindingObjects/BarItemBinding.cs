using System.Windows.Input;
using System.Windows.Media;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// Caption, icon, command and parameter of a gallery or bar entry.
    /// </summary>
    public class BarItemBinding : PsrBindableBase
    {
        private string _caption;
        private ImageSource _icon;
        private ICommand _command;
        private string _parameter;

        public BarItemBinding(OmSessionId sessionId) : base(sessionId)
        {
        }

        public string Caption { get => _caption; set => SetProperty(ref _caption, value); }

        public ImageSource Icon { get => _icon; set => SetProperty(ref _icon, value); }

        public ICommand Command { get => _command; set => SetProperty(ref _command, value); }

        public string Parameter { get => _parameter; set => SetProperty(ref _parameter, value); }

        public bool HighlightElement { get; set; }
    }
}
