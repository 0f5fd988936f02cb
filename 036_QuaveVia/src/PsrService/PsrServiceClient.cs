namespace QuaveVia.PsrService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PsrServiceClient : System.ServiceModel.ClientBase<QuaveVia.PsrService.IPsrService>, QuaveVia.PsrService.IPsrService {
        
        public PsrServiceClient() {
        }
        
        public PsrServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public PsrServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public PsrServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
        }
        
        public PsrServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
        }
        
        public JalrotorSeal GetSeal(System.Guid sealId) {
            return base.Channel.GetSeal(sealId);
        }
        
        public System.Threading.Tasks.Task<JalrotorSeal> GetSealAsync(System.Guid sealId) {
            return base.Channel.GetSealAsync(sealId);
        }
        
        public JalrotorSeal BreakSeal(System.Guid sealId) {
            return base.Channel.BreakSeal(sealId);
        }
        
        public System.Threading.Tasks.Task<JalrotorSeal> BreakSealAsync(System.Guid sealId) {
            return base.Channel.BreakSealAsync(sealId);
        }
        
        public JalrotorSealKey GetSealKey(System.Guid sealKeyId, System.Guid legitimateId) {
            return base.Channel.GetSealKey(sealKeyId, legitimateId);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealKey> GetSealKeyAsync(System.Guid sealKeyId, System.Guid legitimateId) {
            return base.Channel.GetSealKeyAsync(sealKeyId, legitimateId);
        }
        
        public int GetSealCountByOrganisationUnit(System.Guid orgaId) {
            return base.Channel.GetSealCountByOrganisationUnit(orgaId);
        }
        
        public System.Threading.Tasks.Task<int> GetSealCountByOrganisationUnitAsync(System.Guid orgaId) {
            return base.Channel.GetSealCountByOrganisationUnitAsync(orgaId);
        }
        
        public void DeleteKeyReleasesForUser(JalrotorSeal seal, System.Guid legitimateId) {
            base.Channel.DeleteKeyReleasesForUser(seal, legitimateId);
        }
        
        public System.Threading.Tasks.Task DeleteKeyReleasesForUserAsync(JalrotorSeal seal, System.Guid legitimateId) {
            return base.Channel.DeleteKeyReleasesForUserAsync(seal, legitimateId);
        }
        
        public System.Collections.Generic.List<JalrotorSealTemplate> GetSealTemplateList(ListFilter filter) {
            return base.Channel.GetSealTemplateList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorSealTemplate>> GetSealTemplateListAsync(ListFilter filter) {
            return base.Channel.GetSealTemplateListAsync(filter);
        }
        
        public JalrotorSealTemplate GetSealTemplate(System.Guid id) {
            return base.Channel.GetSealTemplate(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> GetSealTemplateAsync(System.Guid id) {
            return base.Channel.GetSealTemplateAsync(id);
        }
        
        public ListFilter GetSealTemplateListFilter(bool defaultFilter) {
            return base.Channel.GetSealTemplateListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetSealTemplateListFilterAsync(bool defaultFilter) {
            return base.Channel.GetSealTemplateListFilterAsync(defaultFilter);
        }
        
        public System.Collections.Generic.List<System.Guid> GetSealTemplateInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetSealTemplateInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetSealTemplateInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetSealTemplateInvolvedOrganisationUnitAsync(dataId);
        }
        
        public SealOpenType GetSealOpenType(JalrotorSeal seal, System.Guid dataId, System.Guid userId, bool ignoreSealKey) {
            return base.Channel.GetSealOpenType(seal, dataId, userId, ignoreSealKey);
        }
        
        public System.Threading.Tasks.Task<SealOpenType> GetSealOpenTypeAsync(JalrotorSeal seal, System.Guid dataId, System.Guid userId, bool ignoreSealKey) {
            return base.Channel.GetSealOpenTypeAsync(seal, dataId, userId, ignoreSealKey);
        }
        
        public bool HasRelease(JalrotorSeal seal, System.Guid legitimateId) {
            return base.Channel.HasRelease(seal, legitimateId);
        }
        
        public System.Threading.Tasks.Task<bool> HasReleaseAsync(JalrotorSeal seal, System.Guid legitimateId) {
            return base.Channel.HasReleaseAsync(seal, legitimateId);
        }
        
        public bool CanMultiBreak(System.Guid sealId) {
            return base.Channel.CanMultiBreak(sealId);
        }
        
        public System.Threading.Tasks.Task<bool> CanMultiBreakAsync(System.Guid sealId) {
            return base.Channel.CanMultiBreakAsync(sealId);
        }
        
        public SealOverviewData GetSealOverviewData(System.Guid sealId, System.Guid dataId) {
            return base.Channel.GetSealOverviewData(sealId, dataId);
        }
        
        public System.Threading.Tasks.Task<SealOverviewData> GetSealOverviewDataAsync(System.Guid sealId, System.Guid dataId) {
            return base.Channel.GetSealOverviewDataAsync(sealId, dataId);
        }
        
        public string GetRightOptionNameForSystemTask(JalrotorSystemTaskType taskType) {
            return base.Channel.GetRightOptionNameForSystemTask(taskType);
        }
        
        public System.Threading.Tasks.Task<string> GetRightOptionNameForSystemTaskAsync(JalrotorSystemTaskType taskType) {
            return base.Channel.GetRightOptionNameForSystemTaskAsync(taskType);
        }
        
        public SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType) {
            return base.Channel.GetNewSystemTask(taskType);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> GetNewSystemTaskAsync(JalrotorSystemTaskType taskType) {
            return base.Channel.GetNewSystemTaskAsync(taskType);
        }
        
        public System.Collections.Generic.List<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return base.Channel.GetSystemTasksOfDiscoveredContainers(discoveredContainerIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<SystemTaskBase>> GetSystemTasksOfDiscoveredContainersAsync(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return base.Channel.GetSystemTasksOfDiscoveredContainersAsync(discoveredContainerIds);
        }
        
        public SystemTaskBase AddSystemTask(SystemTaskBase task) {
            return base.Channel.AddSystemTask(task);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> AddSystemTaskAsync(SystemTaskBase task) {
            return base.Channel.AddSystemTaskAsync(task);
        }
        
        public void UpdateSystemTask(SystemTaskBase task) {
            base.Channel.UpdateSystemTask(task);
        }
        
        public System.Threading.Tasks.Task UpdateSystemTaskAsync(SystemTaskBase task) {
            return base.Channel.UpdateSystemTaskAsync(task);
        }
        
        public void DeleteSystemTask(SystemTaskBase task) {
            base.Channel.DeleteSystemTask(task);
        }
        
        public System.Threading.Tasks.Task DeleteSystemTaskAsync(SystemTaskBase task) {
            return base.Channel.DeleteSystemTaskAsync(task);
        }
        
        public void DeleteSystemTasks(System.Collections.Generic.List<System.Guid> taskIds, int tokenIdentity) {
            base.Channel.DeleteSystemTasks(taskIds, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task DeleteSystemTasksAsync(System.Collections.Generic.List<System.Guid> taskIds, int tokenIdentity) {
            return base.Channel.DeleteSystemTasksAsync(taskIds, tokenIdentity);
        }
        
        public System.Collections.Generic.List<SystemTaskBase> GetSystemTaskList(ListFilter filter) {
            return base.Channel.GetSystemTaskList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<SystemTaskBase>> GetSystemTaskListAsync(ListFilter filter) {
            return base.Channel.GetSystemTaskListAsync(filter);
        }
        
        public SystemTaskBase GetSystemTask(System.Guid id) {
            return base.Channel.GetSystemTask(id);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> GetSystemTaskAsync(System.Guid id) {
            return base.Channel.GetSystemTaskAsync(id);
        }
        
        public void QueueSystemTaskNow(System.Guid id) {
            base.Channel.QueueSystemTaskNow(id);
        }
        
        public System.Threading.Tasks.Task QueueSystemTaskNowAsync(System.Guid id) {
            return base.Channel.QueueSystemTaskNowAsync(id);
        }
        
        public System.Collections.Generic.List<System.Guid> GetSystemTaskInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetSystemTaskInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetSystemTaskInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetSystemTaskInvolvedOrganisationUnitAsync(dataId);
        }
        
        public JalrotorTag AddOrUpdateTag(string name, string description, System.Nullable<int> color) {
            return base.Channel.AddOrUpdateTag(name, description, color);
        }
        
        public System.Threading.Tasks.Task<JalrotorTag> AddOrUpdateTagAsync(string name, string description, System.Nullable<int> color) {
            return base.Channel.AddOrUpdateTagAsync(name, description, color);
        }
        
        public void UpdateTag(JalrotorTag tag) {
            base.Channel.UpdateTag(tag);
        }
        
        public System.Threading.Tasks.Task UpdateTagAsync(JalrotorTag tag) {
            return base.Channel.UpdateTagAsync(tag);
        }
        
        public void DeleteTag(string name) {
            base.Channel.DeleteTag(name);
        }
        
        public System.Threading.Tasks.Task DeleteTagAsync(string name) {
            return base.Channel.DeleteTagAsync(name);
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTags() {
            return base.Channel.GetTags();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagsAsync() {
            return base.Channel.GetTagsAsync();
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTagList(ListFilter filter) {
            return base.Channel.GetTagList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagListAsync(ListFilter filter) {
            return base.Channel.GetTagListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTagsFromTagIds(System.Collections.Generic.List<System.Guid> tagIds) {
            return base.Channel.GetTagsFromTagIds(tagIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagsFromTagIdsAsync(System.Collections.Generic.List<System.Guid> tagIds) {
            return base.Channel.GetTagsFromTagIdsAsync(tagIds);
        }
        
        public ListFilter GetTagListFilter(bool defaultFilter) {
            return base.Channel.GetTagListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetTagListFilterAsync(bool defaultFilter) {
            return base.Channel.GetTagListFilterAsync(defaultFilter);
        }
        
        public TagGlobalUsageInfo GetTagGlobalUsageInfo(System.Guid tagId) {
            return base.Channel.GetTagGlobalUsageInfo(tagId);
        }
        
        public System.Threading.Tasks.Task<TagGlobalUsageInfo> GetTagGlobalUsageInfoAsync(System.Guid tagId) {
            return base.Channel.GetTagGlobalUsageInfoAsync(tagId);
        }
        
        public System.Collections.Generic.List<TagGlobalUsageInfo> GetTagGlobalUsageInfos(int take) {
            return base.Channel.GetTagGlobalUsageInfos(take);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<TagGlobalUsageInfo>> GetTagGlobalUsageInfosAsync(int take) {
            return base.Channel.GetTagGlobalUsageInfosAsync(take);
        }
        
        public void AddTagToDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.AddTagToDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task AddTagToDatasAsync(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return base.Channel.AddTagToDatasAsync(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public void RemoveTagFromDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.RemoveTagFromDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task RemoveTagFromDatasAsync(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return base.Channel.RemoveTagFromDatasAsync(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public void AddDataTag(System.Guid tagId, System.Guid dataId) {
            base.Channel.AddDataTag(tagId, dataId);
        }
        
        public System.Threading.Tasks.Task AddDataTagAsync(System.Guid tagId, System.Guid dataId) {
            return base.Channel.AddDataTagAsync(tagId, dataId);
        }
        
        public void RemoveDataTag(System.Guid tagId, System.Guid dataId) {
            base.Channel.RemoveDataTag(tagId, dataId);
        }
        
        public System.Threading.Tasks.Task RemoveDataTagAsync(System.Guid tagId, System.Guid dataId) {
            return base.Channel.RemoveDataTagAsync(tagId, dataId);
        }
        
        public System.Collections.Generic.List<System.Guid> GetCurrentUserFavouriteDataIds() {
            return base.Channel.GetCurrentUserFavouriteDataIds();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetCurrentUserFavouriteDataIdsAsync() {
            return base.Channel.GetCurrentUserFavouriteDataIdsAsync();
        }
        
        public void AddDataFavorite(System.Guid dataId) {
            base.Channel.AddDataFavorite(dataId);
        }
        
        public System.Threading.Tasks.Task AddDataFavoriteAsync(System.Guid dataId) {
            return base.Channel.AddDataFavoriteAsync(dataId);
        }
        
        public void UpdateDataFavorites(System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.UpdateDataFavorites(dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task UpdateDataFavoritesAsync(System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return base.Channel.UpdateDataFavoritesAsync(dataIds, organisationUnitId, tokenIdentity);
        }
        
        public void AddOrganisationUnitDataFavorite(System.Guid dataId, System.Guid organisationUnitId) {
            base.Channel.AddOrganisationUnitDataFavorite(dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task AddOrganisationUnitDataFavoriteAsync(System.Guid dataId, System.Guid organisationUnitId) {
            return base.Channel.AddOrganisationUnitDataFavoriteAsync(dataId, organisationUnitId);
        }
        
        public void RemoveDataFavorite(System.Guid dataId) {
            base.Channel.RemoveDataFavorite(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveDataFavoriteAsync(System.Guid dataId) {
            return base.Channel.RemoveDataFavoriteAsync(dataId);
        }
        
        public System.Collections.Generic.List<JalrotorDataTag> SetDataTags(System.Collections.Generic.List<JalrotorDataTag> dataTags, System.Guid dataId) {
            return base.Channel.SetDataTags(dataTags, dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTag>> SetDataTagsAsync(System.Collections.Generic.List<JalrotorDataTag> dataTags, System.Guid dataId) {
            return base.Channel.SetDataTagsAsync(dataTags, dataId);
        }
        
        public void SetNotifyTriggerConfigMigration(NotifyTriggerReasons reason, System.Guid dataId, System.Guid organisationUnitId) {
            base.Channel.SetNotifyTriggerConfigMigration(reason, dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerConfigMigrationAsync(NotifyTriggerReasons reason, System.Guid dataId, System.Guid organisationUnitId) {
            return base.Channel.SetNotifyTriggerConfigMigrationAsync(reason, dataId, organisationUnitId);
        }
        
        public void SetNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            base.Channel.SetNotifyDataTriggerConfig(reason, dataId, overrideType, checkRights, filterObjects);
        }
        
        public System.Threading.Tasks.Task SetNotifyDataTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid dataId, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            return base.Channel.SetNotifyDataTriggerConfigAsync(reason, dataId, overrideType, checkRights, filterObjects);
        }
        
        public void SetNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            base.Channel.SetNotifyOuTriggerConfig(reason, organisationUnitId, objectType, overrideType, checkRights, filterObjects);
        }
        
        public System.Threading.Tasks.Task SetNotifyOuTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            return base.Channel.SetNotifyOuTriggerConfigAsync(reason, organisationUnitId, objectType, overrideType, checkRights, filterObjects);
        }
        
        public void SetNotifyTriggerAlertsRead(System.Collections.Generic.List<System.Guid> alertIds, bool read) {
            base.Channel.SetNotifyTriggerAlertsRead(alertIds, read);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerAlertsReadAsync(System.Collections.Generic.List<System.Guid> alertIds, bool read) {
            return base.Channel.SetNotifyTriggerAlertsReadAsync(alertIds, read);
        }
        
        public void SetNotifyTriggerAlertsReadByData(System.Guid dataId, bool read) {
            base.Channel.SetNotifyTriggerAlertsReadByData(dataId, read);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerAlertsReadByDataAsync(System.Guid dataId, bool read) {
            return base.Channel.SetNotifyTriggerAlertsReadByDataAsync(dataId, read);
        }
        
        public void RemoveNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId) {
            base.Channel.RemoveNotifyDataTriggerConfig(reason, dataId);
        }
        
        public System.Threading.Tasks.Task RemoveNotifyDataTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid dataId) {
            return base.Channel.RemoveNotifyDataTriggerConfigAsync(reason, dataId);
        }
        
        public void RemoveNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType) {
            base.Channel.RemoveNotifyOuTriggerConfig(reason, organisationUnitId, objectType);
        }
        
        public System.Threading.Tasks.Task RemoveNotifyOuTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.RemoveNotifyOuTriggerConfigAsync(reason, organisationUnitId, objectType);
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerConfigList(System.Guid dataId) {
            return base.Channel.GetTriggerConfigList(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerConfig>> GetTriggerConfigListAsync(System.Guid dataId) {
            return base.Channel.GetTriggerConfigListAsync(dataId);
        }
        
        public TriggerConfigResult DataHasTriggerConfig(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.DataHasTriggerConfig(dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<TriggerConfigResult> DataHasTriggerConfigAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.DataHasTriggerConfigAsync(dataId, dataType);
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerObjektConfigList(System.Guid triggerOrganisationUnitId, AlleRo.JalrotorEntityObjectType triggerObjectType) {
            return base.Channel.GetTriggerObjektConfigList(triggerOrganisationUnitId, triggerObjectType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerConfig>> GetTriggerObjektConfigListAsync(System.Guid triggerOrganisationUnitId, AlleRo.JalrotorEntityObjectType triggerObjectType) {
            return base.Channel.GetTriggerObjektConfigListAsync(triggerOrganisationUnitId, triggerObjectType);
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter) {
            return base.Channel.GetTriggerAlerts(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerAlert>> GetTriggerAlertsAsync(ListFilter listFilter) {
            return base.Channel.GetTriggerAlertsAsync(listFilter);
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData> GetTriggerAlertAdditionalDatas(System.Guid alertId) {
            return base.Channel.GetTriggerAlertAdditionalDatas(alertId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData>> GetTriggerAlertAdditionalDatasAsync(System.Guid alertId) {
            return base.Channel.GetTriggerAlertAdditionalDatasAsync(alertId);
        }
        
        public TriggerInfoData GetTriggerAlertInfoData(System.Guid alertId) {
            return base.Channel.GetTriggerAlertInfoData(alertId);
        }
        
        public System.Threading.Tasks.Task<TriggerInfoData> GetTriggerAlertInfoDataAsync(System.Guid alertId) {
            return base.Channel.GetTriggerAlertInfoDataAsync(alertId);
        }
        
        public ListFilter GetTriggerListFilter(bool defaultFilter) {
            return base.Channel.GetTriggerListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetTriggerListFilterAsync(bool defaultFilter) {
            return base.Channel.GetTriggerListFilterAsync(defaultFilter);
        }
        
        public void CreateDefaultTrigger() {
            base.Channel.CreateDefaultTrigger();
        }
        
        public System.Threading.Tasks.Task CreateDefaultTriggerAsync() {
            return base.Channel.CreateDefaultTriggerAsync();
        }
        
        public int GetTriggerCount(ListFilter filter) {
            return base.Channel.GetTriggerCount(filter);
        }
        
        public System.Threading.Tasks.Task<int> GetTriggerCountAsync(ListFilter filter) {
            return base.Channel.GetTriggerCountAsync(filter);
        }
        
        public void AddNotifyTriggerAlert(NotifyTriggerReasons reason, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddNotifyTriggerAlert(reason, dataId, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddNotifyTriggerAlertAsync(NotifyTriggerReasons reason, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return base.Channel.AddNotifyTriggerAlertAsync(reason, dataId, dataType, info);
        }
        
        public void AddNotifyTriggerAlertSealTemplateUse(System.Guid id) {
            base.Channel.AddNotifyTriggerAlertSealTemplateUse(id);
        }
        
        public System.Threading.Tasks.Task AddNotifyTriggerAlertSealTemplateUseAsync(System.Guid id) {
            return base.Channel.AddNotifyTriggerAlertSealTemplateUseAsync(id);
        }
        
        public void AddLogbookEntry(JalrotorLogbookEvent logbookEvent, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddLogbookEntry(logbookEvent, dataId, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntryAsync(JalrotorLogbookEvent logbookEvent, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return base.Channel.AddLogbookEntryAsync(logbookEvent, dataId, dataType, info);
        }
        
        public void AddLogbookEntryForContainer(JalrotorLogbookEvent logbookEvent, System.Guid dataId, string info) {
            base.Channel.AddLogbookEntryForContainer(logbookEvent, dataId, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntryForContainerAsync(JalrotorLogbookEvent logbookEvent, System.Guid dataId, string info) {
            return base.Channel.AddLogbookEntryForContainerAsync(logbookEvent, dataId, info);
        }
        
        public void AddLogbookEntries(JalrotorLogbookEvent logbookEvent, System.Collections.Generic.List<System.Guid> dataIds, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddLogbookEntries(logbookEvent, dataIds, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntriesAsync(JalrotorLogbookEvent logbookEvent, System.Collections.Generic.List<System.Guid> dataIds, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return base.Channel.AddLogbookEntriesAsync(logbookEvent, dataIds, dataType, info);
        }
        
        public System.Collections.Generic.List<JalrotorLogbook> GetLogbookEntrys(ListFilter listFilter) {
            return base.Channel.GetLogbookEntrys(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLogbook>> GetLogbookEntrysAsync(ListFilter listFilter) {
            return base.Channel.GetLogbookEntrysAsync(listFilter);
        }
        
        public System.Collections.Generic.List<LogbookChartItem> GetLogbookChartItems() {
            return base.Channel.GetLogbookChartItems();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<LogbookChartItem>> GetLogbookChartItemsAsync() {
            return base.Channel.GetLogbookChartItemsAsync();
        }
        
        public ListFilter GetLogbookListFilter(bool defaultFilter) {
            return base.Channel.GetLogbookListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetLogbookListFilterAsync(bool defaultFilter) {
            return base.Channel.GetLogbookListFilterAsync(defaultFilter);
        }
        
        public void BulkImportLogbookEntries(System.Collections.Generic.List<BulkLogbookEntry> logbookEntries) {
            base.Channel.BulkImportLogbookEntries(logbookEntries);
        }
        
        public System.Threading.Tasks.Task BulkImportLogbookEntriesAsync(System.Collections.Generic.List<BulkLogbookEntry> logbookEntries) {
            return base.Channel.BulkImportLogbookEntriesAsync(logbookEntries);
        }
        
        public int GetLogbookCount(ListFilter filter) {
            return base.Channel.GetLogbookCount(filter);
        }
        
        public System.Threading.Tasks.Task<int> GetLogbookCountAsync(ListFilter filter) {
            return base.Channel.GetLogbookCountAsync(filter);
        }
        
        public void WriteServerLogEntry(string message, PrisaRio.EscalationLevels msgLevel, PrisaRio.PsrTraceCategories category) {
            base.Channel.WriteServerLogEntry(message, msgLevel, category);
        }
        
        public System.Threading.Tasks.Task WriteServerLogEntryAsync(string message, PrisaRio.EscalationLevels msgLevel, PrisaRio.PsrTraceCategories category) {
            return base.Channel.WriteServerLogEntryAsync(message, msgLevel, category);
        }
        
        public void SendEmailMessage(string subject, string bodyText, bool isBodyHtml, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> attachements) {
            base.Channel.SendEmailMessage(subject, bodyText, isBodyHtml, attachements);
        }
        
        public System.Threading.Tasks.Task SendEmailMessageAsync(string subject, string bodyText, bool isBodyHtml, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> attachements) {
            return base.Channel.SendEmailMessageAsync(subject, bodyText, isBodyHtml, attachements);
        }
        
        public bool IsSmtpConfigured() {
            return base.Channel.IsSmtpConfigured();
        }
        
        public System.Threading.Tasks.Task<bool> IsSmtpConfiguredAsync() {
            return base.Channel.IsSmtpConfiguredAsync();
        }
        
        public void StartWebViewerExport(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey, byte[] encryptedPassword) {
            base.Channel.StartWebViewerExport(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword);
        }
        
        public System.Threading.Tasks.Task StartWebViewerExportAsync(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey, byte[] encryptedPassword) {
            return base.Channel.StartWebViewerExportAsync(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword);
        }
        
        public string GetFullWebViewer(int tokenIdentity) {
            return base.Channel.GetFullWebViewer(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<string> GetFullWebViewerAsync(int tokenIdentity) {
            return base.Channel.GetFullWebViewerAsync(tokenIdentity);
        }
        
        public void DeleteReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            base.Channel.DeleteReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task DeleteReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return base.Channel.DeleteReportQueryConfigAsync(reportQueryConfig);
        }
        
        public JalrotorReportQueryConfig DuplicateReportQueryConfig(System.Guid sourceReportQueryConfigId) {
            return base.Channel.DuplicateReportQueryConfig(sourceReportQueryConfigId);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> DuplicateReportQueryConfigAsync(System.Guid sourceReportQueryConfigId) {
            return base.Channel.DuplicateReportQueryConfigAsync(sourceReportQueryConfigId);
        }
        
        public JalrotorReportQueryConfig GetReportQueryConfig(System.Guid id) {
            return base.Channel.GetReportQueryConfig(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> GetReportQueryConfigAsync(System.Guid id) {
            return base.Channel.GetReportQueryConfigAsync(id);
        }
        
        public System.Collections.Generic.List<JalrotorReportQueryConfig> GetReportQueryConfigList(ListFilter filter) {
            return base.Channel.GetReportQueryConfigList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorReportQueryConfig>> GetReportQueryConfigListAsync(ListFilter filter) {
            return base.Channel.GetReportQueryConfigListAsync(filter);
        }
        
        public System.Collections.Generic.List<System.Guid> GetReportQueryConfigInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetReportQueryConfigInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetReportQueryConfigInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetReportQueryConfigInvolvedOrganisationUnitAsync(dataId);
        }
        
        public ReportResult GenerateReport(JalrotorReportQueryConfig queryConfig) {
            return base.Channel.GenerateReport(queryConfig);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GenerateReportAsync(JalrotorReportQueryConfig queryConfig) {
            return base.Channel.GenerateReportAsync(queryConfig);
        }
        
        public void GenerateReportWithProgressToken(JalrotorReportQueryConfig queryConfig, int tokenIdentity) {
            base.Channel.GenerateReportWithProgressToken(queryConfig, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task GenerateReportWithProgressTokenAsync(JalrotorReportQueryConfig queryConfig, int tokenIdentity) {
            return base.Channel.GenerateReportWithProgressTokenAsync(queryConfig, tokenIdentity);
        }
        
        public ReportResult GetReportResultFromToken(int tokenIdentity) {
            return base.Channel.GetReportResultFromToken(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GetReportResultFromTokenAsync(int tokenIdentity) {
            return base.Channel.GetReportResultFromTokenAsync(tokenIdentity);
        }
        
        public ReportResult GeneratePasswordQualityReport(JalrotorReportQueryConfig queryConfig, System.Collections.Generic.List<PasswortQualityInfo> passwordInfos) {
            return base.Channel.GeneratePasswordQualityReport(queryConfig, passwordInfos);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GeneratePasswordQualityReportAsync(JalrotorReportQueryConfig queryConfig, System.Collections.Generic.List<PasswortQualityInfo> passwordInfos) {
            return base.Channel.GeneratePasswordQualityReportAsync(queryConfig, passwordInfos);
        }
        
        public ReportTypeGrouping GetPossibleGroupingForReport(JalrotorReportTypes reportType) {
            return base.Channel.GetPossibleGroupingForReport(reportType);
        }
        
        public System.Threading.Tasks.Task<ReportTypeGrouping> GetPossibleGroupingForReportAsync(JalrotorReportTypes reportType) {
            return base.Channel.GetPossibleGroupingForReportAsync(reportType);
        }
        
        public void AddLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.AddLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task AddLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.AddLegitimateDataRightAsync(dataId, legitimateId, rights);
        }
        
        public void BulkLegitimateDataRight(System.Collections.Generic.List<BulkDataRights> rights) {
            base.Channel.BulkLegitimateDataRight(rights);
        }
        
        public System.Threading.Tasks.Task BulkLegitimateDataRightAsync(System.Collections.Generic.List<BulkDataRights> rights) {
            return base.Channel.BulkLegitimateDataRightAsync(rights);
        }
        
        public void UpdateLegitimateDataRightKey(System.Guid dataId, System.Guid legitimateId, byte[] rightKey) {
            base.Channel.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightKeyAsync(System.Guid dataId, System.Guid legitimateId, byte[] rightKey) {
            return base.Channel.UpdateLegitimateDataRightKeyAsync(dataId, legitimateId, rightKey);
        }
        
        public void UpdateLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.UpdateLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.UpdateLegitimateDataRightAsync(dataId, legitimateId, rights);
        }
        
        public void UpdateLegitimateDataRightValidDate(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.DateTime> validFrom, System.Nullable<System.DateTime> validTo) {
            base.Channel.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightValidDateAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.DateTime> validFrom, System.Nullable<System.DateTime> validTo) {
            return base.Channel.UpdateLegitimateDataRightValidDateAsync(dataId, legitimateId, validFrom, validTo);
        }
        
        public void UpdateLegitimateSealId(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.Guid> sealId) {
            base.Channel.UpdateLegitimateSealId(dataId, legitimateId, sealId);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateSealIdAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.Guid> sealId) {
            return base.Channel.UpdateLegitimateSealIdAsync(dataId, legitimateId, sealId);
        }
        
        public void UpdateLegitimateDataRightOwnerRight(System.Guid dataId, System.Guid legitimateId, bool ownerRight) {
            base.Channel.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightOwnerRightAsync(System.Guid dataId, System.Guid legitimateId, bool ownerRight) {
            return base.Channel.UpdateLegitimateDataRightOwnerRightAsync(dataId, legitimateId, ownerRight);
        }
        
        public void UpdateLegitimateDataRightSecuredData(System.Guid dataId, System.Guid legitimateId, bool secured) {
            base.Channel.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, secured);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightSecuredDataAsync(System.Guid dataId, System.Guid legitimateId, bool secured) {
            return base.Channel.UpdateLegitimateDataRightSecuredDataAsync(dataId, legitimateId, secured);
        }
        
        public JalrotorDataRight GetLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRight> GetLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRightAsync(dataId, legitimateId, rights);
        }
        
        public JalrotorDataRight GetLegitimateDataRightCheckRoles(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRightCheckRoles(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRight> GetLegitimateDataRightCheckRolesAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRightCheckRolesAsync(dataId, legitimateId, rights);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateId(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateId(legitimateId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateByLegitimateIdAsync(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateIdAsync(legitimateId);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateIdPaged(System.Guid legitimateId, int pageNum, int pageSize) {
            return base.Channel.GetLegitimateByLegitimateIdPaged(legitimateId, pageNum, pageSize);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateByLegitimateIdPagedAsync(System.Guid legitimateId, int pageNum, int pageSize) {
            return base.Channel.GetLegitimateByLegitimateIdPagedAsync(legitimateId, pageNum, pageSize);
        }
        
        public int GetLegitimateByLegitimateIdCount(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateIdCount(legitimateId);
        }
        
        public System.Threading.Tasks.Task<int> GetLegitimateByLegitimateIdCountAsync(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateIdCountAsync(legitimateId);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRights(System.Guid dataId, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetLegitimateDataRights(dataId, checkRights, showDeletedNames);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsAsync(System.Guid dataId, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetLegitimateDataRightsAsync(dataId, checkRights, showDeletedNames);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetMultiLegitimateDataRights(System.Collections.Generic.List<System.Guid> dataIds, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetMultiLegitimateDataRights(dataIds, checkRights, showDeletedNames);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetMultiLegitimateDataRightsAsync(System.Collections.Generic.List<System.Guid> dataIds, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetMultiLegitimateDataRightsAsync(dataIds, checkRights, showDeletedNames);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(System.Guid dataId) {
            return base.Channel.GetLegitimateDataRightsWithoutDeleted(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsWithoutDeletedAsync(System.Guid dataId) {
            return base.Channel.GetLegitimateDataRightsWithoutDeletedAsync(dataId);
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(System.Guid dataId, System.DateTime validFrom, System.DateTime validTo) {
            return base.Channel.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsWithTemporalRightsAsync(System.Guid dataId, System.DateTime validFrom, System.DateTime validTo) {
            return base.Channel.GetLegitimateDataRightsWithTemporalRightsAsync(dataId, validFrom, validTo);
        }
        
        public System.Nullable<Rights> GetCurrentConnectionDataRights(System.Guid dataId) {
            return base.Channel.GetCurrentConnectionDataRights(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<Rights>> GetCurrentConnectionDataRightsAsync(System.Guid dataId) {
            return base.Channel.GetCurrentConnectionDataRightsAsync(dataId);
        }
        
        public void RemoveLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.RemoveLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task RemoveLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.RemoveLegitimateDataRightAsync(dataId, legitimateId, rights);
        }
        
        public System.Nullable<System.Guid> RemoveAllLegitimateDataRights(System.Guid dataId, bool allRights) {
            return base.Channel.RemoveAllLegitimateDataRights(dataId, allRights);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> RemoveAllLegitimateDataRightsAsync(System.Guid dataId, bool allRights) {
            return base.Channel.RemoveAllLegitimateDataRightsAsync(dataId, allRights);
        }
        
        public ListFilter GetRightListFilter() {
            return base.Channel.GetRightListFilter();
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetRightListFilterAsync() {
            return base.Channel.GetRightListFilterAsync();
        }
        
        public void RemoveCurrentConnectionDataRights() {
            base.Channel.RemoveCurrentConnectionDataRights();
        }
        
        public System.Threading.Tasks.Task RemoveCurrentConnectionDataRightsAsync() {
            return base.Channel.RemoveCurrentConnectionDataRightsAsync();
        }
        
        public void RequestDataRight(System.Guid dataId, AlleRo.JalrotorEntityObjectType type) {
            base.Channel.RequestDataRight(dataId, type);
        }
        
        public System.Threading.Tasks.Task RequestDataRightAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType type) {
            return base.Channel.RequestDataRightAsync(dataId, type);
        }
        
        public void RemoveCurrentOrganisationUnitFromRights(System.Guid dataId) {
            base.Channel.RemoveCurrentOrganisationUnitFromRights(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveCurrentOrganisationUnitFromRightsAsync(System.Guid dataId) {
            return base.Channel.RemoveCurrentOrganisationUnitFromRightsAsync(dataId);
        }
        
        public void PublishDataRightUpdated(DataRightChangedEvent dataRightChange) {
            base.Channel.PublishDataRightUpdated(dataRightChange);
        }
        
        public System.Threading.Tasks.Task PublishDataRightUpdatedAsync(DataRightChangedEvent dataRightChange) {
            return base.Channel.PublishDataRightUpdatedAsync(dataRightChange);
        }
        
        public System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> LoadSealedRightsInDatas(System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> data) {
            return base.Channel.LoadSealedRightsInDatas(data);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>>> LoadSealedRightsInDatasAsync(System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> data) {
            return base.Channel.LoadSealedRightsInDatasAsync(data);
        }
        
        public JalrotorTemplateGroup AddTemplateGroup(JalrotorTemplateGroup group) {
            return base.Channel.AddTemplateGroup(group);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> AddTemplateGroupAsync(JalrotorTemplateGroup group) {
            return base.Channel.AddTemplateGroupAsync(group);
        }
        
        public JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup group) {
            return base.Channel.UpdateTemplateGroup(group);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> UpdateTemplateGroupAsync(JalrotorTemplateGroup group) {
            return base.Channel.UpdateTemplateGroupAsync(group);
        }
        
        public void DeleteTemplateGroup(System.Guid id) {
            base.Channel.DeleteTemplateGroup(id);
        }
        
        public System.Threading.Tasks.Task DeleteTemplateGroupAsync(System.Guid id) {
            return base.Channel.DeleteTemplateGroupAsync(id);
        }
        
        public System.Collections.Generic.List<JalrotorTemplateGroup> GetTemplateGroupList(System.Nullable<System.Guid> organisationUnitId, bool ignoreOrganisationUnitPath) {
            return base.Channel.GetTemplateGroupList(organisationUnitId, ignoreOrganisationUnitPath);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTemplateGroup>> GetTemplateGroupListAsync(System.Nullable<System.Guid> organisationUnitId, bool ignoreOrganisationUnitPath) {
            return base.Channel.GetTemplateGroupListAsync(organisationUnitId, ignoreOrganisationUnitPath);
        }
        
        public JalrotorTemplateGroup GetTemplateGroupById(System.Guid templateGroupId) {
            return base.Channel.GetTemplateGroupById(templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> GetTemplateGroupByIdAsync(System.Guid templateGroupId) {
            return base.Channel.GetTemplateGroupByIdAsync(templateGroupId);
        }
        
        public int GetTemplateGroupCount(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetTemplateGroupCount(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<int> GetTemplateGroupCountAsync(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetTemplateGroupCountAsync(organisationUnitId);
        }
        
        public System.Collections.Generic.List<JalrotorTemplateGroup> GetRootTemplateGroupList(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetRootTemplateGroupList(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTemplateGroup>> GetRootTemplateGroupListAsync(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetRootTemplateGroupListAsync(organisationUnitId);
        }
        
        public System.Guid GetDefaultOrganisationUnitTemplateGroupId(System.Guid organisationUnitId, bool ignoreParents) {
            return base.Channel.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents);
        }
        
        public System.Threading.Tasks.Task<System.Guid> GetDefaultOrganisationUnitTemplateGroupIdAsync(System.Guid organisationUnitId, bool ignoreParents) {
            return base.Channel.GetDefaultOrganisationUnitTemplateGroupIdAsync(organisationUnitId, ignoreParents);
        }
        
        public void BulkImportLegitimateDataRightTemplates(System.Collections.Generic.List<BulkDataRightTemplate> templates) {
            base.Channel.BulkImportLegitimateDataRightTemplates(templates);
        }
        
        public System.Threading.Tasks.Task BulkImportLegitimateDataRightTemplatesAsync(System.Collections.Generic.List<BulkDataRightTemplate> templates) {
            return base.Channel.BulkImportLegitimateDataRightTemplatesAsync(templates);
        }
        
        public void BulkImportDataTagTemplates(System.Collections.Generic.List<BulkDataTagTemplate> templates) {
            base.Channel.BulkImportDataTagTemplates(templates);
        }
        
        public System.Threading.Tasks.Task BulkImportDataTagTemplatesAsync(System.Collections.Generic.List<BulkDataTagTemplate> templates) {
            return base.Channel.BulkImportDataTagTemplatesAsync(templates);
        }
        
        public void AddLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.AddLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task AddLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.AddLegitimateDataRightTemplateAsync(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public void UpdateLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.UpdateLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.UpdateLegitimateDataRightTemplateAsync(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public void UpdateLegitimateDataRightTemplateOwnerRight(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId, bool ownerRight) {
            base.Channel.UpdateLegitimateDataRightTemplateOwnerRight(dataId, legitimateId, dataType, targetId, templateGroupId, ownerRight);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightTemplateOwnerRightAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId, bool ownerRight) {
            return base.Channel.UpdateLegitimateDataRightTemplateOwnerRightAsync(dataId, legitimateId, dataType, targetId, templateGroupId, ownerRight);
        }
        
        public void RemoveLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.RemoveLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task RemoveLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.RemoveLegitimateDataRightTemplateAsync(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public void RemoveAllLegitimateDataRightTemplate(System.Guid dataId) {
            base.Channel.RemoveAllLegitimateDataRightTemplate(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveAllLegitimateDataRightTemplateAsync(System.Guid dataId) {
            return base.Channel.RemoveAllLegitimateDataRightTemplateAsync(dataId);
        }
        
        public void AddDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.AddDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task AddDataTagTemplateAsync(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.AddDataTagTemplateAsync(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public void UpdateDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.UpdateDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task UpdateDataTagTemplateAsync(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.UpdateDataTagTemplateAsync(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public void RemoveDataTagTemplate(System.Guid dataId, System.Guid tagId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            base.Channel.RemoveDataTagTemplate(dataId, tagId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task RemoveDataTagTemplateAsync(System.Guid dataId, System.Guid tagId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.RemoveDataTagTemplateAsync(dataId, tagId, dataType, targetId, templateGroupId);
        }
        
        public void RemoveAllDataTagTemplate(System.Guid dataId) {
            base.Channel.RemoveAllDataTagTemplate(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveAllDataTagTemplateAsync(System.Guid dataId) {
            return base.Channel.RemoveAllDataTagTemplateAsync(dataId);
        }
        
        public JalrotorDataRightTemplate GetDataRightTemplate(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplate(dataId, legitimateId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRightTemplate> GetDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplateAsync(dataId, legitimateId, dataType, targetId, templateGroupId);
        }
        
        public System.Collections.Generic.List<JalrotorDataRightTemplate> GetDataRightTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplates(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRightTemplate>> GetDataRightTemplatesAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplatesAsync(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Collections.Generic.List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataRightTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRightTemplate>> GetHierarchyDataRightTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataRightTemplateAsync(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Collections.Generic.List<DataRightTemplateTarget> GetDataRightTemplateTargets(System.Nullable<System.Guid> dataId) {
            return base.Channel.GetDataRightTemplateTargets(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<DataRightTemplateTarget>> GetDataRightTemplateTargetsAsync(System.Nullable<System.Guid> dataId) {
            return base.Channel.GetDataRightTemplateTargetsAsync(dataId);
        }
        
        public JalrotorDataTagTemplate GetDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataTagTemplate> GetDataTagTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplateAsync(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Collections.Generic.List<JalrotorDataTagTemplate> GetDataTagTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplates(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTagTemplate>> GetDataTagTemplatesAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplatesAsync(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Collections.Generic.List<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTagTemplate>> GetHierarchyDataTagTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataTagTemplateAsync(dataId, dataType, targetId, templateGroupId);
        }
        
        public JalrotorRole AddRole(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey) {
            return base.Channel.AddRole(role, publicKey, encryptedRolePrivateKey);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> AddRoleAsync(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey) {
            return base.Channel.AddRoleAsync(role, publicKey, encryptedRolePrivateKey);
        }
        
        public JalrotorRole ImportRole(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey) {
            return base.Channel.ImportRole(role, publicKey, encryptedPrivateKey);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> ImportRoleAsync(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey) {
            return base.Channel.ImportRoleAsync(role, publicKey, encryptedPrivateKey);
        }
        
        public void UpdateRole(JalrotorRole role) {
            base.Channel.UpdateRole(role);
        }
        
        public System.Threading.Tasks.Task UpdateRoleAsync(JalrotorRole role) {
            return base.Channel.UpdateRoleAsync(role);
        }
        
        public void ReactivateRole(System.Guid id) {
            base.Channel.ReactivateRole(id);
        }
        
        public System.Threading.Tasks.Task ReactivateRoleAsync(System.Guid id) {
            return base.Channel.ReactivateRoleAsync(id);
        }
        
        public void DestroyRole(System.Guid roleId) {
            base.Channel.DestroyRole(roleId);
        }
        
        public System.Threading.Tasks.Task DestroyRoleAsync(System.Guid roleId) {
            return base.Channel.DestroyRoleAsync(roleId);
        }
        
        public void DeleteRole(JalrotorRole role) {
            base.Channel.DeleteRole(role);
        }
        
        public System.Threading.Tasks.Task DeleteRoleAsync(JalrotorRole role) {
            return base.Channel.DeleteRoleAsync(role);
        }
        
        public JalrotorRole GetRole(System.Guid roleId) {
            return base.Channel.GetRole(roleId);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> GetRoleAsync(System.Guid roleId) {
            return base.Channel.GetRoleAsync(roleId);
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetCurrendUserRoles() {
            return base.Channel.GetCurrendUserRoles();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetCurrendUserRolesAsync() {
            return base.Channel.GetCurrendUserRolesAsync();
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetUserRoles(System.Guid userId) {
            return base.Channel.GetUserRoles(userId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetUserRolesAsync(System.Guid userId) {
            return base.Channel.GetUserRolesAsync(userId);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersInRole(System.Guid roleId) {
            return base.Channel.GetUsersInRole(roleId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetUsersInRoleAsync(System.Guid roleId) {
            return base.Channel.GetUsersInRoleAsync(roleId);
        }
        
        public System.Collections.Generic.List<System.Guid> GetRoleInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetRoleInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetRoleInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetRoleInvolvedOrganisationUnitAsync(dataId);
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetRoleList(ListFilter filter) {
            return base.Channel.GetRoleList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetRoleListAsync(ListFilter filter) {
            return base.Channel.GetRoleListAsync(filter);
        }
        
        public ListFilter GetRoleListFilter(bool defaultFilter) {
            return base.Channel.GetRoleListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetRoleListFilterAsync(bool defaultFilter) {
            return base.Channel.GetRoleListFilterAsync(defaultFilter);
        }
        
        public bool HasRoleMasterKeyMode(System.Guid id) {
            return base.Channel.HasRoleMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasRoleMasterKeyModeAsync(System.Guid id) {
            return base.Channel.HasRoleMasterKeyModeAsync(id);
        }
        
        public JalrotorSeal AddSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.AddSeal(seal, dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorSeal> AddSealAsync(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.AddSealAsync(seal, dataId, dataType);
        }
        
        public void UpdateSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            base.Channel.UpdateSeal(seal, dataId, dataType);
        }
        
        public System.Threading.Tasks.Task UpdateSealAsync(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.UpdateSealAsync(seal, dataId, dataType);
        }
        
        public void DeleteSeal(System.Guid sealId) {
            base.Channel.DeleteSeal(sealId);
        }
        
        public System.Threading.Tasks.Task DeleteSealAsync(System.Guid sealId) {
            return base.Channel.DeleteSealAsync(sealId);
        }
        
        public JalrotorSealTemplate AddSealTemplate(JalrotorSealTemplate sealTemplate) {
            return base.Channel.AddSealTemplate(sealTemplate);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> AddSealTemplateAsync(JalrotorSealTemplate sealTemplate) {
            return base.Channel.AddSealTemplateAsync(sealTemplate);
        }
        
        public JalrotorSealTemplate UpdateSealTemplate(JalrotorSealTemplate sealTemplate) {
            return base.Channel.UpdateSealTemplate(sealTemplate);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> UpdateSealTemplateAsync(JalrotorSealTemplate sealTemplate) {
            return base.Channel.UpdateSealTemplateAsync(sealTemplate);
        }
        
        public void DeleteSealTemplate(System.Guid sealTemplateId) {
            base.Channel.DeleteSealTemplate(sealTemplateId);
        }
        
        public System.Threading.Tasks.Task DeleteSealTemplateAsync(System.Guid sealTemplateId) {
            return base.Channel.DeleteSealTemplateAsync(sealTemplateId);
        }
        
        public void SendSealPermissionRequest(System.Guid sealId, JalrotorContainer breakContainer, string requestReason) {
            base.Channel.SendSealPermissionRequest(sealId, breakContainer, requestReason);
        }
        
        public System.Threading.Tasks.Task SendSealPermissionRequestAsync(System.Guid sealId, JalrotorContainer breakContainer, string requestReason) {
            return base.Channel.SendSealPermissionRequestAsync(sealId, breakContainer, requestReason);
        }
        
        public bool HasSentSealPermissionRequest(System.Guid sealId, System.Nullable<System.Guid> userId) {
            return base.Channel.HasSentSealPermissionRequest(sealId, userId);
        }
        
        public System.Threading.Tasks.Task<bool> HasSentSealPermissionRequestAsync(System.Guid sealId, System.Nullable<System.Guid> userId) {
            return base.Channel.HasSentSealPermissionRequestAsync(sealId, userId);
        }
        
        public void UpdateSealKeyRelease(JalrotorSealKeyRelease release, System.Guid passwordId) {
            base.Channel.UpdateSealKeyRelease(release, passwordId);
        }
        
        public System.Threading.Tasks.Task UpdateSealKeyReleaseAsync(JalrotorSealKeyRelease release, System.Guid passwordId) {
            return base.Channel.UpdateSealKeyReleaseAsync(release, passwordId);
        }
        
        public void UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.UpdateOrganisationUnitUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return base.Channel.UpdateOrganisationUnitUserAsync(organisationUnitUser);
        }
        
        public void UpdateOrgnisationUnitUserType(System.Guid userId, JalrotorOrganisationUnitUserType userType) {
            base.Channel.UpdateOrgnisationUnitUserType(userId, userType);
        }
        
        public System.Threading.Tasks.Task UpdateOrgnisationUnitUserTypeAsync(System.Guid userId, JalrotorOrganisationUnitUserType userType) {
            return base.Channel.UpdateOrgnisationUnitUserTypeAsync(userId, userType);
        }
        
        public void ReactivateOrganisationUnit(System.Guid id) {
            base.Channel.ReactivateOrganisationUnit(id);
        }
        
        public System.Threading.Tasks.Task ReactivateOrganisationUnitAsync(System.Guid id) {
            return base.Channel.ReactivateOrganisationUnitAsync(id);
        }
        
        public void DeleteOrganisationUnitUserFinally(System.Guid organisationUnitUser) {
            base.Channel.DeleteOrganisationUnitUserFinally(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitUserFinallyAsync(System.Guid organisationUnitUser) {
            return base.Channel.DeleteOrganisationUnitUserFinallyAsync(organisationUnitUser);
        }
        
        public void DeleteOrganisationUnitGroupFinally(System.Guid organisationUnitGroupId) {
            base.Channel.DeleteOrganisationUnitGroupFinally(organisationUnitGroupId);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitGroupFinallyAsync(System.Guid organisationUnitGroupId) {
            return base.Channel.DeleteOrganisationUnitGroupFinallyAsync(organisationUnitGroupId);
        }
        
        public void DeleteOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.DeleteOrganisationUnitUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return base.Channel.DeleteOrganisationUnitUserAsync(organisationUnitUser);
        }
        
        public void ActivateUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.ActivateUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task ActivateUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return base.Channel.ActivateUserAsync(organisationUnitUser);
        }
        
        public void DeactivateUser(JalrotorOrganisationUnitUser organisationUnitUser, System.Nullable<System.DateTime> deactivationUtcDate) {
            base.Channel.DeactivateUser(organisationUnitUser, deactivationUtcDate);
        }
        
        public System.Threading.Tasks.Task DeactivateUserAsync(JalrotorOrganisationUnitUser organisationUnitUser, System.Nullable<System.DateTime> deactivationUtcDate) {
            return base.Channel.DeactivateUserAsync(organisationUnitUser, deactivationUtcDate);
        }
        
        public bool DoesCurrentUserNeedToChangePassword() {
            return base.Channel.DoesCurrentUserNeedToChangePassword();
        }
        
        public System.Threading.Tasks.Task<bool> DoesCurrentUserNeedToChangePasswordAsync() {
            return base.Channel.DoesCurrentUserNeedToChangePasswordAsync();
        }
        
        public JalrotorOrganisationUnit GetOrganisationUnit(System.Guid orgaId) {
            return base.Channel.GetOrganisationUnit(orgaId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnit> GetOrganisationUnitAsync(System.Guid orgaId) {
            return base.Channel.GetOrganisationUnitAsync(orgaId);
        }
        
        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(System.Guid userId) {
            return base.Channel.GetOrganisationUnitUser(userId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> GetOrganisationUnitUserAsync(System.Guid userId) {
            return base.Channel.GetOrganisationUnitUserAsync(userId);
        }
        
        public JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(System.Guid gruopId) {
            return base.Channel.GetOrganisationUnitGroup(gruopId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupAsync(System.Guid gruopId) {
            return base.Channel.GetOrganisationUnitGroupAsync(gruopId);
        }
        
        public System.Collections.Generic.List<System.Guid> GetUserInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetUserInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetUserInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetUserInvolvedOrganisationUnitAsync(dataId);
        }
        
        public System.Collections.Generic.List<System.Guid> GetGroupInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetGroupInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetGroupInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetGroupInvolvedOrganisationUnitAsync(dataId);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnit>> GetOrganisationUnitListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetOrganisationUnitUserListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitGroup>> GetOrganisationUnitGroupListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnit>> GetOrganisationUnitRootListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitRootListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetOrganisationUnitUserRootListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserRootListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitGroup>> GetOrganisationUnitGroupRootListAsync(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupRootListAsync(filter);
        }
        
        public ListFilter GetOrganisationUnitListFilter(bool defaultFilter) {
            return base.Channel.GetOrganisationUnitListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetOrganisationUnitListFilterAsync(bool defaultFilter) {
            return base.Channel.GetOrganisationUnitListFilterAsync(defaultFilter);
        }
        
        public bool HasUserMasterKeyMode(System.Guid id) {
            return base.Channel.HasUserMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasUserMasterKeyModeAsync(System.Guid id) {
            return base.Channel.HasUserMasterKeyModeAsync(id);
        }
        
        public bool HasGroupMasterKeyMode(System.Guid id) {
            return base.Channel.HasGroupMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasGroupMasterKeyModeAsync(System.Guid id) {
            return base.Channel.HasGroupMasterKeyModeAsync(id);
        }
        
        public System.Collections.Generic.List<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter) {
            return base.Channel.GetOrganisationUnitStructure(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<OrganisationUnitStructure>> GetOrganisationUnitStructureAsync(ListFilter listFilter) {
            return base.Channel.GetOrganisationUnitStructureAsync(listFilter);
        }
        
        public bool LicenseAllowsLightClientUsers() {
            return base.Channel.LicenseAllowsLightClientUsers();
        }
        
        public System.Threading.Tasks.Task<bool> LicenseAllowsLightClientUsersAsync() {
            return base.Channel.LicenseAllowsLightClientUsersAsync();
        }
        
        public System.Collections.Generic.List<System.Guid> GetOrganisationUnitIdsWithRight(Rights right) {
            return base.Channel.GetOrganisationUnitIdsWithRight(right);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetOrganisationUnitIdsWithRightAsync(Rights right) {
            return base.Channel.GetOrganisationUnitIdsWithRightAsync(right);
        }
        
        public byte[] GetServerPublicKey() {
            return base.Channel.GetServerPublicKey();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetServerPublicKeyAsync() {
            return base.Channel.GetServerPublicKeyAsync();
        }
        
        public void TriggerInitialCallbacks() {
            base.Channel.TriggerInitialCallbacks();
        }
        
        public System.Threading.Tasks.Task TriggerInitialCallbacksAsync() {
            return base.Channel.TriggerInitialCallbacksAsync();
        }
        
        public int RegisterProgressToken(string tokenInfo, int psrAction, int psrActionType, string tokenName) {
            return base.Channel.RegisterProgressToken(tokenInfo, psrAction, psrActionType, tokenName);
        }
        
        public System.Threading.Tasks.Task<int> RegisterProgressTokenAsync(string tokenInfo, int psrAction, int psrActionType, string tokenName) {
            return base.Channel.RegisterProgressTokenAsync(tokenInfo, psrAction, psrActionType, tokenName);
        }
        
        public System.Collections.Generic.List<ProgressToken> GetCurrentUserProgressTokens() {
            return base.Channel.GetCurrentUserProgressTokens();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ProgressToken>> GetCurrentUserProgressTokensAsync() {
            return base.Channel.GetCurrentUserProgressTokensAsync();
        }
        
        public bool UnregisterProgressToken(int tokenIdentity) {
            return base.Channel.UnregisterProgressToken(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<bool> UnregisterProgressTokenAsync(int tokenIdentity) {
            return base.Channel.UnregisterProgressTokenAsync(tokenIdentity);
        }
        
        public byte[] GetServerCertificate() {
            return base.Channel.GetServerCertificate();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetServerCertificateAsync() {
            return base.Channel.GetServerCertificateAsync();
        }
        
        public System.Collections.Generic.List<int> GetServerLicenseModuleList() {
            return base.Channel.GetServerLicenseModuleList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<int>> GetServerLicenseModuleListAsync() {
            return base.Channel.GetServerLicenseModuleListAsync();
        }
        
        public string GetServerLicenseEdition() {
            return base.Channel.GetServerLicenseEdition();
        }
        
        public System.Threading.Tasks.Task<string> GetServerLicenseEditionAsync() {
            return base.Channel.GetServerLicenseEditionAsync();
        }
        
        public CurrentConnectionInfo GetCurrentConnectionInfo() {
            return base.Channel.GetCurrentConnectionInfo();
        }
        
        public System.Threading.Tasks.Task<CurrentConnectionInfo> GetCurrentConnectionInfoAsync() {
            return base.Channel.GetCurrentConnectionInfoAsync();
        }
        
        public void SetSamlActivationState(bool active) {
            base.Channel.SetSamlActivationState(active);
        }
        
        public System.Threading.Tasks.Task SetSamlActivationStateAsync(bool active) {
            return base.Channel.SetSamlActivationStateAsync(active);
        }
        
        public bool GetSamlActivationState() {
            return base.Channel.GetSamlActivationState();
        }
        
        public System.Threading.Tasks.Task<bool> GetSamlActivationStateAsync() {
            return base.Channel.GetSamlActivationStateAsync();
        }
        
        public GetSamlInfosResponse GetSamlInfos() {
            return base.Channel.GetSamlInfos();
        }
        
        public System.Threading.Tasks.Task<GetSamlInfosResponse> GetSamlInfosAsync() {
            return base.Channel.GetSamlInfosAsync();
        }
        
        public JalrotorCredentialCheck GetCredentialCheck(System.Guid containerId) {
            return base.Channel.GetCredentialCheck(containerId);
        }
        
        public System.Threading.Tasks.Task<JalrotorCredentialCheck> GetCredentialCheckAsync(System.Guid containerId) {
            return base.Channel.GetCredentialCheckAsync(containerId);
        }
        
        public JalrotorContainer InitContainer(JalrotorContainerType containerType) {
            return base.Channel.InitContainer(containerType);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> InitContainerAsync(JalrotorContainerType containerType) {
            return base.Channel.InitContainerAsync(containerType);
        }
        
        public JalrotorContainer CloneContainer(System.Guid baseContainerId) {
            return base.Channel.CloneContainer(baseContainerId);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> CloneContainerAsync(System.Guid baseContainerId) {
            return base.Channel.CloneContainerAsync(baseContainerId);
        }
        
        public JalrotorContainer AddContainer(JalrotorContainer container, System.Nullable<System.Guid> parentOrganisationUnitId, bool reloadContainer, bool resetTimeStamp) {
            return base.Channel.AddContainer(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> AddContainerAsync(JalrotorContainer container, System.Nullable<System.Guid> parentOrganisationUnitId, bool reloadContainer, bool resetTimeStamp) {
            return base.Channel.AddContainerAsync(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp);
        }
        
        public JalrotorContainer UpdateContainer(JalrotorContainer container, bool resetTimeStamp, PsrBehaviours behaviours) {
            return base.Channel.UpdateContainer(container, resetTimeStamp, behaviours);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> UpdateContainerAsync(JalrotorContainer container, bool resetTimeStamp, PsrBehaviours behaviours) {
            return base.Channel.UpdateContainerAsync(container, resetTimeStamp, behaviours);
        }
        
        public void DeleteContainer(JalrotorContainer container) {
            base.Channel.DeleteContainer(container);
        }
        
        public System.Threading.Tasks.Task DeleteContainerAsync(JalrotorContainer container) {
            return base.Channel.DeleteContainerAsync(container);
        }
        
        public JalrotorContainerItem InitContainerItem(JalrotorContainerItemType containerItemType) {
            return base.Channel.InitContainerItem(containerItemType);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> InitContainerItemAsync(JalrotorContainerItemType containerItemType) {
            return base.Channel.InitContainerItemAsync(containerItemType);
        }
        
        public void UpdateContainerItem(JalrotorContainerItem item) {
            base.Channel.UpdateContainerItem(item);
        }
        
        public System.Threading.Tasks.Task UpdateContainerItemAsync(JalrotorContainerItem item) {
            return base.Channel.UpdateContainerItemAsync(item);
        }
        
        public void UpdateContainerFileHandle(JalrotorContainer container, System.Guid fileHandle) {
            base.Channel.UpdateContainerFileHandle(container, fileHandle);
        }
        
        public System.Threading.Tasks.Task UpdateContainerFileHandleAsync(JalrotorContainer container, System.Guid fileHandle) {
            return base.Channel.UpdateContainerFileHandleAsync(container, fileHandle);
        }
        
        public void DeleteContainerItem(JalrotorContainerItem item) {
            base.Channel.DeleteContainerItem(item);
        }
        
        public System.Threading.Tasks.Task DeleteContainerItemAsync(JalrotorContainerItem item) {
            return base.Channel.DeleteContainerItemAsync(item);
        }
        
        public JalrotorContainer GetContainer(System.Guid id, PsrBehaviours behaviours) {
            return base.Channel.GetContainer(id, behaviours);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> GetContainerAsync(System.Guid id, PsrBehaviours behaviours) {
            return base.Channel.GetContainerAsync(id, behaviours);
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours) {
            return base.Channel.GetContainerList(containerType, filter, behaviours);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetContainerListAsync(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours) {
            return base.Channel.GetContainerListAsync(containerType, filter, behaviours);
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetContainerListWithParentBindings(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerListWithParentBindings(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetContainerListWithParentBindingsAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerListWithParentBindingsAsync(containerType, filter);
        }
        
        public int GetContainerCount(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerCount(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<int> GetContainerCountAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerCountAsync(containerType, filter);
        }
        
        public System.Collections.Generic.List<JalrotorContainerItem> GetContainerItems(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerItems(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainerItem>> GetContainerItemsAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerItemsAsync(containerType, filter);
        }
        
        public System.Collections.Generic.List<ContainerHistory> GetContainerHistoryList(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerHistoryList(containerType, id);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerHistory>> GetContainerHistoryListAsync(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerHistoryListAsync(containerType, id);
        }
        
        public System.Collections.Generic.List<ContainerItemHistory> GetContainerItemsHistoryList(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerItemsHistoryList(containerType, id);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerItemHistory>> GetContainerItemsHistoryListAsync(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerItemsHistoryListAsync(containerType, id);
        }
        
        public System.Collections.Generic.List<System.Guid> GetContainerInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetContainerInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetContainerInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetContainerInvolvedOrganisationUnitAsync(dataId);
        }
        
        public JalrotorContainerItem GetContainerItemWithSecretValue(System.Guid itemId, string reason, System.Nullable<JalrotorLogbookEvent> logbookEvent) {
            return base.Channel.GetContainerItemWithSecretValue(itemId, reason, logbookEvent);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> GetContainerItemWithSecretValueAsync(System.Guid itemId, string reason, System.Nullable<JalrotorLogbookEvent> logbookEvent) {
            return base.Channel.GetContainerItemWithSecretValueAsync(itemId, reason, logbookEvent);
        }
        
        public JalrotorContainerItem GetContainerItem(System.Guid itemId) {
            return base.Channel.GetContainerItem(itemId);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> GetContainerItemAsync(System.Guid itemId) {
            return base.Channel.GetContainerItemAsync(itemId);
        }
        
        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter) {
            return base.Channel.GetContainerListFilter(containerType, defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ContainerListFilter> GetContainerListFilterAsync(JalrotorContainerType containerType, bool defaultFilter) {
            return base.Channel.GetContainerListFilterAsync(containerType, defaultFilter);
        }
        
        public ListFilter MatchListFilter(ListFilter filter, AlleRo.JalrotorEntityObjectType type) {
            return base.Channel.MatchListFilter(filter, type);
        }
        
        public System.Threading.Tasks.Task<ListFilter> MatchListFilterAsync(ListFilter filter, AlleRo.JalrotorEntityObjectType type) {
            return base.Channel.MatchListFilterAsync(filter, type);
        }
        
        public System.IO.Stream GetContainerFile(System.Guid containerId) {
            return base.Channel.GetContainerFile(containerId);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetContainerFileAsync(System.Guid containerId) {
            return base.Channel.GetContainerFileAsync(containerId);
        }
        
        public System.Collections.Generic.List<ContainerBrowserSsoData> GetContainerBrowserSsoList(bool getContainersWithoutUrl) {
            return base.Channel.GetContainerBrowserSsoList(getContainersWithoutUrl);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerBrowserSsoData>> GetContainerBrowserSsoListAsync(bool getContainersWithoutUrl) {
            return base.Channel.GetContainerBrowserSsoListAsync(getContainersWithoutUrl);
        }
        
        public void ExportFomulars() {
            base.Channel.ExportFomulars();
        }
        
        public System.Threading.Tasks.Task ExportFomularsAsync() {
            return base.Channel.ExportFomularsAsync();
        }
        
        public System.Collections.Generic.List<JalrotorContainerInfoField> GetContainerInfoFields(JalrotorContainer container, JalrotorContainer baseContainer) {
            return base.Channel.GetContainerInfoFields(container, baseContainer);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainerInfoField>> GetContainerInfoFieldsAsync(JalrotorContainer container, JalrotorContainer baseContainer) {
            return base.Channel.GetContainerInfoFieldsAsync(container, baseContainer);
        }
        
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> GetPasswordApplicationInfo(System.Nullable<System.Guid> passwordId) {
            return base.Channel.GetPasswordApplicationInfo(passwordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>>> GetPasswordApplicationInfoAsync(System.Nullable<System.Guid> passwordId) {
            return base.Channel.GetPasswordApplicationInfoAsync(passwordId);
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetPossiblePasswordsForInfo(string name, string url, bool urlIsRegex) {
            return base.Channel.GetPossiblePasswordsForInfo(name, url, urlIsRegex);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetPossiblePasswordsForInfoAsync(string name, string url, bool urlIsRegex) {
            return base.Channel.GetPossiblePasswordsForInfoAsync(name, url, urlIsRegex);
        }
        
        public JalrotorContainer AddContainerV2(JalrotorContainer container, System.Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo) {
            return base.Channel.AddContainerV2(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> AddContainerV2Async(JalrotorContainer container, System.Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo) {
            return base.Channel.AddContainerV2Async(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo);
        }
        
        public JalrotorContainer DuplicatePassword(JalrotorContainer password, DuplicatePasswordOptions options) {
            return base.Channel.DuplicatePassword(password, options);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> DuplicatePasswordAsync(JalrotorContainer password, DuplicatePasswordOptions options) {
            return base.Channel.DuplicatePasswordAsync(password, options);
        }
        
        public void ValidatePasswordDuplicatePossible(System.Guid id) {
            base.Channel.ValidatePasswordDuplicatePossible(id);
        }
        
        public System.Threading.Tasks.Task ValidatePasswordDuplicatePossibleAsync(System.Guid id) {
            return base.Channel.ValidatePasswordDuplicatePossibleAsync(id);
        }
        
        public int GetRecordsCount(AlleRo.JalrotorEntityObjectType objectType, ListFilter filter) {
            return base.Channel.GetRecordsCount(objectType, filter);
        }
        
        public System.Threading.Tasks.Task<int> GetRecordsCountAsync(AlleRo.JalrotorEntityObjectType objectType, ListFilter filter) {
            return base.Channel.GetRecordsCountAsync(objectType, filter);
        }
        
        public CorruptedPasswordErrorInfo GetErrorInfoCorruptedPasswordsForCurrendUser() {
            return base.Channel.GetErrorInfoCorruptedPasswordsForCurrendUser();
        }
        
        public System.Threading.Tasks.Task<CorruptedPasswordErrorInfo> GetErrorInfoCorruptedPasswordsForCurrendUserAsync() {
            return base.Channel.GetErrorInfoCorruptedPasswordsForCurrendUserAsync();
        }
        
        public JalrotorDataBinding MoveData(System.Guid dataId, System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.MoveData(dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataBinding> MoveDataAsync(System.Guid dataId, System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.MoveDataAsync(dataId, organisationUnitId);
        }
        
        public JalrotorOldAppMatching GetOldAppMatching(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatching(dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorOldAppMatching> GetOldAppMatchingAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatchingAsync(dataId, dataType);
        }
        
        public void UpdateOldAppMatchingUuid(System.Guid matchingId, System.Guid uuid) {
            base.Channel.UpdateOldAppMatchingUuid(matchingId, uuid);
        }
        
        public System.Threading.Tasks.Task UpdateOldAppMatchingUuidAsync(System.Guid matchingId, System.Guid uuid) {
            return base.Channel.UpdateOldAppMatchingUuidAsync(matchingId, uuid);
        }
        
        public JalrotorOldAppMatching GetOldAppMatchingFromPsrId(int psrId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatchingFromPsrId(psrId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorOldAppMatching> GetOldAppMatchingFromPsrIdAsync(int psrId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatchingFromPsrIdAsync(psrId, dataType);
        }
        
        public void UpdateOldAppMatchingAdditionalData(System.Guid matchingId, string additionalData) {
            base.Channel.UpdateOldAppMatchingAdditionalData(matchingId, additionalData);
        }
        
        public System.Threading.Tasks.Task UpdateOldAppMatchingAdditionalDataAsync(System.Guid matchingId, string additionalData) {
            return base.Channel.UpdateOldAppMatchingAdditionalDataAsync(matchingId, additionalData);
        }
        
        public JalrotorPolicy AddPolicy(JalrotorPolicy policy) {
            return base.Channel.AddPolicy(policy);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> AddPolicyAsync(JalrotorPolicy policy) {
            return base.Channel.AddPolicyAsync(policy);
        }
        
        public void UpdatePolicy(JalrotorPolicy policy) {
            base.Channel.UpdatePolicy(policy);
        }
        
        public System.Threading.Tasks.Task UpdatePolicyAsync(JalrotorPolicy policy) {
            return base.Channel.UpdatePolicyAsync(policy);
        }
        
        public void DeletePolicy(JalrotorPolicy policy) {
            base.Channel.DeletePolicy(policy);
        }
        
        public System.Threading.Tasks.Task DeletePolicyAsync(JalrotorPolicy policy) {
            return base.Channel.DeletePolicyAsync(policy);
        }
        
        public void SetCategoryPolicy(JalrotorPolicyCategory category, System.Guid policyId) {
            base.Channel.SetCategoryPolicy(category, policyId);
        }
        
        public System.Threading.Tasks.Task SetCategoryPolicyAsync(JalrotorPolicyCategory category, System.Guid policyId) {
            return base.Channel.SetCategoryPolicyAsync(category, policyId);
        }
        
        public JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category) {
            return base.Channel.GetCategoryPolicy(category);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> GetCategoryPolicyAsync(JalrotorPolicyCategory category) {
            return base.Channel.GetCategoryPolicyAsync(category);
        }
        
        public JalrotorPolicy GetPolicy(System.Guid policyId) {
            return base.Channel.GetPolicy(policyId);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> GetPolicyAsync(System.Guid policyId) {
            return base.Channel.GetPolicyAsync(policyId);
        }
        
        public System.Collections.Generic.List<JalrotorPolicy> GetPolicies(int take) {
            return base.Channel.GetPolicies(take);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorPolicy>> GetPoliciesAsync(int take) {
            return base.Channel.GetPoliciesAsync(take);
        }
        
        public JalrotorReportQueryConfig AddReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            return base.Channel.AddReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> AddReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return base.Channel.AddReportQueryConfigAsync(reportQueryConfig);
        }
        
        public void UpdateReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            base.Channel.UpdateReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task UpdateReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return base.Channel.UpdateReportQueryConfigAsync(reportQueryConfig);
        }
        
        public JalrotorApplicationRecord AddApplicationRecord(System.Guid applicationId) {
            return base.Channel.AddApplicationRecord(applicationId);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplicationRecord> AddApplicationRecordAsync(System.Guid applicationId) {
            return base.Channel.AddApplicationRecordAsync(applicationId);
        }
        
        public void AddApplicationRecordData(System.Guid applicationRecordId, byte[] image) {
            base.Channel.AddApplicationRecordData(applicationRecordId, image);
        }
        
        public System.Threading.Tasks.Task AddApplicationRecordDataAsync(System.Guid applicationRecordId, byte[] image) {
            return base.Channel.AddApplicationRecordDataAsync(applicationRecordId, image);
        }
        
        public System.Collections.Generic.List<JalrotorApplicationRecord> GetApplicationRecordList(System.Nullable<System.Guid> applicationId, System.Nullable<System.Guid> organisationUnitUserId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, System.Nullable<System.Guid> applicationRecordId) {
            return base.Channel.GetApplicationRecordList(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplicationRecord>> GetApplicationRecordListAsync(System.Nullable<System.Guid> applicationId, System.Nullable<System.Guid> organisationUnitUserId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, System.Nullable<System.Guid> applicationRecordId) {
            return base.Channel.GetApplicationRecordListAsync(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId);
        }
        
        public System.Collections.Generic.List<JalrotorApplicationRecordData> GetApplicationRecordDatas(System.Guid applicationRecordId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo) {
            return base.Channel.GetApplicationRecordDatas(applicationRecordId, dateFrom, dateTo);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplicationRecordData>> GetApplicationRecordDatasAsync(System.Guid applicationRecordId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo) {
            return base.Channel.GetApplicationRecordDatasAsync(applicationRecordId, dateFrom, dateTo);
        }
        
        public System.Collections.Generic.List<System.DateTime> GetApplicationRecordDataTimeStamps(System.Guid applicationRecordId) {
            return base.Channel.GetApplicationRecordDataTimeStamps(applicationRecordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.DateTime>> GetApplicationRecordDataTimeStampsAsync(System.Guid applicationRecordId) {
            return base.Channel.GetApplicationRecordDataTimeStampsAsync(applicationRecordId);
        }
        
        public JalrotorApplication GetApplication(System.Guid id) {
            return base.Channel.GetApplication(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> GetApplicationAsync(System.Guid id) {
            return base.Channel.GetApplicationAsync(id);
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetApplicationList(ListFilter filter) {
            return base.Channel.GetApplicationList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetApplicationListAsync(ListFilter filter) {
            return base.Channel.GetApplicationListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetLinkedApplications(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType) {
            return base.Channel.GetLinkedApplications(applicationType, linkedWithType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetLinkedApplicationsAsync(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType) {
            return base.Channel.GetLinkedApplicationsAsync(applicationType, linkedWithType);
        }
        
        public ListFilter GetApplicationListFilter(bool defaultFilter) {
            return base.Channel.GetApplicationListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetApplicationListFilterAsync(bool defaultFilter) {
            return base.Channel.GetApplicationListFilterAsync(defaultFilter);
        }
        
        public System.Collections.Generic.List<System.Guid> GetApplicationInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetApplicationInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetApplicationInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetApplicationInvolvedOrganisationUnitAsync(dataId);
        }
        
        public void DeleteApplicationRecord(System.Guid applicationRecordId) {
            base.Channel.DeleteApplicationRecord(applicationRecordId);
        }
        
        public System.Threading.Tasks.Task DeleteApplicationRecordAsync(System.Guid applicationRecordId) {
            return base.Channel.DeleteApplicationRecordAsync(applicationRecordId);
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetSamlApplicationsUsedByData(System.Guid dataId) {
            return base.Channel.GetSamlApplicationsUsedByData(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetSamlApplicationsUsedByDataAsync(System.Guid dataId) {
            return base.Channel.GetSamlApplicationsUsedByDataAsync(dataId);
        }
        
        public void StartBackup(string path, CurrentConnection connection) {
            base.Channel.StartBackup(path, connection);
        }
        
        public System.Threading.Tasks.Task StartBackupAsync(string path, CurrentConnection connection) {
            return base.Channel.StartBackupAsync(path, connection);
        }
        
        public void StartRestore(string path, CurrentConnection connection) {
            base.Channel.StartRestore(path, connection);
        }
        
        public System.Threading.Tasks.Task StartRestoreAsync(string path, CurrentConnection connection) {
            return base.Channel.StartRestoreAsync(path, connection);
        }
        
        public void AddDataBinding(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, System.Guid parentId, AlleRo.JalrotorEntityObjectType parentType) {
            base.Channel.AddDataBinding(dataId, dataType, parentId, parentType);
        }
        
        public System.Threading.Tasks.Task AddDataBindingAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, System.Guid parentId, AlleRo.JalrotorEntityObjectType parentType) {
            return base.Channel.AddDataBindingAsync(dataId, dataType, parentId, parentType);
        }
        
        public void RemoveDataBinding(System.Guid id, System.Guid parentId) {
            base.Channel.RemoveDataBinding(id, parentId);
        }
        
        public System.Threading.Tasks.Task RemoveDataBindingAsync(System.Guid id, System.Guid parentId) {
            return base.Channel.RemoveDataBindingAsync(id, parentId);
        }
        
        public void RemoveAllDataBinding(System.Guid id, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            base.Channel.RemoveAllDataBinding(id, parentType);
        }
        
        public System.Threading.Tasks.Task RemoveAllDataBindingAsync(System.Guid id, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return base.Channel.RemoveAllDataBindingAsync(id, parentType);
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByIdList(System.Collections.Generic.List<System.Guid> dataOrParentIds) {
            return base.Channel.GetDataBindingsByIdList(dataOrParentIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByIdListAsync(System.Collections.Generic.List<System.Guid> dataOrParentIds) {
            return base.Channel.GetDataBindingsByIdListAsync(dataOrParentIds);
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingByData(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return base.Channel.GetDataBindingByData(dataId, parentType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingByDataAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return base.Channel.GetDataBindingByDataAsync(dataId, parentType);
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParent(System.Guid parentId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType) {
            return base.Channel.GetDataBindingsByParent(parentId, dataType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByParentAsync(System.Guid parentId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType) {
            return base.Channel.GetDataBindingsByParentAsync(parentId, dataType);
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParentType(AlleRo.JalrotorEntityObjectType parentType) {
            return base.Channel.GetDataBindingsByParentType(parentType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByParentTypeAsync(AlleRo.JalrotorEntityObjectType parentType) {
            return base.Channel.GetDataBindingsByParentTypeAsync(parentType);
        }
        
        public JalrotorForwardingRule AddForwardingRule(JalrotorForwardingRule rule) {
            return base.Channel.AddForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task<JalrotorForwardingRule> AddForwardingRuleAsync(JalrotorForwardingRule rule) {
            return base.Channel.AddForwardingRuleAsync(rule);
        }
        
        public JalrotorForwardingRule UpdateForwardingRule(JalrotorForwardingRule rule) {
            return base.Channel.UpdateForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task<JalrotorForwardingRule> UpdateForwardingRuleAsync(JalrotorForwardingRule rule) {
            return base.Channel.UpdateForwardingRuleAsync(rule);
        }
        
        public void DeleteForwardingRule(JalrotorForwardingRule rule) {
            base.Channel.DeleteForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task DeleteForwardingRuleAsync(JalrotorForwardingRule rule) {
            return base.Channel.DeleteForwardingRuleAsync(rule);
        }
        
        public System.Collections.Generic.List<JalrotorForwardingRule> GetForwardingRuleList() {
            return base.Channel.GetForwardingRuleList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorForwardingRule>> GetForwardingRuleListAsync() {
            return base.Channel.GetForwardingRuleListAsync();
        }
        
        public System.Collections.Generic.List<JalrotorLoginLock> GetLoginLockList() {
            return base.Channel.GetLoginLockList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLoginLock>> GetLoginLockListAsync() {
            return base.Channel.GetLoginLockListAsync();
        }
        
        public System.Collections.Generic.List<JalrotorLoginLock> GetUserLoginLocks(System.Guid userId) {
            return base.Channel.GetUserLoginLocks(userId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLoginLock>> GetUserLoginLocksAsync(System.Guid userId) {
            return base.Channel.GetUserLoginLocksAsync(userId);
        }
        
        public JalrotorLoginLock AddUserLoginLock(System.Guid userId) {
            return base.Channel.AddUserLoginLock(userId);
        }
        
        public System.Threading.Tasks.Task<JalrotorLoginLock> AddUserLoginLockAsync(System.Guid userId) {
            return base.Channel.AddUserLoginLockAsync(userId);
        }
        
        public JalrotorLoginLock AddLoginLock(JalrotorLoginLock loginLock) {
            return base.Channel.AddLoginLock(loginLock);
        }
        
        public System.Threading.Tasks.Task<JalrotorLoginLock> AddLoginLockAsync(JalrotorLoginLock loginLock) {
            return base.Channel.AddLoginLockAsync(loginLock);
        }
        
        public void DeleteUserLoginLocks(System.Guid userId) {
            base.Channel.DeleteUserLoginLocks(userId);
        }
        
        public System.Threading.Tasks.Task DeleteUserLoginLocksAsync(System.Guid userId) {
            return base.Channel.DeleteUserLoginLocksAsync(userId);
        }
        
        public void DeleteClientLoginLocks(string clientIp) {
            base.Channel.DeleteClientLoginLocks(clientIp);
        }
        
        public System.Threading.Tasks.Task DeleteClientLoginLocksAsync(string clientIp) {
            return base.Channel.DeleteClientLoginLocksAsync(clientIp);
        }
        
        public MiriTra.Management.PsrAuthConfig AddAuthenticatorConfig(System.Guid attachedToObjectId, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.AddAuthenticatorConfig(attachedToObjectId, objectType);
        }
        
        public System.Threading.Tasks.Task<MiriTra.Management.PsrAuthConfig> AddAuthenticatorConfigAsync(System.Guid attachedToObjectId, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.AddAuthenticatorConfigAsync(attachedToObjectId, objectType);
        }
        
        public void DeleteAuthenticator(MiriTra.Management.PsrAuthenticator auth, MiriTra.Management.PsrAuthConfig config) {
            base.Channel.DeleteAuthenticator(auth, config);
        }
        
        public System.Threading.Tasks.Task DeleteAuthenticatorAsync(MiriTra.Management.PsrAuthenticator auth, MiriTra.Management.PsrAuthConfig config) {
            return base.Channel.DeleteAuthenticatorAsync(auth, config);
        }
        
        public void DeleteAuthenticatorConfig(MiriTra.Management.PsrAuthConfig config) {
            base.Channel.DeleteAuthenticatorConfig(config);
        }
        
        public System.Threading.Tasks.Task DeleteAuthenticatorConfigAsync(MiriTra.Management.PsrAuthConfig config) {
            return base.Channel.DeleteAuthenticatorConfigAsync(config);
        }
        
        public int GetAuthenticatorCount(MiriTra.Management.PsrAuthConfig psrConfig) {
            return base.Channel.GetAuthenticatorCount(psrConfig);
        }
        
        public System.Threading.Tasks.Task<int> GetAuthenticatorCountAsync(MiriTra.Management.PsrAuthConfig psrConfig) {
            return base.Channel.GetAuthenticatorCountAsync(psrConfig);
        }
        
        public System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> GetAuthenticators(MiriTra.Management.PsrAuthConfig config) {
            return base.Channel.GetAuthenticators(config);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator>> GetAuthenticatorsAsync(MiriTra.Management.PsrAuthConfig config) {
            return base.Channel.GetAuthenticatorsAsync(config);
        }
        
        public MiriTra.Management.PsrAuthConfig GetAuthenticatorConfig(JalrotorData attachedToObject, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.GetAuthenticatorConfig(attachedToObject, objectType);
        }
        
        public System.Threading.Tasks.Task<MiriTra.Management.PsrAuthConfig> GetAuthenticatorConfigAsync(JalrotorData attachedToObject, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.GetAuthenticatorConfigAsync(attachedToObject, objectType);
        }
        
        public string GetUserIdentityByOrganisationUnit(JalrotorOrganisationUnit user) {
            return base.Channel.GetUserIdentityByOrganisationUnit(user);
        }
        
        public System.Threading.Tasks.Task<string> GetUserIdentityByOrganisationUnitAsync(JalrotorOrganisationUnit user) {
            return base.Channel.GetUserIdentityByOrganisationUnitAsync(user);
        }
        
        public bool HasDeletionRights(System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> authenticators) {
            return base.Channel.HasDeletionRights(authenticators);
        }
        
        public System.Threading.Tasks.Task<bool> HasDeletionRightsAsync(System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> authenticators) {
            return base.Channel.HasDeletionRightsAsync(authenticators);
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersWithSecondFactorConfiguredByType(MiriTra.AuthTypes authType) {
            return base.Channel.GetUsersWithSecondFactorConfiguredByType(authType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetUsersWithSecondFactorConfiguredByTypeAsync(MiriTra.AuthTypes authType) {
            return base.Channel.GetUsersWithSecondFactorConfiguredByTypeAsync(authType);
        }
        
        public System.Collections.Generic.List<JalrotorOption> GetAllOusWithSecondFactorRequired() {
            return base.Channel.GetAllOusWithSecondFactorRequired();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOption>> GetAllOusWithSecondFactorRequiredAsync() {
            return base.Channel.GetAllOusWithSecondFactorRequiredAsync();
        }
        
        public System.Guid GetFileHandle() {
            return base.Channel.GetFileHandle();
        }
        
        public System.Threading.Tasks.Task<System.Guid> GetFileHandleAsync() {
            return base.Channel.GetFileHandleAsync();
        }
        
        public void CloseFileHandle(System.Guid fileHanlde) {
            base.Channel.CloseFileHandle(fileHanlde);
        }
        
        public System.Threading.Tasks.Task CloseFileHandleAsync(System.Guid fileHanlde) {
            return base.Channel.CloseFileHandleAsync(fileHanlde);
        }
        
        public void UpoadFile(System.Guid fileHandle, byte[] data, int offset, int count) {
            base.Channel.UpoadFile(fileHandle, data, offset, count);
        }
        
        public System.Threading.Tasks.Task UpoadFileAsync(System.Guid fileHandle, byte[] data, int offset, int count) {
            return base.Channel.UpoadFileAsync(fileHandle, data, offset, count);
        }
        
        public void UpdateStringOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateStringOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateStringOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateStringOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateSignedOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateSignedOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateSignedOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateSignedOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdatePasswordOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdatePasswordOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdatePasswordOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdatePasswordOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateIntegerOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateIntegerOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateIntegerOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateIntegerOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateDoubleOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDoubleOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDoubleOptionAsync(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateDoubleOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateDateTimeOption(string name, string category, JalrotorOptionGroup group, System.DateTime value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDateTimeOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDateTimeOptionAsync(string name, string category, JalrotorOptionGroup group, System.DateTime value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateDateTimeOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateBooleanOption(string name, string category, JalrotorOptionGroup group, bool value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateBooleanOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateBooleanOptionAsync(string name, string category, JalrotorOptionGroup group, bool value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateBooleanOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateListOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateListOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateListOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateListOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateFileOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateFileOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateFileOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateFileOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateFolderOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateFolderOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateFolderOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateFolderOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateTimeOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateTimeOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateTimeOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateTimeOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateIntegerExtOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateIntegerExtOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateIntegerExtOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateIntegerExtOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateDoubleExtOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDoubleExtOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDoubleExtOptionAsync(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateDoubleExtOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateGlobalEncryptedOption(string name, string category, JalrotorOptionGroup group, byte[] value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateGlobalEncryptedOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateGlobalEncryptedOptionAsync(string name, string category, JalrotorOptionGroup group, byte[] value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateGlobalEncryptedOptionAsync(name, category, group, value, dataId);
        }
        
        public void UpdateCollectionOption(string name, string collection, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateCollectionOption(name, collection, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateCollectionOptionAsync(string name, string collection, string value, System.Nullable<System.Guid> dataId) {
            return base.Channel.UpdateCollectionOptionAsync(name, collection, value, dataId);
        }
        
        public JalrotorOption GetOption(string name, JalrotorData data) {
            return base.Channel.GetOption(name, data);
        }
        
        public System.Threading.Tasks.Task<JalrotorOption> GetOptionAsync(string name, JalrotorData data) {
            return base.Channel.GetOptionAsync(name, data);
        }
        
        public System.Collections.Generic.List<JalrotorOption> GetOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, JalrotorData data) {
            return base.Channel.GetOptions(groups, data);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOption>> GetOptionsAsync(System.Collections.Generic.List<JalrotorOptionGroup> groups, JalrotorData data) {
            return base.Channel.GetOptionsAsync(groups, data);
        }
        
        public JalrotorOptionString GetCollectionOption(string name, string collection) {
            return base.Channel.GetCollectionOption(name, collection);
        }
        
        public System.Threading.Tasks.Task<JalrotorOptionString> GetCollectionOptionAsync(string name, string collection) {
            return base.Channel.GetCollectionOptionAsync(name, collection);
        }
        
        public System.Collections.Generic.List<string> GetCollectionOptionList(string collection) {
            return base.Channel.GetCollectionOptionList(collection);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetCollectionOptionListAsync(string collection) {
            return base.Channel.GetCollectionOptionListAsync(collection);
        }
        
        public void DeleteOption(string name, System.Nullable<System.Guid> dataId) {
            base.Channel.DeleteOption(name, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteOptionAsync(string name, System.Nullable<System.Guid> dataId) {
            return base.Channel.DeleteOptionAsync(name, dataId);
        }
        
        public void DeleteCollectionOption(string name, string collection, System.Nullable<System.Guid> dataId) {
            base.Channel.DeleteCollectionOption(name, collection, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteCollectionOptionAsync(string name, string collection, System.Nullable<System.Guid> dataId) {
            return base.Channel.DeleteCollectionOptionAsync(name, collection, dataId);
        }
        
        public void DeleteDataOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, System.Guid dataId) {
            base.Channel.DeleteDataOptions(groups, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteDataOptionsAsync(System.Collections.Generic.List<JalrotorOptionGroup> groups, System.Guid dataId) {
            return base.Channel.DeleteDataOptionsAsync(groups, dataId);
        }
        
        public void CreateDefaultOptions(bool resetDefaultUserRights) {
            base.Channel.CreateDefaultOptions(resetDefaultUserRights);
        }
        
        public System.Threading.Tasks.Task CreateDefaultOptionsAsync(bool resetDefaultUserRights) {
            return base.Channel.CreateDefaultOptionsAsync(resetDefaultUserRights);
        }
        
        public void CreateDefaultUserRightsAdmin(System.Guid userId) {
            base.Channel.CreateDefaultUserRightsAdmin(userId);
        }
        
        public System.Threading.Tasks.Task CreateDefaultUserRightsAdminAsync(System.Guid userId) {
            return base.Channel.CreateDefaultUserRightsAdminAsync(userId);
        }
        
        public bool HasGroupSecurityLevel(JalrotorOptionGroup group) {
            return base.Channel.HasGroupSecurityLevel(group);
        }
        
        public System.Threading.Tasks.Task<bool> HasGroupSecurityLevelAsync(JalrotorOptionGroup group) {
            return base.Channel.HasGroupSecurityLevelAsync(group);
        }
        
        public bool IsDatabaseAdminById(System.Guid dataId) {
            return base.Channel.IsDatabaseAdminById(dataId);
        }
        
        public System.Threading.Tasks.Task<bool> IsDatabaseAdminByIdAsync(System.Guid dataId) {
            return base.Channel.IsDatabaseAdminByIdAsync(dataId);
        }
        
        public bool IsDatabaseAdminByData(JalrotorData data) {
            return base.Channel.IsDatabaseAdminByData(data);
        }
        
        public System.Threading.Tasks.Task<bool> IsDatabaseAdminByDataAsync(JalrotorData data) {
            return base.Channel.IsDatabaseAdminByDataAsync(data);
        }
        
        public int GetOrganisationUnitUserCount() {
            return base.Channel.GetOrganisationUnitUserCount();
        }
        
        public System.Threading.Tasks.Task<int> GetOrganisationUnitUserCountAsync() {
            return base.Channel.GetOrganisationUnitUserCountAsync();
        }
        
        public JalrotorOrganisationUnitGroup AddOrganisationUnitGroup(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitGroup(group, publicKey, encryptedGroupPrivateKey, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitGroup> AddOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitGroupAsync(group, publicKey, encryptedGroupPrivateKey, parentOrganisationUnitId);
        }
        
        public void UpdateOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            base.Channel.UpdateOrganisationUnitGroup(organisationUnitGroup);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            return base.Channel.UpdateOrganisationUnitGroupAsync(organisationUnitGroup);
        }
        
        public void DeleteOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            base.Channel.DeleteOrganisationUnitGroup(organisationUnitGroup);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            return base.Channel.DeleteOrganisationUnitGroupAsync(organisationUnitGroup);
        }
        
        public JalrotorOrganisationUnitUser AddOrganisationUnitUser(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitUser(user, userPasswordHash, userPasswordSalt, publicKey, encryptedUserPrivateKey, encryptedCurrentUserPrivateKey, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> AddOrganisationUnitUserAsync(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitUserAsync(user, userPasswordHash, userPasswordSalt, publicKey, encryptedUserPrivateKey, encryptedCurrentUserPrivateKey, parentOrganisationUnitId);
        }
        
        public JalrotorOrganisationUnitUser ImportUser(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations) {
            return base.Channel.ImportUser(user, passwordInformations);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> ImportUserAsync(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations) {
            return base.Channel.ImportUserAsync(user, passwordInformations);
        }
        
        public void ChangeOrganisationUnitUserPassword(System.Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey) {
            base.Channel.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey);
        }
        
        public System.Threading.Tasks.Task ChangeOrganisationUnitUserPasswordAsync(System.Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey) {
            return base.Channel.ChangeOrganisationUnitUserPasswordAsync(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey);
        }
        
        public void ResetSecondFactor(System.Guid userId) {
            base.Channel.ResetSecondFactor(userId);
        }
        
        public System.Threading.Tasks.Task ResetSecondFactorAsync(System.Guid userId) {
            return base.Channel.ResetSecondFactorAsync(userId);
        }
        
        public System.Nullable<System.Guid> GetOrganisationUnitUserGuid(string username) {
            return base.Channel.GetOrganisationUnitUserGuid(username);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> GetOrganisationUnitUserGuidAsync(string username) {
            return base.Channel.GetOrganisationUnitUserGuidAsync(username);
        }
        
        public byte[] GetCurrentOrganisationUnitUserSalt() {
            return base.Channel.GetCurrentOrganisationUnitUserSalt();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetCurrentOrganisationUnitUserSaltAsync() {
            return base.Channel.GetCurrentOrganisationUnitUserSaltAsync();
        }
        
        public System.IO.Stream GetOrganisationUnitImage(System.Guid id) {
            return base.Channel.GetOrganisationUnitImage(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetOrganisationUnitImageAsync(System.Guid id) {
            return base.Channel.GetOrganisationUnitImageAsync(id);
        }
        
        public void UpdateOrganisationUnitImage(System.Guid id, System.Guid fileHandle) {
            base.Channel.UpdateOrganisationUnitImage(id, fileHandle);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitImageAsync(System.Guid id, System.Guid fileHandle) {
            return base.Channel.UpdateOrganisationUnitImageAsync(id, fileHandle);
        }
        
        public void DeleteOrganisationUnitImage(System.Guid id) {
            base.Channel.DeleteOrganisationUnitImage(id);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitImageAsync(System.Guid id) {
            return base.Channel.DeleteOrganisationUnitImageAsync(id);
        }
        
        public JalrotorOrganisationUnitUser GetOrganisationUnitUserByName(string username) {
            return base.Channel.GetOrganisationUnitUserByName(username);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> GetOrganisationUnitUserByNameAsync(string username) {
            return base.Channel.GetOrganisationUnitUserByNameAsync(username);
        }
        
        public JalrotorActiveDirectoryProfile AddActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            return base.Channel.AddActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryProfile> AddActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return base.Channel.AddActiveDirectoryProfileAsync(profile);
        }
        
        public void UpdateActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            base.Channel.UpdateActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task UpdateActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return base.Channel.UpdateActiveDirectoryProfileAsync(profile);
        }
        
        public void DeleteActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            base.Channel.DeleteActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task DeleteActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return base.Channel.DeleteActiveDirectoryProfileAsync(profile);
        }
        
        public bool CheckActiveDirectoryConnection(System.Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword) {
            return base.Channel.CheckActiveDirectoryConnection(profileId, domainName, userName, useSsl, userPassword);
        }
        
        public System.Threading.Tasks.Task<bool> CheckActiveDirectoryConnectionAsync(System.Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword) {
            return base.Channel.CheckActiveDirectoryConnectionAsync(profileId, domainName, userName, useSsl, userPassword);
        }
        
        public bool CheckCurrentActiveDirectoryCredentials(byte[] encryptedPassword) {
            return base.Channel.CheckCurrentActiveDirectoryCredentials(encryptedPassword);
        }
        
        public System.Threading.Tasks.Task<bool> CheckCurrentActiveDirectoryCredentialsAsync(byte[] encryptedPassword) {
            return base.Channel.CheckCurrentActiveDirectoryCredentialsAsync(encryptedPassword);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter) {
            return base.Channel.GetActiveDirectoryProfileList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryProfile>> GetActiveDirectoryProfileListAsync(ListFilter filter) {
            return base.Channel.GetActiveDirectoryProfileListAsync(filter);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetSpecificActiveDirectoryElements(System.Guid profileId, System.Collections.Generic.List<System.Guid> objectGuids) {
            return base.Channel.GetSpecificActiveDirectoryElements(profileId, objectGuids);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetSpecificActiveDirectoryElementsAsync(System.Guid profileId, System.Collections.Generic.List<System.Guid> objectGuids) {
            return base.Channel.GetSpecificActiveDirectoryElementsAsync(profileId, objectGuids);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryMembersOfGroup(System.Guid profileId, System.Guid objectGuid) {
            return base.Channel.GetActiveDirectoryMembersOfGroup(profileId, objectGuid);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryMembersOfGroupAsync(System.Guid profileId, System.Guid objectGuid) {
            return base.Channel.GetActiveDirectoryMembersOfGroupAsync(profileId, objectGuid);
        }
        
        public JalrotorActiveDirectoryObject GetActiveDirectoryElement(System.Guid profileId, string elementName) {
            return base.Channel.GetActiveDirectoryElement(profileId, elementName);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryObject> GetActiveDirectoryElementAsync(System.Guid profileId, string elementName) {
            return base.Channel.GetActiveDirectoryElementAsync(profileId, elementName);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryRootElements(System.Guid profileId, string cnFilter) {
            return base.Channel.GetActiveDirectoryRootElements(profileId, cnFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryRootElementsAsync(System.Guid profileId, string cnFilter) {
            return base.Channel.GetActiveDirectoryRootElementsAsync(profileId, cnFilter);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryElementList(System.Guid profileId, string elementName, string search, bool fullSearch) {
            return base.Channel.GetActiveDirectoryElementList(profileId, elementName, search, fullSearch);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryElementListAsync(System.Guid profileId, string elementName, string search, bool fullSearch) {
            return base.Channel.GetActiveDirectoryElementListAsync(profileId, elementName, search, fullSearch);
        }
        
        public System.Nullable<System.Guid> CreateActiveDirectoryUser(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string userName, string userPassword) {
            return base.Channel.CreateActiveDirectoryUser(profileId, parentDirectoryObjectGuid, userName, userPassword);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> CreateActiveDirectoryUserAsync(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string userName, string userPassword) {
            return base.Channel.CreateActiveDirectoryUserAsync(profileId, parentDirectoryObjectGuid, userName, userPassword);
        }
        
        public System.Nullable<System.Guid> CreateActiveDirectoryOrganizationalUnit(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string organizationalUnitName) {
            return base.Channel.CreateActiveDirectoryOrganizationalUnit(profileId, parentDirectoryObjectGuid, organizationalUnitName);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> CreateActiveDirectoryOrganizationalUnitAsync(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string organizationalUnitName) {
            return base.Channel.CreateActiveDirectoryOrganizationalUnitAsync(profileId, parentDirectoryObjectGuid, organizationalUnitName);
        }
        
        public void DeleteActiveDirectoryObject(System.Guid profileId, System.Guid directoryObjectGuid) {
            base.Channel.DeleteActiveDirectoryObject(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task DeleteActiveDirectoryObjectAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.DeleteActiveDirectoryObjectAsync(profileId, directoryObjectGuid);
        }
        
        public void SetProfilesLastRun() {
            base.Channel.SetProfilesLastRun();
        }
        
        public System.Threading.Tasks.Task SetProfilesLastRunAsync() {
            return base.Channel.SetProfilesLastRunAsync();
        }
        
        public void UpdatePassword(System.Guid profileId, System.Guid directoryObjectGuid, string userPassword) {
            base.Channel.UpdatePassword(profileId, directoryObjectGuid, userPassword);
        }
        
        public System.Threading.Tasks.Task UpdatePasswordAsync(System.Guid profileId, System.Guid directoryObjectGuid, string userPassword) {
            return base.Channel.UpdatePasswordAsync(profileId, directoryObjectGuid, userPassword);
        }
        
        public void AddPictureToActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid, System.Guid fileHandle) {
            base.Channel.AddPictureToActiveDirectoryUser(profileId, directoryObjectGuid, fileHandle);
        }
        
        public System.Threading.Tasks.Task AddPictureToActiveDirectoryUserAsync(System.Guid profileId, System.Guid directoryObjectGuid, System.Guid fileHandle) {
            return base.Channel.AddPictureToActiveDirectoryUserAsync(profileId, directoryObjectGuid, fileHandle);
        }
        
        public System.IO.Stream GetActiveDirectoryObjectPicture(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryObjectPicture(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetActiveDirectoryObjectPictureAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryObjectPictureAsync(profileId, directoryObjectGuid);
        }
        
        public JalrotorActiveDirectoryUser GetActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryUser(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryUser> GetActiveDirectoryUserAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryUserAsync(profileId, directoryObjectGuid);
        }
        
        public JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryGroup(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryGroup> GetActiveDirectoryGroupAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryGroupAsync(profileId, directoryObjectGuid);
        }
        
        public void ChangeActiveDirectoryDatasMasterKeyProfile(System.Guid dataId, System.Guid newProfileId) {
            base.Channel.ChangeActiveDirectoryDatasMasterKeyProfile(dataId, newProfileId);
        }
        
        public System.Threading.Tasks.Task ChangeActiveDirectoryDatasMasterKeyProfileAsync(System.Guid dataId, System.Guid newProfileId) {
            return base.Channel.ChangeActiveDirectoryDatasMasterKeyProfileAsync(dataId, newProfileId);
        }
        
        public void ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(System.Guid dataId, System.Guid newProfileId) {
            base.Channel.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(dataId, newProfileId);
        }
        
        public System.Threading.Tasks.Task ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEndAsync(System.Guid dataId, System.Guid newProfileId) {
            return base.Channel.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEndAsync(dataId, newProfileId);
        }
        
        public void LegitimateProfileMasterKeyUserAndAdditionalLegitimates(System.Guid dataId) {
            base.Channel.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(dataId);
        }
        
        public System.Threading.Tasks.Task LegitimateProfileMasterKeyUserAndAdditionalLegitimatesAsync(System.Guid dataId) {
            return base.Channel.LegitimateProfileMasterKeyUserAndAdditionalLegitimatesAsync(dataId);
        }
        
        public void GenerateActiveDirectorySummaryDetails(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo) {
            base.Channel.GenerateActiveDirectorySummaryDetails(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo);
        }
        
        public System.Threading.Tasks.Task GenerateActiveDirectorySummaryDetailsAsync(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo) {
            return base.Channel.GenerateActiveDirectorySummaryDetailsAsync(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo);
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails(int tokenIdentity) {
            return base.Channel.GetActiveDirectorySummaryDetails(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryItem>> GetActiveDirectorySummaryDetailsAsync(int tokenIdentity) {
            return base.Channel.GetActiveDirectorySummaryDetailsAsync(tokenIdentity);
        }
        
        public void ImportActiveDirectory(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            base.Channel.ImportActiveDirectory(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task ImportActiveDirectoryAsync(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            return base.Channel.ImportActiveDirectoryAsync(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity);
        }
        
        public void SyncActiveDirectory(System.Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            base.Channel.SyncActiveDirectory(profileId, newUsersType, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task SyncActiveDirectoryAsync(System.Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            return base.Channel.SyncActiveDirectoryAsync(profileId, newUsersType, tokenIdentity);
        }
        
        public System.Collections.Generic.List<System.Guid> GetActiveDirectoryProfileInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetActiveDirectoryProfileInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetActiveDirectoryProfileInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetActiveDirectoryProfileInvolvedOrganisationUnitAsync(dataId);
        }
        
        public void UnlockAllActiveDirectoryProfiles() {
            base.Channel.UnlockAllActiveDirectoryProfiles();
        }
        
        public System.Threading.Tasks.Task UnlockAllActiveDirectoryProfilesAsync() {
            return base.Channel.UnlockAllActiveDirectoryProfilesAsync();
        }
        
        public ListFilter GetActiveDirectoryProfileListFilter(bool defaultFilter) {
            return base.Channel.GetActiveDirectoryProfileListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetActiveDirectoryProfileListFilterAsync(bool defaultFilter) {
            return base.Channel.GetActiveDirectoryProfileListFilterAsync(defaultFilter);
        }
        
        public void CanImportIntoOu(System.Guid organisationUnitId) {
            base.Channel.CanImportIntoOu(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task CanImportIntoOuAsync(System.Guid organisationUnitId) {
            return base.Channel.CanImportIntoOuAsync(organisationUnitId);
        }
        
        public bool IsProfileInMasterKeyMode(System.Guid profileId) {
            return base.Channel.IsProfileInMasterKeyMode(profileId);
        }
        
        public System.Threading.Tasks.Task<bool> IsProfileInMasterKeyModeAsync(System.Guid profileId) {
            return base.Channel.IsProfileInMasterKeyModeAsync(profileId);
        }
        
        public JalrotorDataImage GetDataImage(System.Guid id) {
            return base.Channel.GetDataImage(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> GetDataImageAsync(System.Guid id) {
            return base.Channel.GetDataImageAsync(id);
        }
        
        public System.Collections.Generic.List<JalrotorDataImage> GetDataImageList(ListFilter filter) {
            return base.Channel.GetDataImageList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataImage>> GetDataImageListAsync(ListFilter filter) {
            return base.Channel.GetDataImageListAsync(filter);
        }
        
        public ListFilter GetDataImageListFilter(bool defaultFilter) {
            return base.Channel.GetDataImageListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetDataImageListFilterAsync(bool defaultFilter) {
            return base.Channel.GetDataImageListFilterAsync(defaultFilter);
        }
        
        public System.Collections.Generic.List<JalrotorDataImage> GetChangedImagesSinceDate(System.DateTime date) {
            return base.Channel.GetChangedImagesSinceDate(date);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataImage>> GetChangedImagesSinceDateAsync(System.DateTime date) {
            return base.Channel.GetChangedImagesSinceDateAsync(date);
        }
        
        public System.Collections.Generic.List<System.Guid> GetChangedImageIdsSinceDate(System.DateTime date) {
            return base.Channel.GetChangedImageIdsSinceDate(date);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetChangedImageIdsSinceDateAsync(System.DateTime date) {
            return base.Channel.GetChangedImageIdsSinceDateAsync(date);
        }
        
        public JalrotorDataImage AddDataImage(JalrotorDataImage dataImage) {
            return base.Channel.AddDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> AddDataImageAsync(JalrotorDataImage dataImage) {
            return base.Channel.AddDataImageAsync(dataImage);
        }
        
        public JalrotorDataImage UpdateDataImage(JalrotorDataImage dataImage) {
            return base.Channel.UpdateDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> UpdateDataImageAsync(JalrotorDataImage dataImage) {
            return base.Channel.UpdateDataImageAsync(dataImage);
        }
        
        public void DeleteDataImage(JalrotorDataImage dataImage) {
            base.Channel.DeleteDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task DeleteDataImageAsync(JalrotorDataImage dataImage) {
            return base.Channel.DeleteDataImageAsync(dataImage);
        }
        
        public System.IO.Stream GetDataImageIcon(System.Guid id) {
            return base.Channel.GetDataImageIcon(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetDataImageIconAsync(System.Guid id) {
            return base.Channel.GetDataImageIconAsync(id);
        }
        
        public System.IO.Stream GetDataImageLogo(System.Guid id) {
            return base.Channel.GetDataImageLogo(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetDataImageLogoAsync(System.Guid id) {
            return base.Channel.GetDataImageLogoAsync(id);
        }
        
        public JalrotorDataImage GetDataImageByDataId(System.Guid dataId) {
            return base.Channel.GetDataImageByDataId(dataId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> GetDataImageByDataIdAsync(System.Guid dataId) {
            return base.Channel.GetDataImageByDataIdAsync(dataId);
        }
        
        public JalrotorDataImage SearchForDataImage(string searchValue, bool isUrl) {
            return base.Channel.SearchForDataImage(searchValue, isUrl);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> SearchForDataImageAsync(string searchValue, bool isUrl) {
            return base.Channel.SearchForDataImageAsync(searchValue, isUrl);
        }
        
        public System.Collections.Generic.List<JalrotorDiscoveredAccountSource> GetDiscoveredAccountSources(ListFilter filter) {
            return base.Channel.GetDiscoveredAccountSources(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDiscoveredAccountSource>> GetDiscoveredAccountSourcesAsync(ListFilter filter) {
            return base.Channel.GetDiscoveredAccountSourcesAsync(filter);
        }
        
        public DiscoveredResultSet RunDiscovery(DiscoveryStartArguments args) {
            return base.Channel.RunDiscovery(args);
        }
        
        public System.Threading.Tasks.Task<DiscoveredResultSet> RunDiscoveryAsync(DiscoveryStartArguments args) {
            return base.Channel.RunDiscoveryAsync(args);
        }
        
        public ListFilter GetDiscoveryListFilter(bool defaultFilter) {
            return base.Channel.GetDiscoveryListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetDiscoveryListFilterAsync(bool defaultFilter) {
            return base.Channel.GetDiscoveryListFilterAsync(defaultFilter);
        }
        
        public System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(System.Collections.Generic.List<System.Guid> discoveredIds, System.Nullable<System.Guid> taskId) {
            return base.Channel.GetDiscoveredContainersAndConnectedData(discoveredIds, taskId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo>> GetDiscoveredContainersAndConnectedDataAsync(System.Collections.Generic.List<System.Guid> discoveredIds, System.Nullable<System.Guid> taskId) {
            return base.Channel.GetDiscoveredContainersAndConnectedDataAsync(discoveredIds, taskId);
        }
        
        public System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedDataByFilter(ListFilter filter) {
            return base.Channel.GetDiscoveredContainersAndConnectedDataByFilter(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo>> GetDiscoveredContainersAndConnectedDataByFilterAsync(ListFilter filter) {
            return base.Channel.GetDiscoveredContainersAndConnectedDataByFilterAsync(filter);
        }
        
        public void CreateDataFromResetConfig(ResetConfig config, int tokenIdentity) {
            base.Channel.CreateDataFromResetConfig(config, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task CreateDataFromResetConfigAsync(ResetConfig config, int tokenIdentity) {
            return base.Channel.CreateDataFromResetConfigAsync(config, tokenIdentity);
        }
        
        public ResetCreationResult GetResetCreationResult(int tokenIdentity) {
            return base.Channel.GetResetCreationResult(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<ResetCreationResult> GetResetCreationResultAsync(int tokenIdentity) {
            return base.Channel.GetResetCreationResultAsync(tokenIdentity);
        }
        
        public void DeleteDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            base.Channel.DeleteDiscoveredContainers(discoveredContainerIds);
        }
        
        public System.Threading.Tasks.Task DeleteDiscoveredContainersAsync(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return base.Channel.DeleteDiscoveredContainersAsync(discoveredContainerIds);
        }
        
        public bool TestActiveDirectoryConnection(string domainName, string userName, byte[] userPassword) {
            return base.Channel.TestActiveDirectoryConnection(domainName, userName, userPassword);
        }
        
        public System.Threading.Tasks.Task<bool> TestActiveDirectoryConnectionAsync(string domainName, string userName, byte[] userPassword) {
            return base.Channel.TestActiveDirectoryConnectionAsync(domainName, userName, userPassword);
        }
        
        public void SetEmailVerification(string email, string payload, string signature, string nonce) {
            base.Channel.SetEmailVerification(email, payload, signature, nonce);
        }
        
        public System.Threading.Tasks.Task SetEmailVerificationAsync(string email, string payload, string signature, string nonce) {
            return base.Channel.SetEmailVerificationAsync(email, payload, signature, nonce);
        }
        
        public void CheckEmailVerification(System.Guid userId) {
            base.Channel.CheckEmailVerification(userId);
        }
        
        public System.Threading.Tasks.Task CheckEmailVerificationAsync(System.Guid userId) {
            return base.Channel.CheckEmailVerificationAsync(userId);
        }
        
        public void StartEmailVerification(System.Guid userId) {
            base.Channel.StartEmailVerification(userId);
        }
        
        public System.Threading.Tasks.Task StartEmailVerificationAsync(System.Guid userId) {
            return base.Channel.StartEmailVerificationAsync(userId);
        }
        
        public System.Collections.Generic.Dictionary<System.Version, string> GetReleaseVersions() {
            return base.Channel.GetReleaseVersions();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Version, string>> GetReleaseVersionsAsync() {
            return base.Channel.GetReleaseVersionsAsync();
        }
        
        public System.Collections.Generic.List<OptionChange> GetOptionChanges() {
            return base.Channel.GetOptionChanges();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<OptionChange>> GetOptionChangesAsync() {
            return base.Channel.GetOptionChangesAsync();
        }
        
        public JalrotorPasswordReset AddPasswordReset(JalrotorPasswordReset reset, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddPasswordReset(reset, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> AddPasswordResetAsync(JalrotorPasswordReset reset, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddPasswordResetAsync(reset, parentOrganisationUnitId);
        }
        
        public JalrotorPasswordReset UpdatePasswordReset(JalrotorPasswordReset reset) {
            return base.Channel.UpdatePasswordReset(reset);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> UpdatePasswordResetAsync(JalrotorPasswordReset reset) {
            return base.Channel.UpdatePasswordResetAsync(reset);
        }
        
        public void DeletePasswordReset(System.Guid resetId) {
            base.Channel.DeletePasswordReset(resetId);
        }
        
        public System.Threading.Tasks.Task DeletePasswordResetAsync(System.Guid resetId) {
            return base.Channel.DeletePasswordResetAsync(resetId);
        }
        
        public JalrotorPasswordReset GetPasswordReset(System.Guid id) {
            return base.Channel.GetPasswordReset(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> GetPasswordResetAsync(System.Guid id) {
            return base.Channel.GetPasswordResetAsync(id);
        }
        
        public System.Collections.Generic.List<JalrotorPasswordReset> GetPasswortResetList(ListFilter filter) {
            return base.Channel.GetPasswortResetList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorPasswordReset>> GetPasswortResetListAsync(ListFilter filter) {
            return base.Channel.GetPasswortResetListAsync(filter);
        }
        
        public System.Collections.Generic.List<System.Guid> GetPasswordResetInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetPasswordResetInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetPasswordResetInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return base.Channel.GetPasswordResetInvolvedOrganisationUnitAsync(dataId);
        }
        
        public ListFilter GetPasswordResetListFilter(bool defaultFilter) {
            return base.Channel.GetPasswordResetListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetPasswordResetListFilterAsync(bool defaultFilter) {
            return base.Channel.GetPasswordResetListFilterAsync(defaultFilter);
        }
        
        public void ExecuteResets(System.Collections.Generic.List<System.Guid> resetIds) {
            base.Channel.ExecuteResets(resetIds);
        }
        
        public System.Threading.Tasks.Task ExecuteResetsAsync(System.Collections.Generic.List<System.Guid> resetIds) {
            return base.Channel.ExecuteResetsAsync(resetIds);
        }
        
        public JalrotorCredentialCheck CheckCredentialsWithReset(System.Guid containerId, System.Guid resetId) {
            return base.Channel.CheckCredentialsWithReset(containerId, resetId);
        }
        
        public System.Threading.Tasks.Task<JalrotorCredentialCheck> CheckCredentialsWithResetAsync(System.Guid containerId, System.Guid resetId) {
            return base.Channel.CheckCredentialsWithResetAsync(containerId, resetId);
        }
        
        public System.Collections.Generic.List<System.Guid> GetPasswordResetsForConnectedPassword(System.Guid containerId) {
            return base.Channel.GetPasswordResetsForConnectedPassword(containerId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetPasswordResetsForConnectedPasswordAsync(System.Guid containerId) {
            return base.Channel.GetPasswordResetsForConnectedPasswordAsync(containerId);
        }
        
        public void ResetCredentialCheck(System.Guid containerId) {
            base.Channel.ResetCredentialCheck(containerId);
        }
        
        public System.Threading.Tasks.Task ResetCredentialCheckAsync(System.Guid containerId) {
            return base.Channel.ResetCredentialCheckAsync(containerId);
        }
        
        public System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasksByDataId(System.Guid dataId) {
            return base.Channel.GetPendingDataRightTasksByDataId(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PendingDataRightTask>> GetPendingDataRightTasksByDataIdAsync(System.Guid dataId) {
            return base.Channel.GetPendingDataRightTasksByDataIdAsync(dataId);
        }
        
        public void ResolvePendingDataRightTasks(ResolvePendingDataRightTasksRequest request) {
            base.Channel.ResolvePendingDataRightTasks(request);
        }
        
        public System.Threading.Tasks.Task ResolvePendingDataRightTasksAsync(ResolvePendingDataRightTasksRequest request) {
            return base.Channel.ResolvePendingDataRightTasksAsync(request);
        }
        
        public System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasks() {
            return base.Channel.GetPendingDataRightTasks();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PendingDataRightTask>> GetPendingDataRightTasksAsync() {
            return base.Channel.GetPendingDataRightTasksAsync();
        }
        
        public JalrotorServerKey CreateServerKey(string keyName, System.Nullable<ServerKeyType> keyType) {
            return base.Channel.CreateServerKey(keyName, keyType);
        }
        
        public System.Threading.Tasks.Task<JalrotorServerKey> CreateServerKeyAsync(string keyName, System.Nullable<ServerKeyType> keyType) {
            return base.Channel.CreateServerKeyAsync(keyName, keyType);
        }
        
        public void DeleteServerKey(System.Guid keyId) {
            base.Channel.DeleteServerKey(keyId);
        }
        
        public System.Threading.Tasks.Task DeleteServerKeyAsync(System.Guid keyId) {
            return base.Channel.DeleteServerKeyAsync(keyId);
        }
        
        public JalrotorServerKey GetServerKey(System.Guid id) {
            return base.Channel.GetServerKey(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorServerKey> GetServerKeyAsync(System.Guid id) {
            return base.Channel.GetServerKeyAsync(id);
        }
        
        public void SetPkcs11Settings(ServerKeyPkcs11Settings settings) {
            base.Channel.SetPkcs11Settings(settings);
        }
        
        public System.Threading.Tasks.Task SetPkcs11SettingsAsync(ServerKeyPkcs11Settings settings) {
            return base.Channel.SetPkcs11SettingsAsync(settings);
        }
        
        public ServerKeyPkcs11Settings GetPkcs11Settings() {
            return base.Channel.GetPkcs11Settings();
        }
        
        public System.Threading.Tasks.Task<ServerKeyPkcs11Settings> GetPkcs11SettingsAsync() {
            return base.Channel.GetPkcs11SettingsAsync();
        }
        
        public string ForkSession() {
            return base.Channel.ForkSession();
        }
        
        public System.Threading.Tasks.Task<string> ForkSessionAsync() {
            return base.Channel.ForkSessionAsync();
        }
        
        public void SetCurrentConnection(CurrentConnection currentConnection) {
            base.Channel.SetCurrentConnection(currentConnection);
        }
        
        public System.Threading.Tasks.Task SetCurrentConnectionAsync(CurrentConnection currentConnection) {
            return base.Channel.SetCurrentConnectionAsync(currentConnection);
        }
        
        public void CloseSession() {
            base.Channel.CloseSession();
        }
        
        public System.Threading.Tasks.Task CloseSessionAsync() {
            return base.Channel.CloseSessionAsync();
        }
        
        public System.Collections.Generic.List<JalrotorSession> GetSessions() {
            return base.Channel.GetSessions();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorSession>> GetSessionsAsync() {
            return base.Channel.GetSessionsAsync();
        }
        
        public JalrotorApplication AddApplication(JalrotorApplication application, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddApplication(application, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> AddApplicationAsync(JalrotorApplication application, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddApplicationAsync(application, parentOrganisationUnitId);
        }
        
        public JalrotorApplication UpdateApplication(JalrotorApplication application) {
            return base.Channel.UpdateApplication(application);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> UpdateApplicationAsync(JalrotorApplication application) {
            return base.Channel.UpdateApplicationAsync(application);
        }
        
        public void DeleteApplication(JalrotorApplication application) {
            base.Channel.DeleteApplication(application);
        }
        
        public System.Threading.Tasks.Task DeleteApplicationAsync(JalrotorApplication application) {
            return base.Channel.DeleteApplicationAsync(application);
        }
        
        public JalrotorApplication DuplicateApplication(System.Guid applicationId, string applicationName) {
            return base.Channel.DuplicateApplication(applicationId, applicationName);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> DuplicateApplicationAsync(System.Guid applicationId, string applicationName) {
            return base.Channel.DuplicateApplicationAsync(applicationId, applicationName);
        }
    }
}
