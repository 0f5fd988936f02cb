/*
 * Base for session handlers: keeps the session id and connection passed at construction for
 * subclasses, and offers an empty virtual hook that subclasses may override.
 */
using DalvoFen;

namespace TelneNia.Handler
{
    internal abstract class HandlerBase
    {
        #region Member

        protected readonly OmSessionId SessionId;
        protected readonly OmConnection Connection;

        #endregion

        #region Constructor

        protected HandlerBase(OmSessionId sessionId, OmConnection connection)
        {
            SessionId = sessionId;
            Connection = connection;
        }

        #endregion

        #region Method

        public virtual void InitializeHandlerLinks()
        {
        }

        #endregion

    }
}
