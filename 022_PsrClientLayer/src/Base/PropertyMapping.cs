/*
 * Bindable mapping from an object property name to a data column name, with a column Index and an
 * IsValid flag. Every setter goes through SetProperty, so bound views are notified.
 */
using PsrClientLayer.Base;

namespace PsrClientLayer.Base
{
    public class PropertyMapping : PsrBindableBase
    {
        /// <summary>
        /// Stays -1 until a column index is assigned.
        /// </summary>
        private int _index = -1;
        private string _objectPropertyName;
        private string _dataColumnName;
        private bool _isValid;

        public PropertyMapping()
        {
        }

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        public string ObjectPropertyName
        {
            get { return _objectPropertyName; }
            set { SetProperty(ref _objectPropertyName, value); }
        }

        public string DataColumnName
        {
            get { return _dataColumnName; }
            set { SetProperty(ref _dataColumnName, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }
    }
}
