using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.DataConversion;
using JalneRio.Extensions;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using static PelreTec.Structure.OmDatabaseInfo;

namespace JalneRio.SyncFromServer
{
    /// <summary>
    /// Imports what the user may see on the server into the offline database. A database that
    /// holds an earlier sync only gets what changed since then, and what the server deleted is
    /// removed; an empty one gets everything. Items whose upload failed keep their local copy.
    /// </summary>
    internal class SyncFromServer
    {
        private readonly OmConnectionBase _offlineCon;
        private readonly ProgressTask _task;
        private readonly HashSet<string> _failedItemIds;
        private DateTime? _fromDate;

        public Connection Con { get; }

        public SyncFromServer(Connection con, OmConnectionBase offlineCon, ProgressTask task, SessionId sessionId, IList<OmEntityWithStringId> failedItemsFromSyncToServer)
        {
            Con = con;
            _offlineCon = offlineCon;
            _task = task;
            _failedItemIds = new HashSet<string>((failedItemsFromSyncToServer ?? new List<OmEntityWithStringId>()).Select(i => i.IdAsString));
        }

        public IGenericDataRepository<T> GetRepo<T>() where T : OmEntityWithStringId
        {
            return _offlineCon.GetRepository<T>();
        }

        /// <summary>
        /// Null (full import) unless the database holds an earlier sync.
        /// </summary>
        public void SetFilterFromDate(ListFilter filter)
        {
            filter.TimeStampFrom = _fromDate;
        }

        public void ImportDataFromServer()
        {
            DateTime syncStart = DateTime.Now;
            IGenericDataRepository<OmDatabaseInfo> infoRepo = GetRepo<OmDatabaseInfo>();
            _fromDate = infoRepo.GetList(i => i.InfoType == OmDatabaseInfoType.LastSync).Max(i => i.DateValue);

            if (_fromDate != null)
            {
                using (var remover = new RemoveDeletedServerItems(this, _task))
                    remover.RemoveDeletedItems();
            }

            Save(Con.TagOperations.GetTagList(NewFilter()).Select(t => t.Convert()));
            Save(Con.PolicyOperations.GetPolicies().Select(p => p.Convert()));
            List<OmOrganisationUnitUser> users = Con.OrganisationOperations.GetOrganisationUnitUserList(NewFilter()).Select(u => u.Convert()).ToList();
            Save(users);
            List<OmOrganisationUnitGroup> groups = Con.OrganisationOperations.GetOrganisationUnitGroupList(NewFilter()).Select(g => g.Convert()).ToList();
            Save(groups);
            List<OmRole> roles = Con.RoleOperations.GetRoleList(NewFilter()).Select(r => r.Convert()).ToList();
            Save(roles);
            List<OmApplication> applications = Con.ApplicationOperations.GetApplicationList(NewFilter()).Select(a => a.Convert()).ToList();
            Save(applications);

            // Rights and bindings of every data object the offline client checks: units, roles, applications, entries and their items.
            var dataIds = new List<Guid>(users.Select(u => u.Id).Concat(groups.Select(g => g.Id)).Concat(roles.Select(r => r.Id)).Concat(applications.Select(a => a.Id)));
            foreach (JalrotorContainerType containerType in Enum.GetValues(typeof(JalrotorContainerType)))
            {
                var filter = new ContainerListFilter { SaveFilter = false, ContainerType = containerType };
                SetFilterFromDate(filter);
                List<OmContainer> containers = Con.ContainerOperations.GetContainerList(containerType, filter).Select(c => c.Convert()).ToList();
                List<OmContainerItem> items = Con.ContainerOperations.GetContainerItems(containerType, filter).Select(i => i.Convert()).ToList();
                containers.ForEach(c => c.Items = null);
                Save(containers);
                Save(items);
                dataIds.AddRange(containers.Select(c => c.Id));
                dataIds.AddRange(items.Select(i => i.Id));

                foreach (OmContainer document in containers.Where(c => c.DocumentDataId != null))
                {
                    using (Stream file = Con.ContainerOperations.GetContainerFile(document.Id))
                    using (var data = new MemoryStream())
                    {
                        file?.CopyTo(data);
                        Save(new[] { new OmDocumentData { Id = document.DocumentDataId.Value, Data = data.ToArray() } });
                    }
                }
            }

            _task.SetProgressInfo(OfflineModeSyncResource.ResourceManager.GetString(nameof(OmOption)), true);
            Save(Con.OptionOperations.GetOptions(Enum.GetValues(typeof(JalrotorOptionGroup)).Cast<JalrotorOptionGroup>().ToList(), Con.CurrentUser)
                .Select(o => o.GetOption()));
            Save(Con.BindingOperations.GetDataBindingsByIdList(dataIds).Select(b => b.Convert()));
            Save(dataIds.SelectMany(id => Con.RightOperations.GetLegitimateDataRights(id)).Select(r => r.Convert()));

            if (_fromDate == null)
            {
                infoRepo.Add(new OmDatabaseInfo { Id = Guid.NewGuid(), InfoType = OmDatabaseInfoType.LastFullSyncFromServer, TimestampUtc = DateTime.UtcNow, DateValue = syncStart });
            }
            infoRepo.Add(new OmDatabaseInfo { Id = Guid.NewGuid(), InfoType = OmDatabaseInfoType.LastSync, TimestampUtc = DateTime.UtcNow, DateValue = syncStart });
        }

        private ListFilter NewFilter()
        {
            var filter = new ListFilter { SaveFilter = false };
            SetFilterFromDate(filter);
            return filter;
        }

        /// <summary>
        /// Adds new rows and overwrites existing ones, except items whose upload failed. Tag links
        /// are rows of their own, split into added and updated the same way.
        /// </summary>
        private void Save<T>(IEnumerable<T> serverItems) where T : OmEntityWithStringId
        {
            IGenericDataRepository<T> repo = GetRepo<T>();
            HashSet<string> existingIds = repo.GetAllIds();
            T[] items = serverItems.Where(i => !_failedItemIds.Contains(i.IdAsString)).ToArray();
            List<OmDataTag> dataTags = items.OfType<OmDataEntity>().SelectMany(i => i.DataTags ?? new List<OmDataTag>()).ToList();
            items.OfType<OmDataEntity>().ToList().ForEach(i => i.DataTags = null);
            foreach (T item in items)
            {
                item.EntityState = existingIds.Contains(item.IdAsString) ? OmEntityWithStringId.EntityStates.Modified : OmEntityWithStringId.EntityStates.Added;
            }
            repo.Update(true, items.Where(i => existingIds.Contains(i.IdAsString)).ToArray());
            repo.Add(true, items.Where(i => !existingIds.Contains(i.IdAsString)).ToArray());
            if (dataTags.Count > 0)
            {
                Save(dataTags);
            }
        }
    }
}
