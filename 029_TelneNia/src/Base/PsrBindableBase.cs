using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PelreTec.Structure;
using DalvoFen;
using TelneNia.Handler;

namespace TelneNia.Base
{
    /// <summary>
    /// Base for the Mvvm pattern which implements <see cref="INotifyPropertyChanged"/> on an offline session.
    /// </summary>
    public abstract class PsrBindableBase : INotifyPropertyChanged
    {
        protected PsrBindableBase(OmSessionId sessionId)
        {
            SessionId = sessionId ?? throw new InvalidOperationException();
            Session = HandlerManager.GetSession(SessionId);
        }

        public OmSessionId SessionId { get; set; }

        internal HandlerSession Session { get; }

        internal OmConnection Connection => HandlerManager.GetConnection(SessionId);

        public OmOrganisationUnitUser CurrentUser => Session?.CurrentUser;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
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
