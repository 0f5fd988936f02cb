using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Base of the bindings that show one list filter criterion with a display text.
    /// </summary>
    public abstract class ListFilterObjectBinding<T> : PsrBindableBase where T : ListFilterObject
    {
        protected ListFilterObjectBinding(T listFilterObject)
        {
            ListFilterObject = listFilterObject;
        }

        public T ListFilterObject { get; }

        private string _displayText;
        public string DisplayText
        {
            get => _displayText;
            set => SetProperty(ref _displayText, value);
        }

        private bool _forceShowRemoveButton;
        public bool ForceShowRemoveButton
        {
            get => _forceShowRemoveButton;
            set => SetProperty(ref _forceShowRemoveButton, value);
        }
    }
}
