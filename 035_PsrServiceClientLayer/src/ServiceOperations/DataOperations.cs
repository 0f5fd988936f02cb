/*
 * Forwards general data operations to the PSR service through a shared Connection. These cover
 * filter matching, progress tokens, record counts, old app matching records and moving data
 * between organisation units. Most methods hand one lambda to the connection's PsrServiceOperation
 * and return its result. GetInvolvedOrganisationUnit works differently. It first asks the
 * connection's health checker, if one is set, to check the server. It then picks one of ten
 * service calls from the runtime type of the data it is given.
 */
using System;
using System.Collections.Generic;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;
using AlleRo;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class DataOperations
    {
        private readonly Connection _connection;

        public DataOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Compares exact runtime types, so an object whose type merely derives from one of the
        /// listed classes matches none of the first nine branches. Only the last branch uses
        /// IsSubclassOf: it accepts any type derived from SystemTaskBase, but not SystemTaskBase
        /// itself. For example, a JalrotorRole with Id g is sent as
        /// GetRoleInvolvedOrganisationUnit(g).
        /// </summary>
        public IList<Guid> GetInvolvedOrganisationUnit(JalrotorData data)
        {
            // Null input returns null, not an empty list, and skips the health check, so callers
            // must handle both null and empty results.
            if (data == null) return null;
            // Runs before any type test, so the server check happens for every non-null input,
            // even one whose type matches no branch. With no checker set, the null-conditional
            // call skips it.
            _connection.HealthStatusChecker?.CheckServerStatus(null, null);
            if (data.GetType() == typeof(JalrotorContainer))
                    return _connection.PsrServiceOperation(
                        x => x.GetContainerInvolvedOrganisationUnit(data.Id));
            else if (data.GetType() == typeof(JalrotorOrganisationUnitUser))
                        return _connection.PsrServiceOperation(
                            x => x.GetUserInvolvedOrganisationUnit(data.Id));
            else if (data.GetType() == typeof(JalrotorOrganisationUnitGroup))
                        return _connection.PsrServiceOperation(
                            x => x.GetGroupInvolvedOrganisationUnit(data.Id));
            else if (data.GetType() == typeof(JalrotorRole))
                        return _connection.PsrServiceOperation(
                            x => x.GetRoleInvolvedOrganisationUnit(data.Id));
            else if(data.GetType()== typeof(JalrotorPasswordReset))
                return _connection.PsrServiceOperation(
                    x => x.GetPasswordResetInvolvedOrganisationUnit(data.Id));
            else if(data.GetType()== typeof(JalrotorApplication))
                return _connection.PsrServiceOperation(
                    x => x.GetApplicationInvolvedOrganisationUnit(data.Id));
            else if(data.GetType()== typeof(JalrotorReportQueryConfig))
                return _connection.PsrServiceOperation(
                    x => x.GetReportQueryConfigInvolvedOrganisationUnit(data.Id));
            else if(data.GetType()== typeof(JalrotorSealTemplate))
                return _connection.PsrServiceOperation(
                    x => x.GetSealTemplateInvolvedOrganisationUnit(data.Id));
            else if(data.GetType()== typeof(JalrotorActiveDirectoryProfile))
                return _connection.PsrServiceOperation(
                    x => x.GetActiveDirectoryProfileInvolvedOrganisationUnit(data.Id));
            else if(data.GetType().IsSubclassOf(typeof(SystemTaskBase)))
                return _connection.PsrServiceOperation(
                    x => x.GetSystemTaskInvolvedOrganisationUnit(data.Id));

            // A type that matches no branch gets an empty list without any service call.
            return new List<Guid>();
        }

        public ListFilter MatchListFilter(ListFilter filter, JalrotorEntityObjectType type)
        {
            return _connection.PsrServiceOperation(x => x.MatchListFilter(filter, type));
        }

        /// <summary>
        /// taskName is optional and is forwarded as null when omitted. The int the service returns
        /// is passed back unchanged.
        /// </summary>
        public int RegisterProgressToken(string tokenInfo, int psrAction, int psrActionType, string taskName = null)
        {
            return _connection.PsrServiceOperation(x => x.RegisterProgressToken(tokenInfo, psrAction, psrActionType, taskName));
        }

        public IList<ProgressToken> GetCurrentUserProgressTokens()
        {
            return _connection.PsrServiceOperation(x => x.GetCurrentUserProgressTokens());
        }

        /// <summary>
        /// The service's bool result is returned as is; this class keeps no list of tokens of its
        /// own.
        /// </summary>
        public bool UnregisterProgressToken(int tokenIdentity)
        {
            return _connection.PsrServiceOperation(x => x.UnregisterProgressToken(tokenIdentity));
        }

        public int GetRecordsCount(JalrotorEntityObjectType objectType, ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetRecordsCount(objectType, filter));
        }

        public JalrotorOldAppMatching GetOldAppMatching(Guid dataId, JalrotorEntityObjectType dataType)
        {
            return _connection.PsrServiceOperation(x => x.GetOldAppMatching(dataId, dataType));
        }

        public CorruptedPasswordErrorInfo GetErrorInfoCorruptedPasswordsForCurrendUser()
        {
            return _connection.PsrServiceOperation(x => x.GetErrorInfoCorruptedPasswordsForCurrendUser());
        }

        /// <summary>
        /// A null organisationUnitId is forwarded as given, and the binding the service returns is
        /// handed back.
        /// </summary>
        public JalrotorDataBinding MoveData(Guid dataId, Guid? organisationUnitId)
        {
            return _connection.PsrServiceOperation(x => x.MoveData(dataId, organisationUnitId));
        }

        /// <summary>
        /// Returns nothing and caches nothing here: the matching record changes only on the service
        /// side, as in UpdateOldAppMatchingAdditionalData.
        /// </summary>
        public void UpdateOldAppMatchingUuid(Guid matchingId, Guid uuid)
        {
            _connection.PsrServiceOperation(x => x.UpdateOldAppMatchingUuid(matchingId, uuid));
        }

        /// <summary>
        /// Fetches the same kind of record as GetOldAppMatching, but keyed by an int psrId instead
        /// of a Guid dataId, together with the data type.
        /// </summary>
        public JalrotorOldAppMatching GetOldAppMatchingFromPsrId(int psrId, JalrotorEntityObjectType dataType)
        {
            return _connection.PsrServiceOperation(x => x.GetOldAppMatchingFromPsrId(psrId, dataType));
        }

        public void UpdateOldAppMatchingAdditionalData(Guid matchingId, string additionalData)
        {
            _connection.PsrServiceOperation(x => x.UpdateOldAppMatchingAdditionalData(matchingId, additionalData));
        }
    }
}
