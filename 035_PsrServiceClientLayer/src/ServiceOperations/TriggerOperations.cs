/*
 * Wraps the notification trigger calls of the service: setting and removing trigger configurations
 * for a single data item or for an organisation unit and object type, reading configurations and
 * alerts, and marking alerts read. Every method passes a lambda to the shared Connection's
 * PsrServiceOperation that calls a member on the lambda's argument, mostly of the same name. The
 * organisation-unit overload of GetTriggerConfigList maps to GetTriggerObjektConfigList.
 * Parameters, optional ones included, are forwarded without checks or added defaults.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class TriggerOperations
    {
        /// <summary>
        /// Assigned only in the constructor and used by all methods; a null connection is not
        /// detected until a method runs.
        /// </summary>
        private readonly Connection _connection;

        public TriggerOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// filterObjects is null when omitted and is forwarded as null; checkRights and
        /// overrideType are passed through, and this class performs no rights check or type
        /// fallback of its own.
        /// </summary>
        public void SetNotifyDataTriggerConfig(NotifyTriggerReasons reason, Guid dataId,
            JalrotorNotifyTriggerType? overrideType, bool checkRights,
            List<NotifyTriggerConfigFilterObject> filterObjects = null)
        {
            _connection.PsrServiceOperation(x =>
                x.SetNotifyDataTriggerConfig(reason, dataId, overrideType, checkRights, filterObjects));
        }

        /// <summary>
        /// Differs from SetNotifyDataTriggerConfig by targeting an organisation unit plus an entity
        /// object type instead of one data id; RemoveNotifyOuTriggerConfig takes the same reason,
        /// unit and type.
        /// </summary>
        public void SetNotifyOuTriggerConfig(NotifyTriggerReasons reason, Guid organisationUnitId,
            JalrotorEntityObjectType objectType, JalrotorNotifyTriggerType? overrideType, bool checkRights,
            List<NotifyTriggerConfigFilterObject> filterObjects = null)
        {
            _connection.PsrServiceOperation(x =>
                x.SetNotifyOuTriggerConfig(reason, organisationUnitId, objectType, overrideType, checkRights,
                    filterObjects));
        }

        public void SetNotifyTriggerAlertsRead(List<Guid> alertIds, bool read)
        {
            _connection.PsrServiceOperation(x => x.SetNotifyTriggerAlertsRead(alertIds, read));
        }

        /// <summary>
        /// Selects alerts by dataId instead of the explicit id list taken by
        /// SetNotifyTriggerAlertsRead.
        /// </summary>
        public void SetNotifyTriggerAlertsReadByData(Guid dataId, bool read)
        {
            _connection.PsrServiceOperation(x => x.SetNotifyTriggerAlertsReadByData(dataId, read));
        }

        public void RemoveNotifyDataTriggerConfig(NotifyTriggerReasons reason, Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveNotifyDataTriggerConfig(reason, dataId));
        }

        public void RemoveNotifyOuTriggerConfig(NotifyTriggerReasons reason, Guid organisationUnitId,
            JalrotorEntityObjectType objectType)
        {
            _connection.PsrServiceOperation(x => x.RemoveNotifyOuTriggerConfig(reason, organisationUnitId, objectType));
        }


        public IEnumerable<JalrotorNotifyTriggerConfig> GetTriggerConfigList(Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerConfigList(dataId));
        }

        public IEnumerable<JalrotorNotifyTriggerConfig> GetTriggerConfigList(Guid triggerOrganisationUnitId,
            JalrotorEntityObjectType triggerObjectType)
        {
            return _connection.PsrServiceOperation(x =>
                x.GetTriggerObjektConfigList(triggerOrganisationUnitId, triggerObjectType));
        }

        public TriggerConfigResult DataHasTriggerConfig(Guid dataId, JalrotorEntityObjectType dataType)
        {
            return _connection.PsrServiceOperation(x => x.DataHasTriggerConfig(dataId, dataType));
        }

        public IEnumerable<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerAlerts(listFilter));
        }

        public IEnumerable<JalrotorNotifyTriggerAlertAdditionalData> GetTriggerAlertAdditionalDatas(Guid alertId)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerAlertAdditionalDatas(alertId));
        }

        public TriggerInfoData GetTriggerAlertInfoData(Guid alertId)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerAlertInfoData(alertId));
        }

        public ListFilter GetTriggerListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerListFilter(defaultFilter));
        }

        /// <summary>
        /// The filter is forwarded as given, null included; no default ListFilter is substituted as
        /// GetRoleList does.
        /// </summary>
        public int GetTriggerCount(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetTriggerCount(filter));
        }

        public void AddNotifyTriggerAlert(NotifyTriggerReasons reason, Guid dataId, JalrotorEntityObjectType dataType,
            string info)
        {
            _connection.PsrServiceOperation(x => x.AddNotifyTriggerAlert(reason, dataId, dataType, info));
        }

        /// <summary>
        /// Takes no arguments; which triggers get created is decided by the service call, not here.
        /// </summary>
        public void CreateDefaultTrigger()
        {
            _connection.PsrServiceOperation(x => x.CreateDefaultTrigger());
        }

        public void SetNotifyTriggerConfigMigration(NotifyTriggerReasons reason, Guid dataId, Guid organisationUnitId)
        {
            _connection.PsrServiceOperation(x => x.SetNotifyTriggerConfigMigration(reason, dataId, organisationUnitId));
        }
    }
}
