using System;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Arguments of the event raised when the file chosen for import changes.
    /// </summary>
    public class ImportFileChangedEventArgs : EventArgs
    {
    }
}
