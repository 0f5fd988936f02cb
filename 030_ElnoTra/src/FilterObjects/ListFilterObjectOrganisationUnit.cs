/*
 * Filter entry for a chosen organisation unit; its Ident is fixed text, so any two such entries
 * share one key.
 */
using System;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectOrganisationUnit : ListFilterObject
    {
        public ListFilterObjectOrganisationUnit()
        {
            Ident = "ListFilterObjectOrganisationUnit";
        }
        public Guid? SelectedOrganisationUnitId { get; set; }
        public bool IncludeSubOrganisationUnit { get; set; }
    }
}
