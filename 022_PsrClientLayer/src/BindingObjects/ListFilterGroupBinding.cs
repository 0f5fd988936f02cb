/*
 * Abstract binding wrapper around a service-side list filter group. It keeps the group it was
 * built from and holds a remove-button flag that derived bindings and views can read or change.
 */
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public abstract class ListFilterGroupBinding : PsrBindableBase
    {
        private bool _forceShowRemoveButton;
        public abstract bool AllowChangeAndLinkedGroup { get; }

        public abstract void Clear();

        protected ListFilterGroupBinding(ListFilterGroup filterGroup)
        {
            // Only content groups carry a remove-button setting, so every other group type keeps
            // the default of false. The value goes through the property setter and is assigned
            // before FilterGroup.
            if (filterGroup is ListFilterGroupContent listFilterGroupContent)
            {
                ForceShowRemoveButton = listFilterGroupContent.ForceShowRemoveButton;
            }
            FilterGroup = filterGroup;
        }

        public ListFilterGroup FilterGroup { get;}

        public bool ForceShowRemoveButton
        {
            get { return _forceShowRemoveButton; }
            set
            {
                SetProperty(ref _forceShowRemoveButton, value);
            }
        }
    }
}
