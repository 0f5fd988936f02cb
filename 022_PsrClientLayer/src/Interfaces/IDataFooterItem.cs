/*
 * Footer element fed a data item through ChangeData and filtered by organisation unit ids.
 */
using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.Interfaces
{
    public interface IDataFooterItem
    {
        void ChangeData(JalrotorData data);
        void FilterByOrganisationUnit(List<Guid> organisationUnitIds);
    }
}
