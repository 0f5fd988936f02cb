using System.Collections.Generic;
using AlleRo;
using DalvoFen;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace TelneNia.Handler
{
    /// <summary>
    /// Forwards application operations to the local database.
    /// </summary>
    internal class ApplicationHandler : HandlerBase
    {
        public ApplicationHandler(OmSessionId sessionId, OmConnection connection) : base(sessionId, connection)
        {
        }

        public IEnumerable<OmApplication> GetApplicationList(ListFilter filter)
        {
            return Connection.ApplicationOperations.GetApplicationList(filter);
        }

        public List<OmApplication> GetLinkedApplications(OmApplication.OmApplicationType applicationType, JalrotorEntityObjectType linkedWithType)
        {
            return Connection.ApplicationOperations.GetLinkedApplications(applicationType, linkedWithType);
        }
    }
}
