/*
 * Pairs one organisation unit with a list of its child units; plain data with no logic.
 */
using System.Collections.Generic;
using PelreTec.Structure;

namespace DalvoFen.DataObjects
{
    public class OrganisationUnitStructure
    {
        public OmOrganisationUnit OrganisationUnit { get; set; }
        public List<OmOrganisationUnit> ChildrenOrganisationUnits { get; set; }
    }
}
