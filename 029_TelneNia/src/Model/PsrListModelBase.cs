using TelneNia.Base;

namespace TelneNia.Model
{
    /// <summary>
    /// Model behind a list view: the session and its current user, whose options hold the list layout.
    /// </summary>
    public class PsrListModelBase : PsrModelBase
    {
        public PsrListModelBase(OmSessionId sessionId) : base(sessionId)
        {
        }
    }
}
