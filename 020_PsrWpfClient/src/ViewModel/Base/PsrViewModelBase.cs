using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of the client's view models; each one is disposed by whoever closes its view.
    /// </summary>
    public abstract class PsrViewModelBase : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Called by the main window when options have changed; changedOptions holds their names.
        /// </summary>
        internal virtual void OnOptionsChanged(List<string> changedOptions)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
