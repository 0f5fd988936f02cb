using System;
using System.Collections.Generic;
using PelreTec.Structure;

namespace TelneNia.Interfaces
{
    /// <summary>
    /// Footer item that shows details of one data object and filters by unit ids.
    /// </summary>
    public interface IDataFooterItem
    {
        void ChangeData(OmDataEntity data);
        void FilterByOrganisationUnit(List<Guid> organisationUnitIds);
    }
}
