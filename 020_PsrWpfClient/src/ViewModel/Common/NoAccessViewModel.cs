/*
 * A document view model that only shows a message text under a tab with an attention-sign image.
 * Its lifecycle methods do nothing, Prepare always succeeds, and it has no document id. Scale is
 * stored and notified but is not used elsewhere in this class.
 */
namespace PsrWpfClient.ViewModel.Common
{
    using System.Windows.Media;
    using PsrClientLayer.Utils;
    using PsrWpfClient.ViewModel.Base;
    using PsrWpfClient.Wpf.Interfaces;

    public class NoAccessViewModel : PsrViewModelBase, IDocumentBase
    {
        private string _message;
        private double _scale;

        public NoAccessViewModel(string message)
        {
            this.Message = message;
        }

        public string Message
        {
            get => this._message;
            set => this.SetProperty(ref this._message, value, () => this.Message);
        }

        /// <summary>
        /// Always returns true, so opening this document never fails at the prepare step.
        /// </summary>
        public bool Prepare()
        {
            return true;
        }

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }

        public string DocumentId => null;

        /// <summary>
        /// Looks up the image resource again on every read instead of caching it.
        /// </summary>
        public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImageAttentionSignal");

        public double Scale
        {
            get => this._scale;
            set => this.SetProperty(ref this._scale, value, () => this.Scale);
        }

        public override void Dispose()
        {

        }
    }
}
