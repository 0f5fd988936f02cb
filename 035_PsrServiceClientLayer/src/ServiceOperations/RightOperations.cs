/*
 * Forwards data-right operations to the service: granting, reading, updating and removing the
 * rights a legitimate holds on a data item, fetching the server public key, handling pending right
 * tasks and publishing right-change events. Every method hands its arguments unchanged to the
 * shared connection's PsrServiceOperation inside a lambda and returns whatever that yields. Only
 * ResolvePendingDataRights builds a request object first. The class keeps no state besides that
 * connection.
 */
using System;
using System.Collections.Generic;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class RightOperations
    {
        /// <summary>
        /// Assigned once in the constructor; being readonly keeps each instance bound to the same
        /// connection.
        /// </summary>
        private readonly Service.Connection _connection;

        public RightOperations(Service.Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The key bytes are returned as received, and nothing here parses them.
        /// </summary>
        public byte[] GetServerPublicKey()
        {
            return _connection.PsrServiceOperation(x => x.GetServerPublicKey());
        }

        /// <summary>
        /// Rights is fully qualified because AlleRo is also imported and the
        /// bare name would be ambiguous.
        /// </summary>
        public void AddLegitimateDataRight(Guid dataId, Guid legitimateId, QuaveVia.PsrService.Rights rights)
        {
            // The rights value is sent as one argument alongside both ids, with no check on its
            // value here.
            _connection.PsrServiceOperation(x => x.AddLegitimateDataRight(dataId, legitimateId, rights));
        }

        /// <summary>
        /// The whole list of bulk entries is sent in one call, so an empty list still results in a
        /// PsrServiceOperation call.
        /// </summary>
        public void BulkLegitimateDataRight(List<BulkDataRights> rights)
        {
            _connection.PsrServiceOperation(x => x.BulkLegitimateDataRight(rights));
        }

        public void UpdateLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey));
        }

        public JalrotorDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, QuaveVia.PsrService.Rights rights)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateDataRight(dataId, legitimateId, rights));
        }

        /// <summary>
        /// Takes the same arguments as GetLegitimateDataRight but calls the service's role-checking
        /// variant. Any difference in behaviour lies on the service side.
        /// </summary>
        public JalrotorDataRight GetLegitimateDataRightCheckRoles(Guid dataId, Guid legitimateId, QuaveVia.PsrService.Rights rights)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateDataRightCheckRoles(dataId, legitimateId, rights));
        }

        public List<JalrotorDataRight> GetLegitimateByLegitimateId(Guid legitimateId)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateByLegitimateId(legitimateId));
        }

        /// <summary>
        /// pageNum and pageSize reach the service as given, with no range check, so zero or
        /// negative values are left to the service.
        /// </summary>
        public IEnumerable<JalrotorDataRight> GetLegitimateByLegitimateIdPaged(Guid legitimateId, int pageNum, int pageSize)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateByLegitimateIdPaged(legitimateId, pageNum, pageSize));
        }

        public int GetLegitimateByLegitimateIdCount(Guid legitimateId)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateByLegitimateIdCount(legitimateId));
        }

        /// <summary>
        /// Callers that pass only dataId send false for both checkRights and showDeleted.
        /// </summary>
        public IEnumerable<JalrotorDataRight> GetLegitimateDataRights(Guid dataId, bool checkRights = false, bool showDeleted = false)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateDataRights(dataId, checkRights, showDeleted));
        }

        public IEnumerable<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x.GetLegitimateDataRightsWithoutDeleted(dataId));
        }

        /// <summary>
        /// Neither date is checked against the other here, so a validFrom later than validTo is
        /// passed along unchanged.
        /// </summary>
        public IEnumerable<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(Guid dataId, DateTime validFrom, DateTime validTo)
        {
            return _connection.PsrServiceOperation(x=>x.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo));
        }

        /// <summary>
        /// The nullable result is returned as is, so callers must handle a null coming from the
        /// service.
        /// </summary>
        public QuaveVia.PsrService.Rights? GetCurrentConnectionDataRights(Guid dataId)
        {
            return _connection.PsrServiceOperation(x => x.GetCurrentConnectionDataRights(dataId));
        }

        public void UpdateLegitimateDataRight(Guid dataId, Guid legitimateId, QuaveVia.PsrService.Rights rights)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRight(dataId, legitimateId, rights));
        }

        /// <summary>
        /// Both dates are nullable and a null is forwarded unchanged, unlike the non-nullable range
        /// taken by GetLegitimateDataRightsWithTemporalRights.
        /// </summary>
        public void UpdateLegitimateDataRightValidDate(Guid dataId, Guid legitimateId, DateTime? validFrom, DateTime? validTo)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo));
        }

        public void UpdateLegitimateDataRightOwnerRight(Guid dataId, Guid legitimateId, bool ownerRight)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight));
        }

        public void UpdateLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, securedData));
        }

        public void RemoveLegitimateDataRight(Guid dataId, Guid legitimateId, QuaveVia.PsrService.Rights rights)
        {
            _connection.PsrServiceOperation(x => x.RemoveLegitimateDataRight(dataId, legitimateId, rights));
        }

        /// <summary>
        /// Returns the service's nullable Guid directly; nothing here reads or checks it.
        /// </summary>
        public Guid? RemoveAllLegitimateDataRights(Guid dataId, bool allRights)
        {
            return _connection.PsrServiceOperation(x => x.RemoveAllLegitimateDataRights(dataId, allRights));
        }

        /// <summary>
        /// A null sealId is forwarded as null.
        /// </summary>
        public void UpdateLegitimateSealId(Guid dataId, Guid legitimateId, Guid? sealId)
        {
            _connection.PsrServiceOperation(x => x.UpdateLegitimateSealId(dataId, legitimateId, sealId));
        }

        public ListFilter GetRightListFilter()
        {
            return _connection.PsrServiceOperation(x => x.GetRightListFilter());
        }

        public void PublishDataRightUpdated(DataRightChangedEvent dataRightChange)
        {
            _connection.PsrServiceOperation(x => x.PublishDataRightUpdated(dataRightChange));
        }

        public void RequestDataRight(Guid dataId, JalrotorEntityObjectType type)
        {
            _connection.PsrServiceOperation(x => x.RequestDataRight(dataId, type));
        }
        
        public void RemoveCurrentOrganisationUnitFromRights(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.RemoveCurrentOrganisationUnitFromRights(dataId));
        }

        #region Pending Right

        /// <summary>
        /// Sends the list of id and type pairs, and a list of the same pair shape comes back.
        /// </summary>
        public List<Tuple<Guid, JalrotorEntityObjectType>> LoadSealedRightsInDatas(List<Tuple<Guid, JalrotorEntityObjectType>> data)
        {
            return _connection.PsrServiceOperation(x=>x.LoadSealedRightsInDatas(data));
        }

        public IEnumerable<PendingDataRightTask> GetPendingDataRightTasksByDataId(Guid dataId)
        {
            return _connection.PsrServiceOperation(x=>x.GetPendingDataRightTasksByDataId(dataId));
        }

        /// <summary>
        /// Wraps the tasks in a ResolvePendingDataRightTasksRequest whose tasks field holds the
        /// same list reference, then sends that request instead of the bare list.
        /// </summary>
        public void ResolvePendingDataRights(List<PendingDataRightTask> tasks)
        {
            var request = new ResolvePendingDataRightTasksRequest
            {
                tasks = tasks
            };
            _connection.PsrServiceOperation(x => x.ResolvePendingDataRightTasks(request));
        }

        public IEnumerable<PendingDataRightTask> GetPendingDataRightTasks()
        {
            return _connection.PsrServiceOperation(x => x.GetPendingDataRightTasks());
        }
        #endregion
        
        /// <summary>
        /// Takes no arguments, so its scope is decided entirely by the service.
        /// </summary>
        public void RemoveCurrentConnectionDataRights()
        {
            _connection.PsrServiceOperation(x => x.RemoveCurrentConnectionDataRights());
        }
    }
}
