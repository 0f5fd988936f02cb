/*
 * Bindable name/data pair for one metadata entry, with both properties routed through the base
 * class's SetProperty.
 */
using PsrClientLayer.Base;

namespace PsrClientLayer.BindingObjects
{
    public class DocumentMetaDataBinding : PsrBindableBase
    {
        #region Public Properties

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        #endregion

        #region Private Fields

        private string _name;
        private string _data;
        #endregion
    }
}
