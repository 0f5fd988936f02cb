/*
 * Reads application records through the connection handed to the base class. A single lookup
 * funnels into the filtered list query. The linked-application query loads candidates through a
 * repository built with the read right, then filters them again with a per-object read-right check
 * from OmRightManager.
 */
using AlleRo;
using WelroDex;
using ElnoTra;
using ElnoTra.FilterObjects;
using ElnoTra.Repositories;
using PelreTec.Structure;
using System.Collections.Generic;
using System.Linq;

namespace DalvoFen.Manager;

internal class OmApplicationManager : OmManagerBase
{
    public OmApplicationManager(OmConnection connection) : base(connection)
    {
    }

    public OmApplication GetApplication(System.Guid id)
    {
        ListFilter filter = new ListFilter { DataId = id };
        // The filter carries only the id; FirstOrDefault yields null when no record matches.
        return GetApplicationList(filter).FirstOrDefault();
    }
    public IEnumerable<OmApplication> GetApplicationList(ListFilter filter)
    {
        using OmDataManager om = new OmDataManager(CurrentConnection);
        return om.GetDataList<OmApplication>(filter, FilterOptionName.ApplicationFilter);
    }

    public List<OmApplication> GetLinkedApplications(OmApplication.OmApplicationType applicationType, JalrotorEntityObjectType linkedWithType)
    {
        IList<OmApplication> list = new OmDataRightCheckRepository<OmApplication>(CurrentConnection, OmRights.RightRead).GetList(a => a.ApplicationType == applicationType && a.ParentDataBindings.Any(b => b.ParentDataType == linkedWithType));

        OmRightManager rm = new OmRightManager(CurrentConnection);
        // A record is kept only if both the repository and HasObjectRight grant read; this pass
        // calls the right manager once per loaded application.
        return list.Where(application => rm.HasObjectRight(application.Id, OmRights.RightRead)).ToList();
    }
}
