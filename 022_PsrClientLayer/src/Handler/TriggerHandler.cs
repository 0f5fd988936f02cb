/*
 * Configures notification triggers and reads trigger alerts for one session, forwarding to
 * TriggerOperations. Trigger configurations exist either for a single data item or for an
 * organisation unit combined with an entity object type, and each kind has its own set, remove and
 * list calls. Only HasTriggerAlertUnread builds anything itself: it composes a ListFilter and
 * reuses GetTriggerAlerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using AlleRo;

namespace PsrClientLayer.Handler
{
  internal class TriggerHandler : HandlerBase
  {
    #region Methods

    public TriggerHandler(SessionId sessionId, Connection connection)
       : base(sessionId, connection)
    {

    }

    /// <summary>
    /// overrideType may be null, and filterObjects defaults to null. Both are passed on unchanged
    /// together with checkRights.
    /// </summary>
    public void SetNotifyDataTriggerConfig(NotifyTriggerReasons reason, Guid dataId, JalrotorNotifyTriggerType? overrideType, bool checkRights, List<NotifyTriggerConfigFilterObject> filterObjects = null)
    {
      this.Connection.TriggerOperations.SetNotifyDataTriggerConfig(reason, dataId, overrideType, checkRights, filterObjects);
    }

    public void SetNotifyOuTriggerConfig(NotifyTriggerReasons reason, Guid organisationUnitId, JalrotorEntityObjectType objectType, JalrotorNotifyTriggerType? overrideType, bool checkRights, List<NotifyTriggerConfigFilterObject> filterObjects = null)
    {
      this.Connection.TriggerOperations.SetNotifyOuTriggerConfig(reason, organisationUnitId, objectType, overrideType, checkRights, filterObjects);
    }

    public TriggerConfigResult DataHasTriggerConfig(Guid dataId, JalrotorEntityObjectType dataType)
    {
      return this.Connection.TriggerOperations.DataHasTriggerConfig(dataId, dataType);
    }

    public void SetNotifyTriggerAlertsRead(List<Guid> alertIds, bool read)
    {
      this.Connection.TriggerOperations.SetNotifyTriggerAlertsRead(alertIds, read);
    }

    public void SetNotifyTriggerAlertsReadByData(Guid dataId, bool read)
    {
      this.Connection.TriggerOperations.SetNotifyTriggerAlertsReadByData(dataId, read);
    }

    public void RemoveNotifyDataTriggerConfig(NotifyTriggerReasons reason, Guid dataId)
    {
      this.Connection.TriggerOperations.RemoveNotifyDataTriggerConfig(reason, dataId);
    }

    public void RemoveNotifyOuTriggerConfig(NotifyTriggerReasons reason, Guid organisationUnitId, JalrotorEntityObjectType objectType)
    {
      this.Connection.TriggerOperations.RemoveNotifyOuTriggerConfig(reason, organisationUnitId, objectType);

    }

    public IEnumerable<JalrotorNotifyTriggerConfig> GetTriggerConfigList(Guid dataId)
    {
      return this.Connection.TriggerOperations.GetTriggerConfigList(dataId);
    }

    /// <summary>
    /// This overload serves organisation unit triggers, where the unit id and the object type
    /// together select the configurations.
    /// </summary>
    public IEnumerable<JalrotorNotifyTriggerConfig> GetTriggerConfigList(Guid triggerOrganisationUnitId, JalrotorEntityObjectType triggerObjectType)
    {
      return this.Connection.TriggerOperations.GetTriggerConfigList(triggerOrganisationUnitId, triggerObjectType);
    }
    public IEnumerable<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter)
    {
      return this.Connection.TriggerOperations.GetTriggerAlerts(listFilter);
    }

    public IEnumerable<JalrotorNotifyTriggerAlertAdditionalData> GetTriggerAlertAdditionalDatas(Guid alertId)
    {
      return this.Connection.TriggerOperations.GetTriggerAlertAdditionalDatas(alertId);
    }

    public TriggerInfoData GetTriggerAlertInfoData(Guid alertId)
    {
      return this.Connection.TriggerOperations.GetTriggerAlertInfoData(alertId);
    }

    public bool HasTriggerAlertUnread(Guid dataId)
    {
      // A new filter is built on every call, with SaveFilter false and DataId set to the item
      // being checked.
      ListFilter filter = new ListFilter()
      {
        FilterGroups = new List<ListFilterGroup>(),
        SaveFilter = false,
        DataId = dataId
      };

      // A single filter group holding one active NotReadYet object narrows the query to alerts
      // that have not been read.
      filter.FilterGroups.Add( new ListFilterGroupTriggerRead()
        {
          TriggerRead = new List<ListFilterObjectTriggerRead>()
          {
            new ListFilterObjectTriggerRead()
            {
              ReadType = ListFilterObjectTriggerReadType.NotReadYet,
              FilterActive = true,
            }
          }
        }
      );     

      // Returns true when the query yields at least one alert, and false when it yields none.
      return GetTriggerAlerts(filter).Any();
    }

    #endregion

    /// <summary>
    /// Counts with a filter built by the caller, unlike HasTriggerAlertUnread, which builds its
    /// own.
    /// </summary>
    public int GetTriggerCount(ListFilter filter)
    {
      return this.Connection.TriggerOperations.GetTriggerCount(filter);
    }

    /// <summary>
    /// info is sent to the server as given, together with the reason, data id and data type.
    /// </summary>
    public void AddNotifyTriggerAlert(NotifyTriggerReasons reason, Guid dataId, JalrotorEntityObjectType dataType, string info)
    {
      this.Connection.TriggerOperations.AddNotifyTriggerAlert(reason, dataId, dataType, info);
    }
  }
}
