/*
 * Wraps an organisation-unit-type filter object for binding. It shows the localized name of its
 * OrganisationUnitType value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectOrganisationUnitTypeBinding : ListFilterObjectBinding<ListFilterObjectOrganisationUnitType>
    {
        public static implicit operator ListFilterObjectOrganisationUnitTypeBinding(ListFilterObjectOrganisationUnitType filterObjectOrganisationUnitType)
        {
            return new ListFilterObjectOrganisationUnitTypeBinding(filterObjectOrganisationUnitType);
        }

        public ListFilterObjectOrganisationUnitTypeBinding(ListFilterObjectOrganisationUnitType filterObjectOrganisationUnitType)
            : base(filterObjectOrganisationUnitType)
        {
            // The OrganisationUnitType member name is used as the resource key. A null argument is
            // not handled here and would fail on the property read.
            DisplayText = LanguageHelper.GetStringResourceByName(filterObjectOrganisationUnitType.OrganisationUnitType.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
