/*
 * Reads the roles of a connection's user, of any given user, or a filtered role list.
 * GetCurrendUserRoles answers from a per-caller cache and falls back to GetUserRoles on a miss.
 * GetUserRoles joins roles to data rights in memory. GetRoleList hands the filter to a short-lived
 * OmDataManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PrisaRio;
using ElnoTra;
using ElnoTra.FilterObjects;
using PelreTec;
using PelreTec.Structure;
using WelroDex;
using AlleRo;
using JalrotorExceptionLib;

namespace DalvoFen.Manager
{
    internal class OmRoleManager : OmManagerBase
    {
        private readonly IGenericDataRepository<OmRole> _roleRepository;
        private readonly IGenericDataRepository<OmDataRight> _dataRightRepository;
        public OmRoleManager(OmConnection connection) : base(connection)
        {
            _roleRepository = OmDatabase.GetRepository<OmRole>(CurrentConnection);
            _dataRightRepository = OmDatabase.GetRepository<OmDataRight>(CurrentConnection);
        }

        public IList<OmRole> GetCurrendUserRoles()
        {
            // With no connection or no user, an empty list comes back instead of null, and nothing
            // is cached.
            if (CurrentConnection?.User == null)
            {
                return new List<OmRole>();
            }
            var callerId = CurrentConnection.User.Id.ToString();
            // The cache key is the user id plus the method name, so each user gets an entry of
            // their own.
            var userRoles = ObjectCacheByCallerAndKey.Get<IList<OmRole>>(callerId, nameof(GetCurrendUserRoles));
            if (userRoles != null)
            {
                return userRoles;
            }
            userRoles = GetUserRoles(CurrentConnection.User.Id);
            // An empty result is cached too, so a user without roles also skips the query on later
            // calls.
            ObjectCacheByCallerAndKey.Add(userRoles, 10, callerId, nameof(GetCurrendUserRoles));
            return userRoles;
        }

        /// <summary>
        /// A role is kept when a data right has DataId equal to the role Id, names this user as
        /// LegitimateId, has a RightKey and includes the RightRead bit. That right must also be
        /// valid now: bounds are inclusive and a missing bound is open-ended. Roles deleted in
        /// offline mode are dropped, and with no Distinct a role with two qualifying rights appears
        /// twice.
        /// </summary>
        public IList<OmRole> GetUserRoles(Guid userId)
        {
            try
            {
                // GetAll loads every role and data right, so the join and filter run in memory
                // rather than in the database.
                return (from r in _roleRepository.GetAll().Join(_dataRightRepository.GetAll(), r => r.Id, dr => dr.DataId, (r, dr) => new
                {
                    Role      = r,
                    DataRight = dr
                }).Where(x =>
                     !x.Role.DeletedInOfflineMode && x.DataRight.LegitimateId == userId
                                                  && x.DataRight.RightKey != null &&
                                                  (x.DataRight.Rights & OmRights.RightRead) == OmRights.RightRead
                                                  && (!x.DataRight.ValidFrom.HasValue || x.DataRight.ValidFrom <= DateTime.Now)
                                                  && (!x.DataRight.ValidTo.HasValue || x.DataRight.ValidTo >= DateTime.Now))
                    select r.Role).ToList();
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new JalrotorException("GetCurrendUserRoles: " + ex.Message, ex);
            }
        }

        public IEnumerable<OmRole> GetRoleList(ListFilter filter)
        {
            using (var dataManager = new OmDataManager(CurrentConnection))
            {
                return dataManager.GetDataList<OmRole>(filter, FilterOptionName.RoleFilter);
            }
        }
    }
}
