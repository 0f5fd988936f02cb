/*
 * Bindable wrapper exposing a legitimate data object together with its display name.
 */
using System.Runtime.CompilerServices;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class SealNotificationBinding : PsrBindableBase
    {
        private JalrotorData _legitimate;
        private string _name;

        public SealNotificationBinding(JalrotorData legitimate)
        {
            Legitimate = legitimate;
        }

        public JalrotorData Legitimate
        {
            get { return _legitimate; }
            set
            {
                _legitimate = value;
                OnPropertyChanged();
                // Setting null raises the change notice but keeps the previous Name, because Name
                // is only refreshed for a non-null value.
                if (Legitimate == null)
                {
                    return;
                }
                Name = Legitimate.DataName();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }
    }
}
