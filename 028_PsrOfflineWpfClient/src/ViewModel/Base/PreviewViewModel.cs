using PelreTec.Structure;

namespace PsrOfflineWpfClient.ViewModel.Base
{
    /// <summary>
    /// Abstract helper implementation of the
    /// <see cref="PreviewViewModelBase"/>.
    /// </summary>
    /// <typeparam name="T">The data entity associated with the view.</typeparam>
    public abstract class PreviewViewModel<T> : PreviewViewModelBase
    {
        /// <summary>
        /// Changes data and performs all necessary update operations.
        /// </summary>
        /// <param name="omDataEntity">The (new) data entity associated with <see cref="PreviewViewModelBase"/>.</param>
        public abstract void ChangeData(T omDataEntity);
    }
}
