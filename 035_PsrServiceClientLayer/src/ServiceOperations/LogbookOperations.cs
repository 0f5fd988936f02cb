/*
 * Writes and reads logbook entries and writes server log lines, each by handing
 * PsrServiceOperation a lambda that calls the like-named service method. Reads come in three
 * forms: entries matching a ListFilter, a count for the same kind of filter, and chart items.
 * GetLogbookListFilter returns a ListFilter that can be passed to the first two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlleRo;
using PsrServiceClientLayer.Service;
using PrisaRio;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class LogbookOperations
  {
    private readonly Connection _connection;

    public LogbookOperations(Connection connection)
    {
      _connection = connection;
    }

    /// <summary>
    /// info defaults to an empty string rather than null, so the service gets a string unless a
    /// caller passes null explicitly.
    /// </summary>
    public void AddLogbookEntry(JalrotorLogbookEvent logbookEvent, Guid dataId, JalrotorEntityObjectType dataType,
      string info = "")
    {
      _connection.PsrServiceOperation(service => service.AddLogbookEntry(logbookEvent, dataId, dataType, info));
    }

    /// <summary>
    /// Unlike AddLogbookEntry, this takes no JalrotorEntityObjectType; the container case is chosen
    /// by calling a separate service method.
    /// </summary>
    public void AddLogbookEntryForContainer(JalrotorLogbookEvent logbookEvent, Guid dataId, string info = "")
    {
      _connection.PsrServiceOperation(service => service.AddLogbookEntryForContainer(logbookEvent, dataId, info));
    }

    /// <summary>
    /// Sends the whole dataIds list, with one event, type and info, in a single service call
    /// instead of one call per id.
    /// </summary>
    public void AddLogbookEntries(JalrotorLogbookEvent logbookEvent, List<Guid> dataIds, JalrotorEntityObjectType dataType,
      string info = "")
    {
      _connection.PsrServiceOperation(service => service.AddLogbookEntries(logbookEvent, dataIds, dataType, info));
    }

    public IEnumerable<JalrotorLogbook> GetLogbookEntrys(ListFilter listFilter)
    {
      return _connection.PsrServiceOperation(service => service.GetLogbookEntrys(listFilter));
    }

    public List<LogbookChartItem> GetLogbookChartItems()
    {
      return _connection.PsrServiceOperation(service => service.GetLogbookChartItems());
    }

    public ListFilter GetLogbookListFilter(bool defaultFilter)
    {
      return _connection.PsrServiceOperation(service => service.GetLogbookListFilter(defaultFilter));
    }

    public int GetLogbookCount(ListFilter filter)
    {
      return _connection.PsrServiceOperation(service => service.GetLogbookCount(filter));
    }

    public void WriteServerLogEntry(string message, EscalationLevels msgLevel, PsrTraceCategories category)
    {
      _connection.PsrServiceOperation(service => service.WriteServerLogEntry(message, msgLevel, category));
    }

    public void BulkImportLogbookEntries(List<BulkLogbookEntry> logbooks)
    {
      _connection.PsrServiceOperation(service => service.BulkImportLogbookEntries(logbooks));
    }
  }
}
