using System;
using DevExpress.Mvvm;

namespace PsrOfflineWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of the client's view models; each one is disposed by whoever closes its view.
    /// </summary>
    public abstract class PsrViewModelBase : ViewModelBase, IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
