/*
 * Filter entry for one application type; setting ApplicationType also sets Ident to its ToString
 * text, the key used to pair entries.
 */
using PelreTec.Structure;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectApplicationType : ListFilterObject
    {
        private OmApplication.OmApplicationType _applicationType;
        public OmApplication.OmApplicationType ApplicationType
        {
            get { return _applicationType; }
            set
            {
                _applicationType = value;
                Ident = _applicationType.ToString();
            }
        }
    }
}
