/*
 * Stores and checks per-object access rights: each OmDataRight row ties a data object (DataId) to
 * a legitimate, which is a user, a role, or Guid.Empty for everyone, with rights flags, owner and
 * secured-data flags, an optional validity window and an encrypted RightKey. The public methods
 * first check that the current connection's user holds RightRight on the object and, for most
 * changes, owner right over the legitimate. They then delegate to the internal methods, which
 * read, merge and write rows through the data-right repository without those checks. Reads run
 * results through CheckDataRight or CheckDataRights, which blank RightKey when the caller cannot
 * read the legitimate and fill in the legitimate's public key. HasObjectRight and
 * GetCurrentConnectionDataRights resolve the current user's rights from the user's own rows, then
 * from the rows of each of the user's roles, and cache the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TorsaRo;
using PelreTec;
using PelreTec.Structure;
using JalrotorExceptionLib;
using System.Transactions;
using ElnoTra;
using ElnoTra.Repositories;

namespace DalvoFen.Manager
{
    /// <summary>
    /// Every query and check runs against the connection passed to the constructor, and the current
    /// user is read from that connection's User, which must be set for the verify methods to pass.
    /// </summary>
    internal class OmRightManager : OmManagerBase
    {
        /// <summary>
        /// Repository over OmDataRight rows. It is the only repository this class adds, updates or
        /// removes rows through.
        /// </summary>
        readonly IGenericDataRepository<OmDataRight> _dataRightRepository;
        /// <summary>
        /// Repositories for roles and users. VerifyObjectLastRightKey uses them only to test
        /// whether an object id is itself a user or a role.
        /// </summary>
        readonly IGenericDataRepository<OmRole> _roleRepository;
        readonly IGenericDataRepository<OmOrganisationUnitUser> _userRepository;

        internal OmRightManager(OmConnection connection) : base(connection)
        {
            this._dataRightRepository = OmDatabase.GetRepository<OmDataRight>(connection);
            this._roleRepository = OmDatabase.GetRepository<OmRole>(connection);
            this._userRepository = OmDatabase.GetRepository<OmOrganisationUnitUser>(connection);
        }

        /// <summary>
        /// Sets right.LegitimatePublicKey from the first non-null source: the already loaded
        /// Legitimate, then a user with that id, then a role with that id. Users and roles flagged
        /// DeletedInOfflineMode are skipped. If none of them has a key, the property is left as it
        /// was.
        /// </summary>
        private void AddLegitimatePublicKey(OmDataRight right)
        {
            if (right.Legitimate?.PublicKey != null)
            {
                right.LegitimatePublicKey = right.Legitimate.PublicKey;
                return;
            }

            // The id is copied to a local so the lookup lambda below captures a plain Guid.
            var legitimateId = right.LegitimateId;
            var legitimateUser = OmDatabase.GetRepository<OmOrganisationUnitUser>(CurrentConnection).GetSingle(
                u => u.Id == legitimateId && !u.DeletedInOfflineMode);
            if (legitimateUser?.PublicKey != null)
            {
                right.LegitimatePublicKey = legitimateUser.PublicKey;
            }
            else
            {
                var legitimateRole = OmDatabase.GetRepository<OmRole>(CurrentConnection)
                    .GetSingle(r => r.Id == legitimateId && !r.DeletedInOfflineMode);
                if (legitimateRole?.PublicKey != null)
                {
                    right.LegitimatePublicKey = legitimateRole.PublicKey;
                }
            }
        }

        /// <summary>
        /// Single-row form of the read filter. A null row is ignored, so callers can pass a
        /// GetSingle result straight in. RightKey is cleared when the current user lacks RightRead
        /// on the legitimate, with the legitimate's id used as the object id.
        /// </summary>
        private void CheckDataRight(OmDataRight right, bool addLegitimateKeys = true)
        {
            if (right == null)
            {
                return;
            }

            // Goes through HasObjectRight, so a positive answer may come from its cache.
            if (!this.HasObjectRight(right.LegitimateId, OmRights.RightRead))
            {
                right.RightKey = null;
            }

            if (addLegitimateKeys)
            {
                this.AddLegitimatePublicKey(right);
            }
        }

        /// <summary>
        /// Bulk form of CheckDataRight. Instead of one HasObjectRight call per row, it loads the
        /// users and roles among the rows' legitimates through repositories built with RightRead,
        /// and blanks RightKey on every row whose legitimate is in neither result.
        /// </summary>
        private void CheckDataRights(IList<OmDataRight> rights, bool addLegitimateKeys = true)
        {
            foreach (var right in rights)
            {
                if (right == null)
                {
                    return;
                }

                if (addLegitimateKeys)
                {
                    this.AddLegitimatePublicKey(right);
                }
            }

            // The ids query is deferred and is evaluated inside the two GetList filters below.
            var ids = rights.Select(r => r.LegitimateId);
            var usersRepo = new OmDataRightCheckRepository<OmOrganisationUnitUser>(this.CurrentConnection, OmRights.RightRead);
            var rolesRepo = new OmDataRightCheckRepository<OmRole>(this.CurrentConnection, OmRights.RightRead);
            var allowedUsers = usersRepo.GetList(u => ids.Contains(u.Id));
            var allowedRoles = rolesRepo.GetList(u => ids.Contains(u.Id));
            var allowedLegitimates = allowedUsers.Select(u => u.Id).Concat(allowedRoles.Select(r => r.Id));
            // Example: rows for user U and role R, where only U comes back from the user
            // repository and R is not returned by the role repository. The row for R loses its
            // RightKey and the row for U keeps it.
            foreach (var right in rights.Where(r => !allowedLegitimates.Contains(r.LegitimateId)))
            {
                right.RightKey = null;
            }
        }

        /// <summary>
        /// Looks up the single row for this data/legitimate pair whether or not its validity window
        /// covers the current time. The update and remove methods use it so they can also change
        /// rights that are expired or not yet valid.
        /// </summary>
        private OmDataRight GetLegitimateDataRightWithoutValidityDateCheck(Guid dataId, Guid legitimateId)
        {
            var right = this._dataRightRepository.GetSingle(r => r.DataId == dataId
                                                                 && r.LegitimateId == legitimateId);
            if (right != null)
            {
                this.AddLegitimatePublicKey(right);
            }
            return right;
        }

        /// <summary>
        /// Gives the current user RightAll on the new data object. If a private key is passed, it
        /// is encrypted with the user's public key and stored as that user's RightKey. The row must
        /// be written first, because the key update does nothing when no row exists.
        /// </summary>
        internal void AddInternalCurrentConnectionDataRight(OmDataEntity data, byte[] privateKey = null)
        {
            this.AddInternalLegitimateDataRight(data.Id, this.CurrentConnection.User.Id, OmRightHelper.RightAll);
            if (privateKey == null)
            {
                return;
            }

            var right = JalrotorEncryption.EncryptWithPublicKey(this.CurrentConnection.User.PublicKey, privateKey);
            this.UpdateInternalLegitimateDataRightKey(data.Id, this.CurrentConnection.User.Id, right);
        }

        /// <summary>
        /// Upserts a row and always adds RightRead to the flags. An existing row is widened by OR
        /// and never narrowed. Example: an existing RightRead row plus a request for RightRight
        /// ends as RightRead|RightRight. ownerRight is applied only when a new row is created.
        /// </summary>
        internal void AddInternalLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights, bool ownerRight = false)
        {
            var right = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            rights = rights | OmRights.RightRead;
            if (right == null)
            {
                right = new OmDataRight { DataId = dataId, LegitimateId = legitimateId, Rights = rights, OwnerRight = ownerRight };
                right.EntityState = OmEntityWithStringId.EntityStates.Added;
                this._dataRightRepository.Add(right);
            }
            else
            {
                right.Rights = right.Rights | rights;
                right.EntityState = OmEntityWithStringId.EntityStates.Modified;
                this._dataRightRepository.Update(right);
            }
        }

        //Dont check Rights or DataId!!! 
        internal void AddInternalLegitimateDataRight(OmDataRight right)
        {
            // Copies a whole row, key and validity dates included. If an equal row already exists,
            // nothing is written. Otherwise the row is added or replaces the stored one, with its
            // Data reference cleared before the write.
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(right.DataId, right.LegitimateId);

            if (rightInDb != null && rightInDb.Equals(right))
            {
                return;
            }

            if (rightInDb == null)
            {
                right.Data = null;
                right.EntityState = OmEntityWithStringId.EntityStates.Added;
                this._dataRightRepository.Add(right);
                return;
            }

            right.Data = null;
            right.EntityState = OmEntityWithStringId.EntityStates.Modified;
            this._dataRightRepository.Update(right);
        }

        /// <summary>
        /// Copies the legitimate's RightKey from the base object's row to the target object's row,
        /// and only when both rows exist. Both rows are read through the checked getter, so when
        /// the current user cannot read the legitimate, the copied key is null.
        /// </summary>
        internal void CopyInternalRightKey(Guid dataId, Guid targetId, Guid legitimateId)
        {
            var baseRight = this.GetInternalLegitimateDataRight(dataId, legitimateId);
            if (baseRight == null)
            {
                return;
            }

            var targetRight = this.GetInternalLegitimateDataRight(targetId, legitimateId);
            if (targetRight == null)
            {
                return;
            }

            targetRight.RightKey = baseRight.RightKey;
            targetRight.EntityState = OmEntityWithStringId.EntityStates.Modified;
            this._dataRightRepository.Update(targetRight);
        }


        /// <summary>
        /// Exact pair lookup with no validity filter. By default the result passes through
        /// CheckDataRight, which can blank RightKey and adds the public key.
        /// </summary>
        internal OmDataRight GetInternalLegitimateDataRight(Guid dataId, Guid legitimateId, bool checkDataRight = true)
        {
            var right = this._dataRightRepository.GetSingle(r => r.DataId == dataId && r.LegitimateId == legitimateId);
            if (checkDataRight)
            {
                this.CheckDataRight(right);
            }
            return right;
        }

        /// <summary>
        /// Row used for right tests: it must hold every requested flag ((Rights &amp; rights) ==
        /// rights) and be valid now. A row for Guid.Empty also matches, so rights granted to
        /// everyone count for every legitimate. No RightKey filtering is applied.
        /// </summary>
        internal OmDataRight GetInternalLegitimateDataRightNoCheckDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            return this._dataRightRepository.GetSingle(r => r.DataId == dataId
                                                            && (r.LegitimateId == Guid.Empty ||
                                                                r.LegitimateId == legitimateId)
                                                            && (r.Rights & rights) == rights
                                                            && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                                                            && (r.ValidTo == null || r.ValidTo >= DateTime.Now));
        }

        /// <summary>
        /// All rows of an object with no validity filter and no RightKey check. Legitimate is
        /// filled by looking up OmDataEntity records by LegitimateId.
        /// </summary>
        internal IEnumerable<OmDataRight> GetInternalLegitimateDataRights(Guid dataId)
        {
            var list = this._dataRightRepository.GetList(r => r.DataId == dataId);
            this.FillDependencyProperty<OmDataRight, OmDataEntity>(list, r => r.LegitimateId, (r, l) => r.Legitimate = l);
            return list;
        }

        /// <summary>
        /// Clears the given flags from the stored row. Losing RightRead drops all flags, and a row
        /// left with None is deleted instead of updated. Example: RightRead|RightRight minus
        /// RightRight keeps RightRead, while removing RightRead from the same row deletes it.
        /// </summary>
        internal void RemoveInternalLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.Rights = rightInDb.Rights & ~rights;
            if ((rightInDb.Rights & OmRights.RightRead) != OmRights.RightRead)
            {
                rightInDb.Rights = OmRights.None;
            }

            if (rightInDb.Rights == OmRights.None)
            {
                rightInDb.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                this._dataRightRepository.Remove(rightInDb);
                return;
            }

            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            this._dataRightRepository.Update(rightInDb);
        }

        /// <summary>
        /// Replaces the flags outright rather than merging, unlike AddInternalLegitimateDataRight,
        /// so RightRead is not added here. A missing row is not created.
        /// </summary>
        internal void UpdateInternalLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.Rights = rights;
            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            this._dataRightRepository.Update(rightInDb);
        }

        /// <summary>
        /// Overwrites RightKey, null included. A missing row is silently skipped.
        /// </summary>
        internal void UpdateInternalLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            rightInDb.RightKey = rightKey;
            this._dataRightRepository.Update(rightInDb);
        }

        /// <summary>
        /// Sets only the OwnerRight flag of an existing row. A missing row is silently skipped.
        /// </summary>
        internal void UpdateInternalLegitimateDataRightOwnerRight(Guid dataId, Guid legitimateId, bool ownerRight)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            rightInDb.OwnerRight = ownerRight;
            this._dataRightRepository.Update(rightInDb);
        }

        /// <summary>
        /// Sets only the SecuredData flag of an existing row. A missing row is silently skipped.
        /// </summary>
        internal void UpdateInternalLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            rightInDb.SecuredData = securedData;
            this._dataRightRepository.Update(rightInDb);
        }

        //*** public methods *** 
        public void AddLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            // Verify       
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            // Also checks that the current user may change the target legitimate's row, which
            // fails when that row is flagged OwnerRight and the legitimate is neither the user nor
            // one of the user's roles.
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            if (legitimateId == Guid.Empty)
            {
                // A grant to everyone (Guid.Empty) may carry no flag other than RightRead.
                this.VerifyOnlyReadRight(rights);
            }
            // Add Object Right
            this.AddInternalLegitimateDataRight(dataId, legitimateId, rights);
        }

        public void CopyLegitimateDataRights(Guid baseId, Guid targetId, bool copyRightKey = true)
        {
            //Neue Objecte, also auch RightKey prüfen
            this.VerifyObjectRight(targetId, OmRights.RightRight);
            var right = this.GetLegitimateDataRights(baseId, SqlMinDate, SqlMaxDate);

            foreach (var dataRight in right)
            {
                // The fetched rows themselves are retargeted and written through the row-copy
                // upsert, which adds or replaces the row for targetId.
                dataRight.DataId = targetId;
                if (!copyRightKey)
                {
                    dataRight.RightKey = null;
                }

                this.AddInternalLegitimateDataRight(dataRight);
            }
        }

        /// <summary>
        /// Exact match on data and legitimate (no Guid.Empty fallback), holding all requested flags
        /// and valid now, then filtered through CheckDataRight.
        /// </summary>
        public OmDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            var right = this._dataRightRepository.GetSingle(r => r.DataId == dataId
                                                                 && r.LegitimateId == legitimateId
                                                                 && (r.Rights & rights) == rights
                                                                 && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                                                                 && (r.ValidTo == null || r.ValidTo >= DateTime.Now));
            this.CheckDataRight(right);
            return right;
        }

        /// <summary>
        /// Rights valid at this moment: with validFrom and validTo both set to now, the overlap
        /// test below reduces to a point-in-time test.
        /// </summary>
        public IEnumerable<OmDataRight> GetLegitimateDataRights(Guid dataId)
        {
            return this.GetLegitimateDataRights(dataId, DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// Returns rows whose validity window overlaps [validFrom, validTo], with null ends treated
        /// as open. Legitimate is filled from roles and then from users, and the list goes through
        /// CheckDataRights. Passing SqlMinDate and SqlMaxDate selects every row.
        /// </summary>
        public IEnumerable<OmDataRight> GetLegitimateDataRights(Guid dataId, DateTime validFrom, DateTime validTo)
        {
            var rights = this._dataRightRepository.GetList(r => r.DataId == dataId
                                                                && (r.ValidFrom == null || r.ValidFrom <= validTo)
                                                                && (r.ValidTo == null || r.ValidTo >= validFrom));

            this.FillDependencyProperty<OmDataRight, OmRole>(rights, o => o.LegitimateId, (o, v) => o.Legitimate = v);
            this.FillDependencyProperty<OmDataRight, OmOrganisationUnitUser>(rights, o => o.LegitimateId, (o, v) => o.Legitimate = v);

            this.CheckDataRights(rights);

            return rights;
        }

        /// <summary>
        /// Tells whether the current user may change the legitimate's row on this object. It is
        /// true when the legitimate is the user or one of the user's roles, false when the
        /// legitimate holds a currently valid OwnerRight row, and true otherwise. It also returns
        /// false when the connection has no user.
        /// </summary>
        public bool HasObjectOwnerRight(Guid objectId, Guid legitimateId)
        {
            try
            {
                this.VerifyCurrentConnection();
            }
            catch
            {
                return false;
            }

            if (this.CurrentConnection.User.Id == legitimateId)
            {
                return true;
            }
            using (var rm = new OmRoleManager(this.CurrentConnection))
            {
                var allowedRoles = rm.GetCurrendUserRoles().Select(r => r.Id);
                if (allowedRoles.Contains(legitimateId))
                {
                    return true;
                }
            }
            using (var rm = new OmRightManager(this.CurrentConnection))
            {
                // A separate manager on the same connection performs the lookup, which also runs
                // CheckDataRight on the row it finds.
                var right = rm.GetLegitimateDataRight(objectId, legitimateId, OmRights.RightRead);
                if (right != null && right.OwnerRight)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the current user holds all requested flags on the object, directly, through a
        /// Guid.Empty row, or through any one role. Only positive answers are cached, under the
        /// object id followed by the rights value, so a refused check is looked up again on every
        /// call.
        /// </summary>
        public bool HasObjectRight(Guid objectId, OmRights rights)
        {
            var key = objectId.ToString() + rights;
            if (ObjectCacheByCallerAndKey.Get<OmDataRight>(key) != null)
            {
                return true;
            }
            try
            {
                this.VerifyCurrentConnection();
            }
            catch
            {
                return false;
            }

            OmDataRight right;
            using (var rm = new OmRightManager(this.CurrentConnection))
            {
                // The user's own rows are tried first. Roles are only consulted when none of the
                // user's rows matches, and the loop stops at the first role with a matching row.
                right = rm.GetInternalLegitimateDataRightNoCheckDataRight(objectId, this.CurrentConnection.User.Id, rights);
                if (right == null)
                {
                    var roleManager = new OmRoleManager(this.CurrentConnection);
                    var roles = roleManager.GetCurrendUserRoles();
                    foreach (var id in roles.Select(r => r.Id))
                    {
                        right = rm.GetInternalLegitimateDataRightNoCheckDataRight(objectId, id, rights);
                        if (right != null)
                        {
                            break;
                        }
                    }
                }
            }

            //Add to cache
            if (right != null)
            {
                ObjectCacheByCallerAndKey.Add(right, key);
            }

            return right != null;
        }

        /// <summary>
        /// Deletes the object's rows after a RightRight check. When allRights is false, the first
        /// row held by the current user or one of the user's roles is spared and its legitimate id
        /// is returned, so the caller keeps access. Otherwise, or when no such row exists, null is
        /// returned.
        /// </summary>
        public Guid? RemoveAllLegitimateDataRights(Guid dataId, bool allRights)
        {
            Guid? notDeleted = null;
            this.VerifyObjectRight(dataId, OmRights.RightRight);

            var rights = this.GetLegitimateDataRights(dataId, SqlMinDate, SqlMaxDate);

            if (!allRights)
            {
                var roleManager = new OmRoleManager(this.CurrentConnection);
                var roles = roleManager.GetCurrendUserRoles().Select(r => r.Id);
                var dataRights = rights as OmDataRight[] ?? rights.ToArray();
                foreach (var right in
                    dataRights.Where(right => right.LegitimateId == this.CurrentConnection.User.Id || roles.Contains(right.LegitimateId)))
                {
                    notDeleted = right.LegitimateId;
                    break;
                }
                // When notDeleted is still null, no Guid equals it, so this filter keeps every
                // row.
                rights = dataRights.Where(r => r.LegitimateId != notDeleted);
            }

            using (var ts = new TransactionScope())
            {
                // The filter is lazy: HasObjectOwnerRight runs per row during the loop, inside the
                // transaction. Rows whose legitimate holds owner right, and that do not belong to
                // the current user or the user's roles, are left in place.
                var right2Delete = rights.Where(right => this.HasObjectOwnerRight(dataId, right.LegitimateId));
                foreach (var deleteRight in right2Delete)
                {
                    deleteRight.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                    this._dataRightRepository.Remove(deleteRight);
                }

                ts.Complete();
            }

            return notDeleted;
        }

        /// <summary>
        /// Removing RightRight also requires that another legitimate keeps a currently valid
        /// RightRight on the object, so the object is never left without anyone able to manage its
        /// rights.
        /// </summary>
        public void RemoveLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            if ((rights & OmRights.RightRight) == OmRights.RightRight)
            {
                this.VerifyObjectLastRight(dataId, legitimateId);
            }

            this.RemoveInternalLegitimateDataRight(dataId, legitimateId, rights);
        }

        /// <summary>
        /// Unlike the add path, the stored flags are replaced as given and RightRead is not forced,
        /// which the internal update leaves to the caller.
        /// </summary>
        public void UpdateLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            if (legitimateId == Guid.Empty)
            {
                this.VerifyOnlyReadRight(rights);
            }

            this.UpdateInternalLegitimateDataRight(dataId, legitimateId, rights);
        }

        /// <summary>
        /// Needs only RightRead on the object, not RightRight. Clearing a key triggers the last-key
        /// check, and a non-null key for Guid.Empty is refused with RightNotAllowed.
        /// </summary>
        public void UpdateLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRead);

            if (rightKey == null)
            {
                this.VerifyObjectLastRightKey(dataId, legitimateId);
            }

            if (legitimateId == Guid.Empty && rightKey != null)
            {
                throw new JalrotorExceptionRight("UpdateLegitimateDataRightKey: RightKey for all Users not allowed",
                    JalrotorExceptionCode.RightNotAllowed);
            }

            this.UpdateInternalLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }

        /// <summary>
        /// Same guards as the other row updates: RightRight on the object and owner right over the
        /// legitimate.
        /// </summary>
        public void UpdateLegitimateDataRightOwnerRight(Guid dataId, Guid legitimateId, bool ownerRight)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            this.UpdateInternalLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight);
        }

        public void UpdateLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            this.UpdateInternalLegitimateDataRightSecuredData(dataId, legitimateId, securedData);
        }

        /// <summary>
        /// Null passed for either date leaves that end of the window open in every validity filter
        /// in this class.
        /// </summary>
        public void UpdateLegitimateDataRightValidDate(Guid dataId, Guid legitimateId, DateTime? validFrom, DateTime? validTo)
        {
            this.VerifyObjectRight(dataId, OmRights.RightRight);
            this.VerifyObjectOwnerRight(dataId, legitimateId);
            this.UpdateInternalLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo);
        }

        /// <summary>
        /// Writes both dates as given, with no check that validFrom is before validTo. A missing
        /// row is silently skipped.
        /// </summary>
        internal void UpdateInternalLegitimateDataRightValidDate(Guid dataId, Guid legitimateId, DateTime? validFrom, DateTime? validTo)
        {
            var rightInDb = this.GetLegitimateDataRightWithoutValidityDateCheck(dataId, legitimateId);
            if (rightInDb == null)
            {
                return;
            }

            rightInDb.ValidFrom = validFrom;
            rightInDb.ValidTo = validTo;

            rightInDb.EntityState = OmEntityWithStringId.EntityStates.Modified;
            this._dataRightRepository.Update(rightInDb);
        }

        /// <summary>
        /// HasObjectRight and HasObjectOwnerRight catch this exception and report false, while the
        /// Verify methods let it propagate to the caller.
        /// </summary>
        public void VerifyCurrentConnection()
        {
            if (this.CurrentConnection.User == null)
            {
                throw new JalrotorExceptionRight("VerifyCurrentConnection: No CurrentConnection.User",
                    JalrotorExceptionCode.RightUserNotFound);
            }
        }

        /// <summary>
        /// Throws RightNoObjectLeft unless a legitimate other than the given one holds RightRight
        /// now. Because GetLegitimateDataRights has already filtered to rows valid now, the date
        /// test below repeats that filter.
        /// </summary>
        public void VerifyObjectLastRight(Guid objectId, Guid legitimateId)
        {
            var rights = this.GetLegitimateDataRights(objectId);
            var rightState = rights
                .Where(r => ((r.Rights & OmRights.RightRight) == OmRights.RightRight)
                            && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                            && (r.ValidTo == null || r.ValidTo >= DateTime.Now)
                            && r.LegitimateId != legitimateId);
            if (rights == null || !rightState.Any())
            {
                throw new JalrotorExceptionRight("VerifyObjectLastRight: Last Objekt Right can not be deleted",
                    JalrotorExceptionCode.RightNoObjectLeft);
            }
        }

        /// <summary>
        /// Applies only when the object is itself a user or a role. In that case some other
        /// legitimate must still hold a non-null RightKey valid now, otherwise
        /// RightNoLegitimateKeyLeft is thrown. For any other object it returns without checking.
        /// </summary>
        public void VerifyObjectLastRightKey(Guid objectId, Guid legitimateId)
        {
            var foundUser = this._userRepository.GetCount(u => u.Id == objectId);
            var roleCount = this._roleRepository.GetCount(r => r.Id == objectId);

            if (foundUser == 0 && roleCount == 0)
            {
                // Object is no user and no role for check last right key
                return;
            }
            var rights = this._dataRightRepository.GetList(r => r.DataId == objectId
                                                                && r.RightKey != null
                                                                && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                                                                && (r.ValidTo == null || r.ValidTo >= DateTime.Now)
                                                                && r.LegitimateId != legitimateId);
            if (rights == null || !rights.Any())
            {
                throw new JalrotorExceptionRight(
                    "VerifyObjectLastRightKey: Last Objekt Right Key can not be deleted",
                    JalrotorExceptionCode.RightNoLegitimateKeyLeft);
            }
        }

        /// <summary>
        /// Throws RightOwnerInsufficient when HasObjectOwnerRight refuses, and RightUserNotFound
        /// first when the connection has no user.
        /// </summary>
        public void VerifyObjectOwnerRight(Guid objectId, Guid legitimateId)
        {
            this.VerifyCurrentConnection();
            if (!this.HasObjectOwnerRight(objectId, legitimateId))
            {
                throw new JalrotorExceptionRight("VerifyObjectOwnerRight: Insufficient right",
                    JalrotorExceptionCode.RightOwnerInsufficient);
            }
        }

        /// <summary>
        /// Throws RightInsufficient when HasObjectRight refuses. A cached positive answer passes
        /// without a database query.
        /// </summary>
        public void VerifyObjectRight(Guid objectId, OmRights rights)
        {
            this.VerifyCurrentConnection();
            if (!this.HasObjectRight(objectId, rights))
            {
                throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right",
                    JalrotorExceptionCode.RightInsufficient);
            }
        }

        /// <summary>
        /// Any flag other than RightRead makes the OR differ from RightRead. RightRead alone or
        /// None passes, and RightRead|RightRight throws.
        /// </summary>
        public void VerifyOnlyReadRight(OmRights rights)
        {
            if ((rights | OmRights.RightRead) != OmRights.RightRead)
            {
                throw new JalrotorExceptionRight("VerifyOnlyReadRight: Only read right allowed",
                    JalrotorExceptionCode.RightOnlyReadAllowed);
            }
        }

        /// <summary>
        /// The right list filter the user saved last, null when there is none.
        /// </summary>
        public ElnoTra.FilterObjects.ListFilter GetRightListFilter()
        {
            using (var optionManager = new OmOptionManager(CurrentConnection))
            {
                // Reads the stored filter saved under the right-filter option name for the
                // connection's user.
                return optionManager.InternalGetLastFilter<ElnoTra.FilterObjects.ListFilter>(WelroDex.FilterOptionName.RightFilter, CurrentConnection.User);
            }
        }

        /// <summary>
        /// Current user's combined flags on an object: the user's own row valid now, OR-ed with the
        /// rows of each of the user's roles until every RightAll bit is present. Guid.Empty rows
        /// are not included, unlike HasObjectRight. The result is cached per user and object.
        /// </summary>
        public OmRights? GetCurrentConnectionDataRights(Guid dataId)
        {
            var cacheKey = "GetCurrentConnectionObjectRights" + CurrentConnection.User.Id + dataId;
            var rightCache = ObjectCacheByCallerAndKey.Get<OmDataRight>(cacheKey);
            if (rightCache != null)
            {
                return rightCache.Rights;
            }
            //User Rights
            var rightUser = _dataRightRepository.GetSingle(r => r.DataId == dataId
                                                  && r.LegitimateId == CurrentConnection.User.Id
                                                  && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                                                  && (r.ValidTo == null || r.ValidTo >= DateTime.Now));
            // A fresh row holds the accumulated flags so it can be cached as an OmDataRight. With
            // no matching rows, the result is its default Rights.
            var right = new OmDataRight();

            if (rightUser != null)
            {
                right.Rights = rightUser.Rights;
            }
            //Role Rights
            if ((right.Rights & OmRightHelper.RightAll) != OmRightHelper.RightAll)
            {
                var roleManager = new OmRoleManager(CurrentConnection);
                var roles = roleManager.GetCurrendUserRoles();
                foreach (var role in roles.Select(r => r.Id))
                {
                    rightUser = _dataRightRepository.GetSingle(r => r.DataId == dataId
                        && r.LegitimateId == role
                        && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now)
                        && (r.ValidTo == null || r.ValidTo >= DateTime.Now));
                    if (rightUser != null)
                    {
                        right.Rights |= rightUser.Rights;
                    }
                    //Abort
                    if ((right.Rights & OmRightHelper.RightAll) == OmRightHelper.RightAll)
                    {
                        break;
                    }
                }
            }

            // The result is cached even when it is the default, unlike HasObjectRight, and the
            // call passes 10 along with the key.
            ObjectCacheByCallerAndKey.Add(right, 10, cacheKey);
            return right.Rights;
        }
    }
}
