/*
 * Filter entry for one form; Ident becomes the form's Id text, and assigning null leaves the
 * previous Ident in place.
 */
using PelreTec.Structure;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectForm : ListFilterObject
    {
        private OmContainer _form;
        public OmContainer Form
        {
            get { return _form; }
            set
            {
                _form = value;
                if (_form != null)
                {
                    Ident = _form.Id.ToString();
                }
            }
        }
    }
}
