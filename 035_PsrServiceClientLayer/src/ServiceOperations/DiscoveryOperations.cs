/*
 * Client-side wrapper for discovery calls: each public method hands a lambda to the shared
 * Connection's PsrServiceOperation, which supplies the service object, and the lambda calls the
 * like-named service method with the caller's arguments unchanged. No state is kept besides the
 * connection, so results and exceptions are whatever PsrServiceOperation returns or raises.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class DiscoveryOperations
  {
    private readonly Connection _connection;

    public DiscoveryOperations(Connection connection)
    {
      _connection = connection;
    }

    /// <summary>
    /// A null filter, the default, is passed on as null; no default filter is built here.
    /// </summary>
    public List<JalrotorDiscoveredAccountSource> GetDiscoveredAccountSources(ListFilter filter = null)
    {
      return _connection.PsrServiceOperation(service => service.GetDiscoveredAccountSources(filter));
    }

    public DiscoveredResultSet RunDiscovery(DiscoveryStartArguments args)
    {
      return _connection.PsrServiceOperation(service => service.RunDiscovery(args));
    }

    public ListFilter GetDiscoveryListFilter(bool defaultFilter)
    {
      return _connection.PsrServiceOperation(service => service.GetDiscoveryListFilter(defaultFilter));
    }

    public Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(
      List<Guid> discoveredIds, Guid? taskId)
    {
      return _connection.PsrServiceOperation(service =>
        service.GetDiscoveredContainersAndConnectedData(discoveredIds, taskId));
    }

    public Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedDataByFilter(
      ListFilter filter)
    {
      return _connection.PsrServiceOperation(service => service.GetDiscoveredContainersAndConnectedDataByFilter(filter));
    }

    /// <summary>
    /// Returns nothing; tokenIdentity is the same int parameter that GetResetCreationResult takes,
    /// so a caller links the two calls by passing equal values.
    /// </summary>
    public void CreateDataFromResetConfig(ResetConfig config, int tokenIdentity)
    {
      _connection.PsrServiceOperation(service => service.CreateDataFromResetConfig(config, tokenIdentity));
    }

    public ResetCreationResult GetResetCreationResult(int tokenIdentity)
    {
      return _connection.PsrServiceOperation(service => service.GetResetCreationResult(tokenIdentity));
    }

    public void DeleteDiscoveredContainers(List<Guid> discoveredContainerIds)
    {
      _connection.PsrServiceOperation(service => service.DeleteDiscoveredContainers(discoveredContainerIds));
    }

    /// <summary>
    /// The password goes to the service as the caller's byte array, with no encoding or conversion
    /// done here.
    /// </summary>
    public bool TestActiveDirectoryConnection(string domainName, string userName, byte[] userPassword)
    {
      return _connection.PsrServiceOperation(service =>
        service.TestActiveDirectoryConnection(domainName, userName, userPassword));
    }
  }
}
