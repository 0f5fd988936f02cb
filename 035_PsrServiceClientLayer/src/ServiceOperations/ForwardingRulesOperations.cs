/*
 * Adds, updates, deletes and lists forwarding rules by passing each call through the shared
 * Connection's PsrServiceOperation.
 */
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class ForwardingRulesOperations
  {
    private readonly Connection _connection;

    public ForwardingRulesOperations(Connection connection)
    {
      _connection = connection;
    }

    /// <summary>
    /// Add and Update both return the rule object the service hands back, not the argument that was
    /// passed in.
    /// </summary>
    public JalrotorForwardingRule AddForwardingRule(JalrotorForwardingRule rule)
    {
      return _connection.PsrServiceOperation(service => service.AddForwardingRule(rule));
    }

    public JalrotorForwardingRule UpdateForwardingRule(JalrotorForwardingRule rule)
    {
      return _connection.PsrServiceOperation(service => service.UpdateForwardingRule(rule));
    }

    public void DeleteForwardingRule(JalrotorForwardingRule rule)
    {
      _connection.PsrServiceOperation(service => service.DeleteForwardingRule(rule));
    }

    /// <summary>
    /// Returns the service's sequence as it is; it is not copied into a list here.
    /// </summary>
    public IEnumerable<JalrotorForwardingRule> GetForwardingRuleList()
    {
      return _connection.PsrServiceOperation(service => service.GetForwardingRuleList());
    }
  }
}
