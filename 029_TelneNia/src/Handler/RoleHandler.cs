/*
 * Passes a list filter to the connection's role operations and returns the matching roles for the
 * session.
 */
using System.Collections.Generic;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace TelneNia.Handler
{
    internal class RoleHandler : HandlerBase
    {
        public RoleHandler(OmSessionId sessionId, DalvoFen.OmConnection connection) : base(sessionId, connection)
        {
        }

        public List<OmRole> GetRoleList(ListFilter filter)
        {
            return Connection.RoleOperations.GetRoleList(filter);
        }
    }
}
