/*
 * Filter entry for a data binding, identified by its object type, object id and binding type
 * together.
 */
using System;
using AlleRo;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectDataBinding : ListFilterObject
    {
        private JalrotorEntityObjectType? _objektType;
        private Guid? _objectId;
        private ListFilterObjectBindingType _bindingsType;

        /// <summary>
        /// Called from every setter, so Ident follows the latest three values whatever order they
        /// are set in; a null type or id adds empty text, e.g. with only a binding type set, Ident
        /// is just its text.
        /// </summary>
        private void SetIdent()
        {
            Ident = _objektType.ToString() + _objectId + _bindingsType;
        }

        public JalrotorEntityObjectType? ObjektType
        {
            get { return _objektType; }
            set
            {
                _objektType = value;
                SetIdent();
            }
        }

        public Guid? ObjectId
        {
            get { return _objectId; }
            set
            {
                _objectId = value;
                SetIdent();
            }
        }

        public ListFilterObjectBindingType BindingsType
        {
            get { return _bindingsType; }
            set
            {
                _bindingsType = value;
                SetIdent();
            }
        }
    }
}
