/*
 * Wraps an organisation unit filter group that holds a single OrganisationUnitFilter rather than a
 * list. As a result, there is no wrapper collection, no write-back handler and nothing to dispose.
 * Clear resets that one filter.
 */
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupOrganisationUnitBinding : ListFilterGroupBinding
    {
        public static implicit operator ListFilterGroupOrganisationUnitBinding(ListFilterGroupOrganisationUnit listFilterGroupOrganisationUnit) => new ListFilterGroupOrganisationUnitBinding(listFilterGroupOrganisationUnit);

        /// <summary>
        /// All setup happens in the base constructor.
        /// </summary>
        public ListFilterGroupOrganisationUnitBinding(ListFilterGroupOrganisationUnit listFilterGroupOrganisationUnit) : base(listFilterGroupOrganisationUnit)
        {
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public override void Clear()
        {
            var listFilterGroupOrganisationUnit = (ListFilterGroupOrganisationUnit)FilterGroup;
            // Returns when either the group or its OrganisationUnitFilter is null, which leaves
            // AndLinkedGroup unchanged as well.
            if (listFilterGroupOrganisationUnit?.OrganisationUnitFilter == null) return;
            listFilterGroupOrganisationUnit.AndLinkedGroup = false;
            listFilterGroupOrganisationUnit.OrganisationUnitFilter.SelectedOrganisationUnitId = null;
            listFilterGroupOrganisationUnit.OrganisationUnitFilter.IncludeSubOrganisationUnit = false;
            listFilterGroupOrganisationUnit.OrganisationUnitFilter.FilterActive = false;
        }
    }
}
