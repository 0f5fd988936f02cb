/*
 * Filter entry for one organisation-unit type; setting OrganisationUnitType also sets Ident to its
 * ToString text, the pairing key.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectOrganisationUnitType : ListFilterObject
    {
        private FilterOrganisationUnitType _organisationUnitType;
        public FilterOrganisationUnitType OrganisationUnitType
        {
            get { return _organisationUnitType; }
            set
            {
                _organisationUnitType = value;
                Ident = _organisationUnitType.ToString();
            }
        }
    }
}
