/*
 * Wraps a data-object filter object for binding. The display text is looked up in the filter view
 * resources, with the name of its DataObject value as the key.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDataObjectBinding : ListFilterObjectBinding<ListFilterObjectDataObject>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectDataObjectBinding(ListFilterObjectDataObject listFilterObjectDataObject)
        {
            return new ListFilterObjectDataObjectBinding(listFilterObjectDataObject);
        }
        #endregion public static implicit

        public ListFilterObjectDataObjectBinding(ListFilterObjectDataObject listFilterObjectDataObject)
            : base(listFilterObjectDataObject)
        {
            // DataObject is read without a null check, so the argument must be non-null. The
            // resource key is whatever ToString() returns for that value.
            DisplayText = LanguageHelper.GetStringResourceByName(listFilterObjectDataObject.DataObject.ToString(),typeof(ListFilterViewResource)); 
        }

    }
}
