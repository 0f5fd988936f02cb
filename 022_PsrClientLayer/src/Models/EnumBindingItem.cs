/*
 * Holds one enum value and its display string as a bindable item, and reports changes of its
 * selection state to a listener given to the constructor. A null listener means selection changes
 * are simply not reported.
 */
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class EnumBindingItem<TEnumType> : PsrBindableBase
    {
        private readonly IEnumBindingItemSelectionChanged<TEnumType> _selectionChanged;

        private TEnumType _enumValue;
        private string _enumResourceString;

        private bool _isSelected;

        public EnumBindingItem( IEnumBindingItemSelectionChanged<TEnumType> selectionChanged )
        {
            _selectionChanged = selectionChanged;
        }

        /// <exclude/>
        public TEnumType EnumValue
        {
            /// <exclude/>
            get { return _enumValue; }
            /// <exclude/>
            set { SetProperty( ref _enumValue, value ); }
        }

        /// <exclude/>
        public string EnumResourceString
        {
            /// <exclude/>
            get { return _enumResourceString; }
            /// <exclude/>
            set { SetProperty( ref _enumResourceString, value ); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The listener is called only when SetProperty returns true, and it receives the
                // current EnumValue, so EnumValue should be set before IsSelected changes.
                if( SetProperty( ref _isSelected, value ) )
                {
                    _selectionChanged?.SelectionChanged(EnumValue);
                }
            }
        }
    }
}
