/*
 * Manages organisation units, which are users and groups kept in two repositories opened once per
 * connection in the constructor. Image methods first check the caller's right on the unit and then
 * read or write the image bytes of user units only. Path and tree queries follow parent data
 * bindings: one walks up a single parent chain and caches the result, another loads units matching
 * a list filter and links each to its loaded parents, and a third walks bindings downward level by
 * level. Right and user lookups filter by the current connection's user.
 */
using LinqKit;
using JalrotorExceptionLib;
using WelroDex;
using PrisaRio;
using ElnoTra;
using ElnoTra.FilterObjects;
using ElnoTra.Repositories;
using PelreTec;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using DalvoFen.FilterObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalvoFen.Manager
{
    /// <summary>
    ///     The organization manager.
    /// </summary>
    internal class OmOrganisationManager : OmManagerBase
    {
        /// <summary>
        /// Group units; searched as the second choice in path lookups and included in structure
        /// queries when the group type is filtered in.
        /// </summary>
        private readonly IGenericDataRepository<OmOrganisationUnitGroup> _groupRepository;
        /// <summary>
        /// User units; the only repository that holds images, and searched first when resolving a
        /// unit by id.
        /// </summary>
        private readonly IGenericDataRepository<OmOrganisationUnitUser> _userRepository;

        /// <summary>
        ///     Initializes a new instance of the <see cref="OmOrganisationManager" /> class.
        /// </summary>
        /// <param name="connection">
        ///     The connection.
        /// </param>
        public OmOrganisationManager(OmConnection connection)
            : base(connection)
        {
            _groupRepository = OmDatabase.GetRepository<OmOrganisationUnitGroup>(CurrentConnection);
            _userRepository = OmDatabase.GetRepository<OmOrganisationUnitUser>(CurrentConnection);
        }

        /// <summary>
        ///     Deletes the organisation unit image.
        /// </summary>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        public void DeleteOrganisationUnitImage(Guid id)
        {
            // The right check runs before the lookup, so a missing unit is reached only after the
            // caller has passed it.
            using (var rightManager = new OmRightManager(CurrentConnection))
            {
                rightManager.VerifyObjectRight(id, OmRights.RightDelete);
            }

            // Groups are not searched, so a group id returns without changes.
            OmOrganisationUnitUser organisationUnit = _userRepository.GetSingle(u => u.Id == id);
            if (organisationUnit == null)
            {
                return;
            }

            organisationUnit.Image = null;
            organisationUnit.EntityState = OmEntityWithStringId.EntityStates.Modified;
            _userRepository.Update(organisationUnit);
        }

        /// <summary>
        ///     Gets the organisation path.
        /// </summary>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <returns>
        ///     The <see cref="List{Omorganisationunit}" />.
        /// </returns>
        public List<OmOrganisationUnit> GetOrganisationPath(Guid id)
        {
            var path = new List<OmOrganisationUnit>();

            var cachename = id.ToString();
            // Entries are keyed by the starting id and this method's name; a hit returns the
            // cached list itself.
            List<OmOrganisationUnit> cacheditems = ObjectCacheByCallerAndKey.Get<List<OmOrganisationUnit>>(cachename, nameof(GetOrganisationPath));
            if (cacheditems != null)
            {
                return cacheditems;
            }

            while (true)
            {
                Guid dId = id; // must be assigned to a local variable before it can be used as an Expression<Func<>>
                // Ids are tried as users first, then as groups, so when both repositories hold an
                // id the user wins.
                OmOrganisationUnit ou = (OmOrganisationUnit)_userRepository.GetSingle(o => o.Id == dId, o => o.ParentDataBindings) ?? _groupRepository.GetSingle(o => o.Id == dId, o => o.ParentDataBindings);

                // Stops at an unknown id or at a unit already in the path, which ends a cycle such
                // as A -> B -> A after [A, B].
                if (ou != null && path.All(o => o.Id != ou.Id))
                {
                    path.Add(ou);

                    // Only the first parent binding is followed, so a unit with several parents
                    // yields one chain: A with parents [B, C] and B without parents gives [A, B].
                    if (ou.ParentDataBindings != null && ou.ParentDataBindings.Count > 0)
                    {
                        // assume only unique ou's in path
                        id = ou.ParentDataBindings[0].ParentDataId;
                        continue;
                    }
                }

                break;
            }

            // An empty path, from an unknown starting id, is cached too, for the lifetime given as
            // 10.
            ObjectCacheByCallerAndKey.Add(path, 10, cachename, nameof(GetOrganisationPath));

            return path;
        }

        /// <summary>
        ///     Gets the organisation unit image.
        /// </summary>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <returns>
        ///     The <see cref="Stream" />.
        /// </returns>
        public Stream GetOrganisationUnitImage(Guid id)
        {
            using (var rightManager = new OmRightManager(CurrentConnection))
            {
                rightManager.VerifyObjectRight(id, OmRights.RightRead);
            }

            OmOrganisationUnitUser organisationUnit = _userRepository.GetSingle(u => u.Id == id);
            if (organisationUnit?.Image == null)
            {
                // A missing unit or a missing image both give an empty stream rather than null;
                // the caller owns the returned stream.
                return new MemoryStream();
            }

            // The stream reads the stored byte array directly.
            return new MemoryStream(organisationUnit.Image) { Position = 0 };
        }

        /// <summary>
        /// Builds a flat list with one entry per loaded unit, each holding the loaded units that
        /// name it as a parent.
        /// </summary>
        public List<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter)
        {
            using (new TimeMeasure(PsrTraceCategories.Ou))
            {
                using (var dataManager = new OmDataManager(CurrentConnection))
                {
                    // save last used filters 
                    using (var optionManager = new OmOptionManager(CurrentConnection))
                    {
                        // The filter is saved for the current user before any data is read.
                        optionManager.InternalUpdateLastFilterAsync(FilterOptionName.OrganisationUnitFilter, listFilter, CurrentConnection.User.Id);
                    }

                    // filter organisation units by type
                    List<FilterOrganisationUnitType> filterTypes = ListFilterHandler.GetFilterOrganistionTypes(listFilter);
                    var organisationUnits = new List<OmOrganisationUnit>();
                    // No type filter, or an empty one, loads both users and groups; otherwise only
                    // the listed types are loaded.
                    if (filterTypes == null || !filterTypes.Any() || filterTypes.Any(t => t == FilterOrganisationUnitType.FilterOrganisationUnitTypeUser))
                    {
                        // get the users
                        var ous = _userRepository.GetList(dataManager.GetListExpression<OmOrganisationUnitUser>(listFilter).Expand(), u => u.ParentDataBindings, u => u.DataTags).ToList();

                        // add users to top level organisation
                        organisationUnits = organisationUnits.Concat(ous).ToList();
                    }

                    if (filterTypes == null || !filterTypes.Any() || filterTypes.Any(t => t == FilterOrganisationUnitType.FilterOrganisationUnitTypeGroup))
                    {
                        // get the groups
                        List<OmOrganisationUnitGroup> ougs = _groupRepository.GetList(dataManager.GetListExpression<OmOrganisationUnitGroup>(listFilter).Expand(), u => u.ParentDataBindings, u => u.DataTags).ToList();

                        // add groups to top level organisation
                        organisationUnits = organisationUnits.Concat(ougs).ToList();
                    }

                    // Every loaded unit stays at the top level, whether or not it also appears as
                    // a child.
                    var structureLists = organisationUnits.Select(orga => new OrganisationUnitStructure
                    {
                        OrganisationUnit = orga,
                        ChildrenOrganisationUnits = new List<OmOrganisationUnit>()
                    }).ToList();

                    foreach (OrganisationUnitStructure structure in structureLists)
                    {
                        // A unit with two loaded parents is added to the children of both; parents
                        // outside the loaded set are skipped by the null-conditional call.
                        foreach (var parentId in structure.OrganisationUnit.ParentDataBindings.Select(b => b.ParentDataId))
                        {
                            structureLists.FirstOrDefault(s => s.OrganisationUnit.Id == parentId)?.ChildrenOrganisationUnits.Add(structure.OrganisationUnit);
                        }

                    }
                    return structureLists;
                }
            }
        }

        /// <summary>
        ///     The unit and all units bound below it, at any depth.
        /// </summary>
        public List<Guid> GetOrganisationUnitStructureGuid(Guid id)
        {
            // Breadth-first descent through bindings, one query per level.
            var bindingRepository = OmDatabase.GetRepository<OmDataBinding>(CurrentConnection);
            // The start id is always in the result, even when nothing is bound below it.
            var result = new List<Guid> { id };
            for (var level = new List<Guid> { id }; level.Any();)
            {
                // The query captures this per-iteration local rather than the loop variable that
                // is reassigned below.
                var parents = level;
                // Only user and group bindings are followed. With bindings A -> B, A -> C and B ->
                // D, the levels are [B, C], then [D], then empty, giving [A, B, C, D]; ids already
                // in the result are dropped, so a cycle ends the loop.
                level = bindingRepository.GetList(b => parents.Contains(b.ParentDataId)
                                                       && (b.DataType == AlleRo.JalrotorEntityObjectType.EntityObjectTypeUser || b.DataType == AlleRo.JalrotorEntityObjectType.EntityObjectTypeGroup))
                    .Select(b => b.DataId).Where(c => !result.Contains(c)).Distinct().ToList();
                result.AddRange(level);
            }

            return result;
        }

        /// <summary>
        ///     The units the current user (directly, through a role or as everyone) may view now.
        /// </summary>
        public List<Guid> FilterLegitimateOrganisationUnits(List<Guid> organisationUnitIds, List<Guid> roles)
        {
            var userId = CurrentConnection.User.Id;
            // A right counts only when every bit of the read flag is set and now lies inside its
            // optional validity window, with both ends inclusive.
            var allowed = OmDatabase.GetRepository<OmDataRight>(CurrentConnection).GetList(r => organisationUnitIds.Contains(r.DataId)
                    && (r.Rights & OmRights.RightRead) == OmRights.RightRead
                    && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) && (r.ValidTo == null || r.ValidTo >= DateTime.Now)
                    && (r.LegitimateId == Guid.Empty || r.LegitimateId == userId || roles.Contains(r.LegitimateId)))
                .Select(r => r.DataId).ToList();
            // Filtering the input list keeps the caller's order and any repeated ids, whatever
            // duplicates the rights query returns.
            return organisationUnitIds.Where(allowed.Contains).ToList();
        }

        /// <summary>
        ///     Gets the organisation unit user.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <returns>
        ///     The <see cref="OmOrganisationUnitUser" />.
        /// </returns>
        /// <exception cref="JalrotorExceptionNull">
        ///     When user requested by empty (null, "", etc.) userName.
        /// </exception>
        public OmOrganisationUnitUser GetOrganisationUnitUser(string userName)
        {
            // Whitespace-only names are rejected as well as null and empty ones.
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new JalrotorExceptionNull("GetOrganisationUnitUser: Empty userName is not allowed.");
            }

            var userNameLowerCase = userName.ToLower();

            // Both sides are lowered for a case-insensitive match; the right-check repository
            // applies the read right, and units deleted in offline mode are skipped.
            return new OmDataRightCheckRepository<OmOrganisationUnitUser>(CurrentConnection, OmRights.RightRead).GetSingle(u =>
                u != null && u.DeletedInOfflineMode == false && u.UserName.ToLower() == userNameLowerCase);
        }

        /// <summary>
        ///     Updates the organisation unit image.
        /// </summary>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <param name="fileName">
        ///     The file name.
        /// </param>
        /// <exception cref="JalrotorExceptionPlausibility">
        ///     UpdateOrganisationUnitImage: File not found!
        /// </exception>
        public void UpdateOrganisationUnitImage(Guid id, string fileName)
        {
            using (var rightManager = new OmRightManager(CurrentConnection))
            {
                // This is the same right checked before deleting the image.
                rightManager.VerifyObjectRight(id, OmRights.RightDelete);
            }

            OmOrganisationUnitUser organisationUnit = _userRepository.GetSingle(u => u.Id == id);
            if (organisationUnit == null)
            {
                // As on delete, a group id or an unknown id returns silently, and this happens
                // before the file is checked.
                return;
            }

            if (!File.Exists(fileName))
            {
                throw new JalrotorExceptionPlausibility("UpdateOrganisationUnitImage: File not found!", JalrotorExceptionCode.FileNotFound);
            }

            // The whole file is read into memory and replaces any previous image.
            organisationUnit.Image = File.ReadAllBytes(fileName);
            organisationUnit.EntityState = OmEntityWithStringId.EntityStates.Modified;
            _userRepository.Update(organisationUnit);
        }

        public IEnumerable<OmOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter)
        {
            using (var dataManager = new OmDataManager(CurrentConnection))
            {
                // The filter is handed over together with the option name that the structure query
                // also saves filters under.
                return dataManager.GetDataList<OmOrganisationUnitUser>(filter, FilterOptionName.OrganisationUnitFilter);
            }
        }
    }
}
