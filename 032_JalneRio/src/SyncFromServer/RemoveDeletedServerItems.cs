/*
 * Mirrors server-side deletions into the local offline store. Each step asks the server connection
 * for entities in the deleted state, using a filter whose start date comes from the owning sync
 * converter, then removes the matching local rows through the converter's repositories.
 * RemoveDeletedItems is the public entry point and fixes the order: roles, users, groups, tags,
 * container items, containers per type, applications, and finally data tags, rights and bindings.
 * The earlier steps fill three shared id lists that the last three steps read to drop dependent
 * records, so those steps must stay at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PsrClientLayer.Singletons;
using PrisaRio;
using ElnoTra;
using PelreTec.Structure;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace JalneRio.SyncFromServer
{
    /// <summary>
    /// Holds state for one pass; the id lists are never cleared, so a second call of
    /// RemoveDeletedItems on the same instance would still see ids gathered by the first.
    /// </summary>
    internal class RemoveDeletedServerItems : IDisposable
    {
        public const int RemoveItemsStepCount = 14;
        /// <summary>
        /// Owning sync converter; supplies the server connection, the repositories and the filter
        /// start date.
        /// </summary>
        private readonly SyncFromServer _baseConverter;
        private readonly Connection _con;
        /// <summary>
        /// Ids of roles, users and groups the server reports deleted, taken whether or not they
        /// exist locally; RemoveDataRights drops rights whose LegitimateId is among them.
        /// </summary>
        private readonly List<Guid> _dataRightLegitimateIds = new List<Guid>();

        /// <summary>
        /// Server-deleted tag ids, filled by RemoveTags and read by RemoveDataTags.
        /// </summary>
        private readonly List<Guid> _dataTagsTagIds = new List<Guid>();
        /// <summary>
        /// Ids of entities actually found and removed locally, not merely reported by the server;
        /// the final tag, right and binding steps match records against it by DataId.
        /// </summary>
        private readonly List<Guid> _removedDataIds = new List<Guid>();
        private ProgressTask _progressTask;

        public RemoveDeletedServerItems(SyncFromServer baseConverter, ProgressTask task)
        {
            _progressTask = task;
            _baseConverter = baseConverter;
            _con = _baseConverter.Con;
        }

        /// <summary>
        /// Loads only local entities whose Id is in the list, so ids the client never had are
        /// ignored and never reach _removedDataIds. The found ids are recorded before removal so
        /// the later dependent-record steps can match them. Uses GetList, not GetListWithDeleted as
        /// RemoveContainer does.
        /// </summary>
        private void DeleteItems<T>(ICollection<Guid> deletedServerIds) where T : OmDataEntity
        {
            IGenericDataRepository<T> repo = GetRepo<T>();
            T[] result = repo.GetList(i => deletedServerIds.Contains(i.Id)).ToArray();
            _removedDataIds.AddRange(result.Select(i => i.Id));
            repo.Remove(true, result);
        }

        private IGenericDataRepository<T> GetRepo<T>() where T : OmEntityWithStringId
        {
            return _baseConverter.GetRepo<T>();
        }

        /// <summary>
        /// Builds a one-off filter (SaveFilter false) asking only for deleted entries, limited by
        /// the converter's from-date; each server call gets a fresh one.
        /// </summary>
        private ContainerListFilter PrepareContainerFilter()
        {
            ContainerListFilter filter = new ContainerListFilter
            {
                SaveFilter = false,
                DataStates = DataStates.StateDeleted
            };
            SetFilterFromDate(filter);
            return filter;
        }

        /// <summary>
        /// Same as PrepareContainerFilter, for the plain list calls.
        /// </summary>
        private ListFilter PrepareFilter()
        {
            ListFilter filter = new ListFilter
            {
                SaveFilter = false,
                DataStates = DataStates.StateDeleted
            };
            SetFilterFromDate(filter);
            return filter;
        }

        private void RemoveApplications()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressRemoveDeletedApplications, true);
            ListFilter filter = PrepareFilter();
            List<Guid> ids = _con.ApplicationOperations.GetApplicationList(filter).Select(i => i.Id).ToList();
            DeleteItems<OmApplication>(ids);
        }

        /// <summary>
        /// Removes the local containers of one type that match the server-deleted ids, including
        /// ones already flagged deleted locally, since it loads through GetListWithDeleted.
        /// </summary>
        private void RemoveContainer(JalrotorContainerType containerType, ICollection<Guid> deletedServerIds)
        {
            IGenericDataRepository<OmContainer> repo = GetRepo<OmContainer>();
            IGenericDataRepository<OmContainerItem> containerItemRepo = GetRepo<OmContainerItem>();
            OmContainer[] deletedItems = repo
                .GetListWithDeleted(i => deletedServerIds.Contains(i.Id))
                .ToArray();
            Guid[] containerIdsToDelete = deletedItems
                .Select(x => x.Id)
                .ToArray();

            IGenericDataRepository<OmDocumentData> documentDataRepo = null;
            OmDocumentData[] deletedDocumentDataItems = null;
            // Only for document containers are the referenced document data rows loaded; this
            // happens before the containers go, and those rows are removed last. A null
            // DocumentDataId matches no row.
            if (containerType == JalrotorContainerType.ContainerDocument)
            {
                documentDataRepo = GetRepo<OmDocumentData>();

                List<Guid?> documentDataIds = deletedItems.Select(i => i.DocumentDataId).ToList();
                deletedDocumentDataItems = documentDataRepo
                    .GetListWithDeleted(i => documentDataIds.Contains(i.Id))
                    .ToArray();
            }

            var idsForDeletion = deletedItems.Select(c => c.Id).ToList();
            // Containers derived from one being deleted are kept but detached: navigation and
            // BaseContainerId are both cleared and each is updated on its own, so no surviving
            // container points at a removed one.
            foreach (OmContainer container in repo.GetListWithDeleted(c =>
                c.BaseContainerId != null && idsForDeletion.Contains(c.BaseContainerId.Value)))
            {
                container.BaseContainer = null;
                container.BaseContainerId = null;
                container.EntityState = OmEntityWithStringId.EntityStates.Modified;
                repo.Update(true, container);
            }

            // deletes also containeritems
            containerItemRepo.Remove(x => containerIdsToDelete.Contains(x.ContainerId));
            // Every loaded container id is recorded, so later steps can clear tags, rights and
            // bindings that point at these containers.
            _removedDataIds.AddRange(containerIdsToDelete);
            repo.Remove(true, deletedItems);

            // Document data goes only after the containers that reference it; for other types the
            // array stays null and this is skipped.
            if (deletedDocumentDataItems != null && deletedDocumentDataItems.Length > 0)
            {
                documentDataRepo.Remove(true, deletedDocumentDataItems);
            }
        }

        /// <summary>
        /// Same detach-then-delete pattern as RemoveContainer, for items that name a deleted item
        /// as BaseContainerItemId. The children are updated in one batch before DeleteItems removes
        /// the deleted items and records their ids.
        /// </summary>
        private void RemoveContainerItems(ICollection<Guid> deletedServerIds)
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedContainerItems, true);
            IGenericDataRepository<OmContainerItem> repo = GetRepo<OmContainerItem>();
            List<OmContainerItem> childs = repo.GetList(i => deletedServerIds.Contains(i.BaseContainerItemId.Value));
            foreach (OmContainerItem child in childs)
            {
                child.BaseContainerItem = null;
                child.BaseContainerItemId = null;
                child.EntityState = OmContainerItem.EntityStates.Modified;
            }

            repo.Update(true, childs.ToArray());
            DeleteItems<OmContainerItem>(deletedServerIds);
        }

        /// <summary>
        /// A binding is dropped when either its DataId or its ParentDataId is in _removedDataIds,
        /// so this must run after every removal step.
        /// </summary>
        private void RemoveDataBindings()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedDataBindings, true);
            IGenericDataRepository<OmDataBinding> repo = GetRepo<OmDataBinding>();
            OmDataBinding[] deleted = repo.GetList(i => _removedDataIds.Contains(i.DataId) ||
                                                        _removedDataIds.Contains(i.ParentDataId)).ToArray();
            repo.Remove(true, deleted);
        }

        /// <summary>
        /// Removes rights attached to a removed entity, or granted to a role, user or group the
        /// server reports deleted.
        /// </summary>
        private void RemoveDataRights()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedRights, true);
            IGenericDataRepository<OmDataRight> repo = GetRepo<OmDataRight>();
            OmDataRight[] deleted = repo
                .GetList(i => _removedDataIds.Contains(i.DataId) || _dataRightLegitimateIds.Contains(i.LegitimateId))
                .ToArray();
            repo.Remove(true, deleted);
        }

        /// <summary>
        /// Removes tag assignments on removed entities, or ones using a tag the server reports
        /// deleted.
        /// </summary>
        private void RemoveDataTags()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedTags, true);
            IGenericDataRepository<OmDataTag> repo = GetRepo<OmDataTag>();
            OmDataTag[] deleted = repo
                .GetList(i => _removedDataIds.Contains(i.DataId) || _dataTagsTagIds.Contains(i.TagId)).ToArray();
            repo.Remove(true, deleted);
        }

        /// <summary>
        /// Group ids join _dataRightLegitimateIds so RemoveDataRights can later clear rights
        /// granted to them.
        /// </summary>
        private void RemoveGroups()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedGroups, true);
            ListFilter filter = PrepareFilter();
            List<Guid> ids = _con.OrganisationOperations.GetOrganisationUnitGroupList(filter).Select(i => i.Id)
                .ToList();
            _dataRightLegitimateIds.AddRange(ids);
            DeleteItems<OmOrganisationUnitGroup>(ids);
        }

        /// <summary>
        /// Role ids join _dataRightLegitimateIds so RemoveDataRights can later clear rights granted
        /// to them.
        /// </summary>
        private void RemoveRoles()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedRoles, true);
            ListFilter filter = PrepareFilter();
            List<Guid> ids = _con.RoleOperations.GetRoleList(filter).Select(i => i.Id).ToList();
            _dataRightLegitimateIds.AddRange(ids);
            DeleteItems<OmRole>(ids);
        }

        /// <summary>
        /// Tag ids join _dataTagsTagIds so RemoveDataTags can later clear assignments of these
        /// tags.
        /// </summary>
        private void RemoveTags()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedTags, true);
            ListFilter filter = PrepareFilter();
            List<Guid> ids = _con.TagOperations.GetTagList(filter).Select(i => i.Id).ToList();
            _dataTagsTagIds.AddRange(ids);
            DeleteItems<OmTag>(ids);
        }

        /// <summary>
        /// User ids join _dataRightLegitimateIds so RemoveDataRights can later clear rights granted
        /// to them.
        /// </summary>
        private void RemoveUsers()
        {
            _progressTask.SetProgressInfo(OfflineModeSyncResource.ProgressInfoRemoveDeletedUsers, true);
            ListFilter filter = PrepareFilter();
            List<Guid> ids = _con.OrganisationOperations.GetOrganisationUnitUserList(filter).Select(i => i.Id)
                .ToList();
            _dataRightLegitimateIds.AddRange(ids);
            DeleteItems<OmOrganisationUnitUser>(ids);
        }

        private void SetFilterFromDate(ListFilter filter)
        {
            _baseConverter.SetFilterFromDate(filter);
        }

        /// <summary>
        ///     IDisposable Implementation
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        ///     Removes items, die auf dem Server gelöscht wurden, auch auf dem PC
        /// </summary>
        public void RemoveDeletedItems()
        {
            // All server queries for containers and items run before any local change. Each entry
            // pairs a server-deleted container id with a flag telling whether some deleted
            // container names it as BaseContainerId.
            Dictionary<JalrotorContainerType, IEnumerable<Tuple<bool, Guid>>> deletedServerContainerIds =
                new Dictionary<JalrotorContainerType, IEnumerable<Tuple<bool, Guid>>>();
            // Shared across all types, so a base id found under one type also flags a container of
            // another type.
            HashSet<Guid> baseContainerIds = new HashSet<Guid>();
            foreach (JalrotorContainerType containerType in Enum.GetValues(typeof(JalrotorContainerType)))
            {
                ContainerListFilter filter = PrepareContainerFilter();
                List<JalrotorContainer> deletedOnServerContainers =
                    _con.ContainerOperations.GetContainerList(containerType, filter);

                foreach (Guid id in deletedOnServerContainers.Where(i => i.BaseContainerId != null)
                             .Select(i => ((Guid)i.BaseContainerId)))
                {
                    baseContainerIds.Add(id);
                }

                List<Guid> serverDeletedIds = deletedOnServerContainers.Select(i => i.Id).ToList();
                // This Select is deferred: the Contains check runs only when the removal loop
                // enumerates it, when baseContainerIds holds the base ids of every type. Example:
                // type A lists container X and type B lists a container whose base is X; X is
                // still flagged true.
                deletedServerContainerIds[containerType] =
                    serverDeletedIds.Select(g => new Tuple<bool, Guid>(baseContainerIds.Contains(g), g));
            }

            List<Tuple<bool, Guid>> deletedServerContainerItemIds = new List<Tuple<bool, Guid>>();
            HashSet<Guid> baseContainerItemIds = new HashSet<Guid>();
            foreach (JalrotorContainerType containerType in Enum.GetValues(typeof(JalrotorContainerType)))
            {
                ContainerListFilter filter = PrepareContainerFilter();
                List<JalrotorContainerItem> deletedOnServerContainerItems =
                    _con.ContainerOperations.GetContainerItems(containerType, filter);

                foreach (Guid id in deletedOnServerContainerItems.Where(i => i.BaseContainerItemId != null)
                             .Select(i => ((Guid)i.BaseContainerItemId)))
                {
                    baseContainerItemIds.Add(id);
                }

                List<Guid> serverDeletedIds = deletedOnServerContainerItems.Select(i => i.Id).ToList();
                // AddRange enumerates at once, so here the flag reflects only base ids seen in the
                // current and earlier container types.
                deletedServerContainerItemIds.AddRange(serverDeletedIds.Select(g =>
                    new Tuple<bool, Guid>(baseContainerItemIds.Contains(g), g)));
            }

            // Roles, users and groups go first so their ids are in _dataRightLegitimateIds before
            // RemoveDataRights runs.
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedRoles))
                RemoveRoles();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedUsers))
                RemoveUsers();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedGroups))
                RemoveGroups();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedTags))
                RemoveTags();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedContainerItems))
            {
                // OrderByDescending on a bool puts true first, so ids that are the base of another
                // deleted item lead the array.
                IEnumerable<Guid> deletedContainerItemIds = deletedServerContainerItemIds
                    .OrderByDescending(t => t.Item1)
                    .Select(t => t.Item2);
                RemoveContainerItems(deletedContainerItemIds.ToArray());
            }

            foreach (JalrotorContainerType containerType in
                     Enum.GetValues(typeof(JalrotorContainerType)))
            {
                // The enum name serves as a resource key for the type's display name in the
                // progress text.
                string containerTypeString =
                    PsrClientLayer.Utils.LanguageHelper.GetStringResourceByName(containerType.ToString(),
                        typeof(OfflineModeSyncResource));
                string text = string.Format(OfflineModeSyncResource.ProgressInfoRemoveDeletedContainers,
                    containerTypeString);
                _progressTask.SetProgressInfo(text, true);
                using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, text))
                {
                    // Enumerating here evaluates the deferred flags built in the first loop; base
                    // containers again come first.
                    IEnumerable<Guid> deletedContainerIds =
                        deletedServerContainerIds[containerType]
                            .OrderByDescending(t => t.Item1)
                            .Select(t => t.Item2);
                    RemoveContainer(containerType, deletedContainerIds.ToArray());
                }
            }

            // Application ids found locally also join _removedDataIds, so this must precede the
            // dependent-record steps.
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressRemoveDeletedApplications))
                RemoveApplications();
            // The three dependent-record steps come last because they read the id lists filled by
            // every earlier step.
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedTags))
                RemoveDataTags();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedRights))
                RemoveDataRights();
            using (new TimeMeasure(PsrTraceCategories.ClientOfflineMode, OfflineModeSyncResource.ProgressInfoRemoveDeletedDataBindings))
                RemoveDataBindings();
        }
    }
}
