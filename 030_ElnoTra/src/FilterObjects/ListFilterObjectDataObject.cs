/*
 * Filter entry for one entity object type; setting DataObject also sets Ident to the type's
 * ToString text.
 */
using AlleRo;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectDataObject : ListFilterObject
    {
        private JalrotorEntityObjectType _dataObject;
        public JalrotorEntityObjectType DataObject
        {
            get { return _dataObject; }
            set
            {
                _dataObject = value;
                Ident = _dataObject.ToString();
            }
        }
    }
}
