/*
 * Reads release versions, keyed by Version, and option changes from the service through the shared
 * Connection, returning the collections unchanged.
 */
using System.Collections.Generic;
using System;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class InfoOperations
  {
    private readonly Connection _connection;

    public InfoOperations(Connection connection)
    {
      _connection = connection;
    }


    /// <summary>
    /// Each call goes through PsrServiceOperation afresh; nothing is cached.
    /// </summary>
    public Dictionary<Version, string> GetReleaseVersions()
    {
      return _connection.PsrServiceOperation(service => service.GetReleaseVersions());
    }

    public IList<OptionChange> GetOptionChanges()
    {
      return _connection.PsrServiceOperation(service => service.GetOptionChanges());
    }
  }
}
