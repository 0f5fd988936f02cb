namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of the editors that create new data with preset values (passwords, documents, applications).
    /// </summary>
    public abstract class PsrPresetViewModelBase : PsrViewModelBase
    {
    }
}
