/*
 * Fetches a single Active Directory user or group by profile id and object GUID directly from the
 * session's Active Directory handler.
 */
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.Models
{
    public class ActiveDirectoryObjectDetailsModel : PsrModelBase
    {
        public JalrotorActiveDirectoryUser GetActiveDirectoryUser(Guid activeDirectoryProfileId, Guid objectGuid)
        {
            return Session.ActiveDirectoryHandler.GetActiveDirectoryUser(activeDirectoryProfileId, objectGuid);
        }

        public JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(Guid activeDirectoryProfileId, Guid objectGuid)
        {
            return Session.ActiveDirectoryHandler.GetActiveDirectoryGroup(activeDirectoryProfileId, objectGuid);
        }
    }
}
