/*
 * Passes forwarding rule add, update, delete and list calls straight to the connection's
 * forwarding rule operations. Add and update return the rule that the operations layer hands back.
 * The handler keeps no state beyond the session and connection given to its base class.
 */
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class ForwardingRulesHandler : HandlerBase
    {
        #region Constructor

        public ForwardingRulesHandler(SessionId sessionId, Connection connection)
            : base(sessionId, connection)
        {

        }
        #endregion

        #region public Methods

        public JalrotorForwardingRule AddForwardingRule(JalrotorForwardingRule rule)
        {
            return Connection.ForwardingRulesOperations.AddForwardingRule(rule);
        }

        public JalrotorForwardingRule UpdateForwardingRule(JalrotorForwardingRule rule)
        {
            return Connection.ForwardingRulesOperations.UpdateForwardingRule(rule);
        }

        public void DeleteForwardingRule(JalrotorForwardingRule rule)
        {
            Connection.ForwardingRulesOperations.DeleteForwardingRule(rule);
        }

        public IEnumerable<JalrotorForwardingRule> GetForwardingRuleList()
        {
            return Connection.ForwardingRulesOperations.GetForwardingRuleList();
        }

        #endregion
    }
}
