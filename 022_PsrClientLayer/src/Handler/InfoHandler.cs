/*
 * Gives read-only access to release versions, keyed by version, and to option changes. Both come
 * straight from the connection's info operations, with no caching or changes here.
 */
#region

using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

#endregion

namespace PsrClientLayer.Handler
{
    internal class InfoHandler : HandlerBase
    {
        #region Constructor

        public InfoHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        #endregion

        #region public Methods

        public Dictionary<System.Version, string> GetReleaseVersions()
        {
            return Connection.InfoOperations.GetReleaseVersions();
        }

        public IList<OptionChange> GetOptionChanges()
        {
            return Connection.InfoOperations.GetOptionChanges();
        }
        #endregion
    }
}
