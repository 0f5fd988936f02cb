using PsrClientLayer.Base;
using PsrClientLayer.Handler;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Base of the preview models: holds the shown object, which <see cref="ChangeData"/> replaces.
    /// </summary>
    public class PreviewModel<T> : PsrModelBase
    {
        private T _data;

        public PreviewModel(bool isQuickView)
        {
            IsQuickView = isQuickView;
            IsFooterVisible = Session.OptionHandler.GetBoolOption("DisplayFooterArea");
        }

        protected PreviewModel(SessionId sessionId, bool isQuickView) : base(sessionId)
        {
            IsQuickView = isQuickView;
            IsFooterVisible = Session.OptionHandler.GetBoolOption("DisplayFooterArea");
        }

        /// <summary>
        /// The preview is shown in the quick view rather than in its own pane.
        /// </summary>
        public bool IsQuickView { get; }

        /// <summary>
        /// The footer area is shown when the DisplayFooterArea option is on (default off); read once.
        /// </summary>
        public bool IsFooterVisible { get; }

        public T Data
        {
            get => _data;
            protected set => SetProperty(ref _data, value, nameof(Data));
        }

        public virtual void ChangeData(T data)
        {
            Data = data;
        }
    }
}
