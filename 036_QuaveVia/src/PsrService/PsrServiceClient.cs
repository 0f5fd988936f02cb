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
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSeal(sealId));
        }
        
        public JalrotorSeal BreakSeal(System.Guid sealId) {
            return base.Channel.BreakSeal(sealId);
        }
        
        public System.Threading.Tasks.Task<JalrotorSeal> BreakSealAsync(System.Guid sealId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.BreakSeal(sealId));
        }
        
        public JalrotorSealKey GetSealKey(System.Guid sealKeyId, System.Guid legitimateId) {
            return base.Channel.GetSealKey(sealKeyId, legitimateId);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealKey> GetSealKeyAsync(System.Guid sealKeyId, System.Guid legitimateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealKey(sealKeyId, legitimateId));
        }
        
        public int GetSealCountByOrganisationUnit(System.Guid orgaId) {
            return base.Channel.GetSealCountByOrganisationUnit(orgaId);
        }
        
        public System.Threading.Tasks.Task<int> GetSealCountByOrganisationUnitAsync(System.Guid orgaId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealCountByOrganisationUnit(orgaId));
        }
        
        public void DeleteKeyReleasesForUser(JalrotorSeal seal, System.Guid legitimateId) {
            base.Channel.DeleteKeyReleasesForUser(seal, legitimateId);
        }
        
        public System.Threading.Tasks.Task DeleteKeyReleasesForUserAsync(JalrotorSeal seal, System.Guid legitimateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteKeyReleasesForUser(seal, legitimateId));
        }
        
        public System.Collections.Generic.List<JalrotorSealTemplate> GetSealTemplateList(ListFilter filter) {
            return base.Channel.GetSealTemplateList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorSealTemplate>> GetSealTemplateListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealTemplateList(filter));
        }
        
        public JalrotorSealTemplate GetSealTemplate(System.Guid id) {
            return base.Channel.GetSealTemplate(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> GetSealTemplateAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealTemplate(id));
        }
        
        public ListFilter GetSealTemplateListFilter(bool defaultFilter) {
            return base.Channel.GetSealTemplateListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetSealTemplateListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealTemplateListFilter(defaultFilter));
        }
        
        public System.Collections.Generic.List<System.Guid> GetSealTemplateInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetSealTemplateInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetSealTemplateInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealTemplateInvolvedOrganisationUnit(dataId));
        }
        
        public SealOpenType GetSealOpenType(JalrotorSeal seal, System.Guid dataId, System.Guid userId, bool ignoreSealKey) {
            return base.Channel.GetSealOpenType(seal, dataId, userId, ignoreSealKey);
        }
        
        public System.Threading.Tasks.Task<SealOpenType> GetSealOpenTypeAsync(JalrotorSeal seal, System.Guid dataId, System.Guid userId, bool ignoreSealKey) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealOpenType(seal, dataId, userId, ignoreSealKey));
        }
        
        public bool HasRelease(JalrotorSeal seal, System.Guid legitimateId) {
            return base.Channel.HasRelease(seal, legitimateId);
        }
        
        public System.Threading.Tasks.Task<bool> HasReleaseAsync(JalrotorSeal seal, System.Guid legitimateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasRelease(seal, legitimateId));
        }
        
        public bool CanMultiBreak(System.Guid sealId) {
            return base.Channel.CanMultiBreak(sealId);
        }
        
        public System.Threading.Tasks.Task<bool> CanMultiBreakAsync(System.Guid sealId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CanMultiBreak(sealId));
        }
        
        public SealOverviewData GetSealOverviewData(System.Guid sealId, System.Guid dataId) {
            return base.Channel.GetSealOverviewData(sealId, dataId);
        }
        
        public System.Threading.Tasks.Task<SealOverviewData> GetSealOverviewDataAsync(System.Guid sealId, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSealOverviewData(sealId, dataId));
        }
        
        public string GetRightOptionNameForSystemTask(JalrotorSystemTaskType taskType) {
            return base.Channel.GetRightOptionNameForSystemTask(taskType);
        }
        
        public System.Threading.Tasks.Task<string> GetRightOptionNameForSystemTaskAsync(JalrotorSystemTaskType taskType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRightOptionNameForSystemTask(taskType));
        }
        
        public SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType) {
            return base.Channel.GetNewSystemTask(taskType);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> GetNewSystemTaskAsync(JalrotorSystemTaskType taskType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetNewSystemTask(taskType));
        }
        
        public System.Collections.Generic.List<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return base.Channel.GetSystemTasksOfDiscoveredContainers(discoveredContainerIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<SystemTaskBase>> GetSystemTasksOfDiscoveredContainersAsync(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSystemTasksOfDiscoveredContainers(discoveredContainerIds));
        }
        
        public SystemTaskBase AddSystemTask(SystemTaskBase task) {
            return base.Channel.AddSystemTask(task);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> AddSystemTaskAsync(SystemTaskBase task) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddSystemTask(task));
        }
        
        public void UpdateSystemTask(SystemTaskBase task) {
            base.Channel.UpdateSystemTask(task);
        }
        
        public System.Threading.Tasks.Task UpdateSystemTaskAsync(SystemTaskBase task) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateSystemTask(task));
        }
        
        public void DeleteSystemTask(SystemTaskBase task) {
            base.Channel.DeleteSystemTask(task);
        }
        
        public System.Threading.Tasks.Task DeleteSystemTaskAsync(SystemTaskBase task) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteSystemTask(task));
        }
        
        public void DeleteSystemTasks(System.Collections.Generic.List<System.Guid> taskIds, int tokenIdentity) {
            base.Channel.DeleteSystemTasks(taskIds, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task DeleteSystemTasksAsync(System.Collections.Generic.List<System.Guid> taskIds, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteSystemTasks(taskIds, tokenIdentity));
        }
        
        public System.Collections.Generic.List<SystemTaskBase> GetSystemTaskList(ListFilter filter) {
            return base.Channel.GetSystemTaskList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<SystemTaskBase>> GetSystemTaskListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSystemTaskList(filter));
        }
        
        public SystemTaskBase GetSystemTask(System.Guid id) {
            return base.Channel.GetSystemTask(id);
        }
        
        public System.Threading.Tasks.Task<SystemTaskBase> GetSystemTaskAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSystemTask(id));
        }
        
        public void QueueSystemTaskNow(System.Guid id) {
            base.Channel.QueueSystemTaskNow(id);
        }
        
        public System.Threading.Tasks.Task QueueSystemTaskNowAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.QueueSystemTaskNow(id));
        }
        
        public System.Collections.Generic.List<System.Guid> GetSystemTaskInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetSystemTaskInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetSystemTaskInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSystemTaskInvolvedOrganisationUnit(dataId));
        }
        
        public JalrotorTag AddOrUpdateTag(string name, string description, System.Nullable<int> color) {
            return base.Channel.AddOrUpdateTag(name, description, color);
        }
        
        public System.Threading.Tasks.Task<JalrotorTag> AddOrUpdateTagAsync(string name, string description, System.Nullable<int> color) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddOrUpdateTag(name, description, color));
        }
        
        public void UpdateTag(JalrotorTag tag) {
            base.Channel.UpdateTag(tag);
        }
        
        public System.Threading.Tasks.Task UpdateTagAsync(JalrotorTag tag) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateTag(tag));
        }
        
        public void DeleteTag(string name) {
            base.Channel.DeleteTag(name);
        }
        
        public System.Threading.Tasks.Task DeleteTagAsync(string name) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteTag(name));
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTags() {
            return base.Channel.GetTags();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTags());
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTagList(ListFilter filter) {
            return base.Channel.GetTagList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTagList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorTag> GetTagsFromTagIds(System.Collections.Generic.List<System.Guid> tagIds) {
            return base.Channel.GetTagsFromTagIds(tagIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTag>> GetTagsFromTagIdsAsync(System.Collections.Generic.List<System.Guid> tagIds) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTagsFromTagIds(tagIds));
        }
        
        public ListFilter GetTagListFilter(bool defaultFilter) {
            return base.Channel.GetTagListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetTagListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTagListFilter(defaultFilter));
        }
        
        public TagGlobalUsageInfo GetTagGlobalUsageInfo(System.Guid tagId) {
            return base.Channel.GetTagGlobalUsageInfo(tagId);
        }
        
        public System.Threading.Tasks.Task<TagGlobalUsageInfo> GetTagGlobalUsageInfoAsync(System.Guid tagId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTagGlobalUsageInfo(tagId));
        }
        
        public System.Collections.Generic.List<TagGlobalUsageInfo> GetTagGlobalUsageInfos(int take) {
            return base.Channel.GetTagGlobalUsageInfos(take);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<TagGlobalUsageInfo>> GetTagGlobalUsageInfosAsync(int take) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTagGlobalUsageInfos(take));
        }
        
        public void AddTagToDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.AddTagToDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task AddTagToDatasAsync(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddTagToDatas(tagId, dataIds, organisationUnitId, tokenIdentity));
        }
        
        public void RemoveTagFromDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.RemoveTagFromDatas(tagId, dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task RemoveTagFromDatasAsync(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveTagFromDatas(tagId, dataIds, organisationUnitId, tokenIdentity));
        }
        
        public void AddDataTag(System.Guid tagId, System.Guid dataId) {
            base.Channel.AddDataTag(tagId, dataId);
        }
        
        public System.Threading.Tasks.Task AddDataTagAsync(System.Guid tagId, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddDataTag(tagId, dataId));
        }
        
        public void RemoveDataTag(System.Guid tagId, System.Guid dataId) {
            base.Channel.RemoveDataTag(tagId, dataId);
        }
        
        public System.Threading.Tasks.Task RemoveDataTagAsync(System.Guid tagId, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveDataTag(tagId, dataId));
        }
        
        public System.Collections.Generic.List<System.Guid> GetCurrentUserFavouriteDataIds() {
            return base.Channel.GetCurrentUserFavouriteDataIds();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetCurrentUserFavouriteDataIdsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrentUserFavouriteDataIds());
        }
        
        public void AddDataFavorite(System.Guid dataId) {
            base.Channel.AddDataFavorite(dataId);
        }
        
        public System.Threading.Tasks.Task AddDataFavoriteAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddDataFavorite(dataId));
        }
        
        public void UpdateDataFavorites(System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            base.Channel.UpdateDataFavorites(dataIds, organisationUnitId, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task UpdateDataFavoritesAsync(System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDataFavorites(dataIds, organisationUnitId, tokenIdentity));
        }
        
        public void AddOrganisationUnitDataFavorite(System.Guid dataId, System.Guid organisationUnitId) {
            base.Channel.AddOrganisationUnitDataFavorite(dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task AddOrganisationUnitDataFavoriteAsync(System.Guid dataId, System.Guid organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddOrganisationUnitDataFavorite(dataId, organisationUnitId));
        }
        
        public void RemoveDataFavorite(System.Guid dataId) {
            base.Channel.RemoveDataFavorite(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveDataFavoriteAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveDataFavorite(dataId));
        }
        
        public System.Collections.Generic.List<JalrotorDataTag> SetDataTags(System.Collections.Generic.List<JalrotorDataTag> dataTags, System.Guid dataId) {
            return base.Channel.SetDataTags(dataTags, dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTag>> SetDataTagsAsync(System.Collections.Generic.List<JalrotorDataTag> dataTags, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetDataTags(dataTags, dataId));
        }
        
        public void SetNotifyTriggerConfigMigration(NotifyTriggerReasons reason, System.Guid dataId, System.Guid organisationUnitId) {
            base.Channel.SetNotifyTriggerConfigMigration(reason, dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerConfigMigrationAsync(NotifyTriggerReasons reason, System.Guid dataId, System.Guid organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetNotifyTriggerConfigMigration(reason, dataId, organisationUnitId));
        }
        
        public void SetNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            base.Channel.SetNotifyDataTriggerConfig(reason, dataId, overrideType, checkRights, filterObjects);
        }
        
        public System.Threading.Tasks.Task SetNotifyDataTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid dataId, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetNotifyDataTriggerConfig(reason, dataId, overrideType, checkRights, filterObjects));
        }
        
        public void SetNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            base.Channel.SetNotifyOuTriggerConfig(reason, organisationUnitId, objectType, overrideType, checkRights, filterObjects);
        }
        
        public System.Threading.Tasks.Task SetNotifyOuTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetNotifyOuTriggerConfig(reason, organisationUnitId, objectType, overrideType, checkRights, filterObjects));
        }
        
        public void SetNotifyTriggerAlertsRead(System.Collections.Generic.List<System.Guid> alertIds, bool read) {
            base.Channel.SetNotifyTriggerAlertsRead(alertIds, read);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerAlertsReadAsync(System.Collections.Generic.List<System.Guid> alertIds, bool read) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetNotifyTriggerAlertsRead(alertIds, read));
        }
        
        public void SetNotifyTriggerAlertsReadByData(System.Guid dataId, bool read) {
            base.Channel.SetNotifyTriggerAlertsReadByData(dataId, read);
        }
        
        public System.Threading.Tasks.Task SetNotifyTriggerAlertsReadByDataAsync(System.Guid dataId, bool read) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetNotifyTriggerAlertsReadByData(dataId, read));
        }
        
        public void RemoveNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId) {
            base.Channel.RemoveNotifyDataTriggerConfig(reason, dataId);
        }
        
        public System.Threading.Tasks.Task RemoveNotifyDataTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveNotifyDataTriggerConfig(reason, dataId));
        }
        
        public void RemoveNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType) {
            base.Channel.RemoveNotifyOuTriggerConfig(reason, organisationUnitId, objectType);
        }
        
        public System.Threading.Tasks.Task RemoveNotifyOuTriggerConfigAsync(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveNotifyOuTriggerConfig(reason, organisationUnitId, objectType));
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerConfigList(System.Guid dataId) {
            return base.Channel.GetTriggerConfigList(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerConfig>> GetTriggerConfigListAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerConfigList(dataId));
        }
        
        public TriggerConfigResult DataHasTriggerConfig(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.DataHasTriggerConfig(dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<TriggerConfigResult> DataHasTriggerConfigAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DataHasTriggerConfig(dataId, dataType));
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerObjektConfigList(System.Guid triggerOrganisationUnitId, AlleRo.JalrotorEntityObjectType triggerObjectType) {
            return base.Channel.GetTriggerObjektConfigList(triggerOrganisationUnitId, triggerObjectType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerConfig>> GetTriggerObjektConfigListAsync(System.Guid triggerOrganisationUnitId, AlleRo.JalrotorEntityObjectType triggerObjectType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerObjektConfigList(triggerOrganisationUnitId, triggerObjectType));
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter) {
            return base.Channel.GetTriggerAlerts(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerAlert>> GetTriggerAlertsAsync(ListFilter listFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerAlerts(listFilter));
        }
        
        public System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData> GetTriggerAlertAdditionalDatas(System.Guid alertId) {
            return base.Channel.GetTriggerAlertAdditionalDatas(alertId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData>> GetTriggerAlertAdditionalDatasAsync(System.Guid alertId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerAlertAdditionalDatas(alertId));
        }
        
        public TriggerInfoData GetTriggerAlertInfoData(System.Guid alertId) {
            return base.Channel.GetTriggerAlertInfoData(alertId);
        }
        
        public System.Threading.Tasks.Task<TriggerInfoData> GetTriggerAlertInfoDataAsync(System.Guid alertId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerAlertInfoData(alertId));
        }
        
        public ListFilter GetTriggerListFilter(bool defaultFilter) {
            return base.Channel.GetTriggerListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetTriggerListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerListFilter(defaultFilter));
        }
        
        public void CreateDefaultTrigger() {
            base.Channel.CreateDefaultTrigger();
        }
        
        public System.Threading.Tasks.Task CreateDefaultTriggerAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateDefaultTrigger());
        }
        
        public int GetTriggerCount(ListFilter filter) {
            return base.Channel.GetTriggerCount(filter);
        }
        
        public System.Threading.Tasks.Task<int> GetTriggerCountAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTriggerCount(filter));
        }
        
        public void AddNotifyTriggerAlert(NotifyTriggerReasons reason, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddNotifyTriggerAlert(reason, dataId, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddNotifyTriggerAlertAsync(NotifyTriggerReasons reason, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddNotifyTriggerAlert(reason, dataId, dataType, info));
        }
        
        public void AddNotifyTriggerAlertSealTemplateUse(System.Guid id) {
            base.Channel.AddNotifyTriggerAlertSealTemplateUse(id);
        }
        
        public System.Threading.Tasks.Task AddNotifyTriggerAlertSealTemplateUseAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddNotifyTriggerAlertSealTemplateUse(id));
        }
        
        public void AddLogbookEntry(JalrotorLogbookEvent logbookEvent, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddLogbookEntry(logbookEvent, dataId, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntryAsync(JalrotorLogbookEvent logbookEvent, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLogbookEntry(logbookEvent, dataId, dataType, info));
        }
        
        public void AddLogbookEntryForContainer(JalrotorLogbookEvent logbookEvent, System.Guid dataId, string info) {
            base.Channel.AddLogbookEntryForContainer(logbookEvent, dataId, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntryForContainerAsync(JalrotorLogbookEvent logbookEvent, System.Guid dataId, string info) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLogbookEntryForContainer(logbookEvent, dataId, info));
        }
        
        public void AddLogbookEntries(JalrotorLogbookEvent logbookEvent, System.Collections.Generic.List<System.Guid> dataIds, AlleRo.JalrotorEntityObjectType dataType, string info) {
            base.Channel.AddLogbookEntries(logbookEvent, dataIds, dataType, info);
        }
        
        public System.Threading.Tasks.Task AddLogbookEntriesAsync(JalrotorLogbookEvent logbookEvent, System.Collections.Generic.List<System.Guid> dataIds, AlleRo.JalrotorEntityObjectType dataType, string info) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLogbookEntries(logbookEvent, dataIds, dataType, info));
        }
        
        public System.Collections.Generic.List<JalrotorLogbook> GetLogbookEntrys(ListFilter listFilter) {
            return base.Channel.GetLogbookEntrys(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLogbook>> GetLogbookEntrysAsync(ListFilter listFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLogbookEntrys(listFilter));
        }
        
        public System.Collections.Generic.List<LogbookChartItem> GetLogbookChartItems() {
            return base.Channel.GetLogbookChartItems();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<LogbookChartItem>> GetLogbookChartItemsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLogbookChartItems());
        }
        
        public ListFilter GetLogbookListFilter(bool defaultFilter) {
            return base.Channel.GetLogbookListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetLogbookListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLogbookListFilter(defaultFilter));
        }
        
        public void BulkImportLogbookEntries(System.Collections.Generic.List<BulkLogbookEntry> logbookEntries) {
            base.Channel.BulkImportLogbookEntries(logbookEntries);
        }
        
        public System.Threading.Tasks.Task BulkImportLogbookEntriesAsync(System.Collections.Generic.List<BulkLogbookEntry> logbookEntries) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.BulkImportLogbookEntries(logbookEntries));
        }
        
        public int GetLogbookCount(ListFilter filter) {
            return base.Channel.GetLogbookCount(filter);
        }
        
        public System.Threading.Tasks.Task<int> GetLogbookCountAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLogbookCount(filter));
        }
        
        public void WriteServerLogEntry(string message, PrisaRio.EscalationLevels msgLevel, PrisaRio.PsrTraceCategories category) {
            base.Channel.WriteServerLogEntry(message, msgLevel, category);
        }
        
        public System.Threading.Tasks.Task WriteServerLogEntryAsync(string message, PrisaRio.EscalationLevels msgLevel, PrisaRio.PsrTraceCategories category) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.WriteServerLogEntry(message, msgLevel, category));
        }
        
        public void SendEmailMessage(string subject, string bodyText, bool isBodyHtml, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> attachements) {
            base.Channel.SendEmailMessage(subject, bodyText, isBodyHtml, attachements);
        }
        
        public System.Threading.Tasks.Task SendEmailMessageAsync(string subject, string bodyText, bool isBodyHtml, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> attachements) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SendEmailMessage(subject, bodyText, isBodyHtml, attachements));
        }
        
        public bool IsSmtpConfigured() {
            return base.Channel.IsSmtpConfigured();
        }
        
        public System.Threading.Tasks.Task<bool> IsSmtpConfiguredAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.IsSmtpConfigured());
        }
        
        public void StartWebViewerExport(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey, byte[] encryptedPassword) {
            base.Channel.StartWebViewerExport(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword);
        }
        
        public System.Threading.Tasks.Task StartWebViewerExportAsync(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey, byte[] encryptedPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.StartWebViewerExport(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword));
        }
        
        public string GetFullWebViewer(int tokenIdentity) {
            return base.Channel.GetFullWebViewer(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<string> GetFullWebViewerAsync(int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetFullWebViewer(tokenIdentity));
        }
        
        public void DeleteReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            base.Channel.DeleteReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task DeleteReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteReportQueryConfig(reportQueryConfig));
        }
        
        public JalrotorReportQueryConfig DuplicateReportQueryConfig(System.Guid sourceReportQueryConfigId) {
            return base.Channel.DuplicateReportQueryConfig(sourceReportQueryConfigId);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> DuplicateReportQueryConfigAsync(System.Guid sourceReportQueryConfigId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DuplicateReportQueryConfig(sourceReportQueryConfigId));
        }
        
        public JalrotorReportQueryConfig GetReportQueryConfig(System.Guid id) {
            return base.Channel.GetReportQueryConfig(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> GetReportQueryConfigAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetReportQueryConfig(id));
        }
        
        public System.Collections.Generic.List<JalrotorReportQueryConfig> GetReportQueryConfigList(ListFilter filter) {
            return base.Channel.GetReportQueryConfigList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorReportQueryConfig>> GetReportQueryConfigListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetReportQueryConfigList(filter));
        }
        
        public System.Collections.Generic.List<System.Guid> GetReportQueryConfigInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetReportQueryConfigInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetReportQueryConfigInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetReportQueryConfigInvolvedOrganisationUnit(dataId));
        }
        
        public ReportResult GenerateReport(JalrotorReportQueryConfig queryConfig) {
            return base.Channel.GenerateReport(queryConfig);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GenerateReportAsync(JalrotorReportQueryConfig queryConfig) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GenerateReport(queryConfig));
        }
        
        public void GenerateReportWithProgressToken(JalrotorReportQueryConfig queryConfig, int tokenIdentity) {
            base.Channel.GenerateReportWithProgressToken(queryConfig, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task GenerateReportWithProgressTokenAsync(JalrotorReportQueryConfig queryConfig, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GenerateReportWithProgressToken(queryConfig, tokenIdentity));
        }
        
        public ReportResult GetReportResultFromToken(int tokenIdentity) {
            return base.Channel.GetReportResultFromToken(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GetReportResultFromTokenAsync(int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetReportResultFromToken(tokenIdentity));
        }
        
        public ReportResult GeneratePasswordQualityReport(JalrotorReportQueryConfig queryConfig, System.Collections.Generic.List<PasswortQualityInfo> passwordInfos) {
            return base.Channel.GeneratePasswordQualityReport(queryConfig, passwordInfos);
        }
        
        public System.Threading.Tasks.Task<ReportResult> GeneratePasswordQualityReportAsync(JalrotorReportQueryConfig queryConfig, System.Collections.Generic.List<PasswortQualityInfo> passwordInfos) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GeneratePasswordQualityReport(queryConfig, passwordInfos));
        }
        
        public ReportTypeGrouping GetPossibleGroupingForReport(MtoReportTypes reportType) {
            return base.Channel.GetPossibleGroupingForReport(reportType);
        }
        
        public System.Threading.Tasks.Task<ReportTypeGrouping> GetPossibleGroupingForReportAsync(MtoReportTypes reportType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPossibleGroupingForReport(reportType));
        }
        
        public void AddLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.AddLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task AddLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLegitimateDataRight(dataId, legitimateId, rights));
        }
        
        public void BulkLegitimateDataRight(System.Collections.Generic.List<BulkDataRights> rights) {
            base.Channel.BulkLegitimateDataRight(rights);
        }
        
        public System.Threading.Tasks.Task BulkLegitimateDataRightAsync(System.Collections.Generic.List<BulkDataRights> rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.BulkLegitimateDataRight(rights));
        }
        
        public void UpdateLegitimateDataRightKey(System.Guid dataId, System.Guid legitimateId, byte[] rightKey) {
            base.Channel.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightKeyAsync(System.Guid dataId, System.Guid legitimateId, byte[] rightKey) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey));
        }
        
        public void UpdateLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.UpdateLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRight(dataId, legitimateId, rights));
        }
        
        public void UpdateLegitimateDataRightValidDate(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.DateTime> validFrom, System.Nullable<System.DateTime> validTo) {
            base.Channel.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightValidDateAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.DateTime> validFrom, System.Nullable<System.DateTime> validTo) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo));
        }
        
        public void UpdateLegitimateSealId(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.Guid> sealId) {
            base.Channel.UpdateLegitimateSealId(dataId, legitimateId, sealId);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateSealIdAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.Guid> sealId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateSealId(dataId, legitimateId, sealId));
        }
        
        public void UpdateLegitimateDataRightOwnerRight(System.Guid dataId, System.Guid legitimateId, bool ownerRight) {
            base.Channel.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightOwnerRightAsync(System.Guid dataId, System.Guid legitimateId, bool ownerRight) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight));
        }
        
        public void UpdateLegitimateDataRightSecuredData(System.Guid dataId, System.Guid legitimateId, bool secured) {
            base.Channel.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, secured);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightSecuredDataAsync(System.Guid dataId, System.Guid legitimateId, bool secured) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, secured));
        }
        
        public JalrotorDataRight GetLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRight> GetLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateDataRight(dataId, legitimateId, rights));
        }
        
        public JalrotorDataRight GetLegitimateDataRightCheckRoles(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return base.Channel.GetLegitimateDataRightCheckRoles(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRight> GetLegitimateDataRightCheckRolesAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateDataRightCheckRoles(dataId, legitimateId, rights));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateId(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateId(legitimateId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateByLegitimateIdAsync(System.Guid legitimateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateByLegitimateId(legitimateId));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateIdPaged(System.Guid legitimateId, int pageNum, int pageSize) {
            return base.Channel.GetLegitimateByLegitimateIdPaged(legitimateId, pageNum, pageSize);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateByLegitimateIdPagedAsync(System.Guid legitimateId, int pageNum, int pageSize) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateByLegitimateIdPaged(legitimateId, pageNum, pageSize));
        }
        
        public int GetLegitimateByLegitimateIdCount(System.Guid legitimateId) {
            return base.Channel.GetLegitimateByLegitimateIdCount(legitimateId);
        }
        
        public System.Threading.Tasks.Task<int> GetLegitimateByLegitimateIdCountAsync(System.Guid legitimateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateByLegitimateIdCount(legitimateId));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRights(System.Guid dataId, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetLegitimateDataRights(dataId, checkRights, showDeletedNames);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsAsync(System.Guid dataId, bool checkRights, bool showDeletedNames) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateDataRights(dataId, checkRights, showDeletedNames));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetMultiLegitimateDataRights(System.Collections.Generic.List<System.Guid> dataIds, bool checkRights, bool showDeletedNames) {
            return base.Channel.GetMultiLegitimateDataRights(dataIds, checkRights, showDeletedNames);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetMultiLegitimateDataRightsAsync(System.Collections.Generic.List<System.Guid> dataIds, bool checkRights, bool showDeletedNames) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetMultiLegitimateDataRights(dataIds, checkRights, showDeletedNames));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(System.Guid dataId) {
            return base.Channel.GetLegitimateDataRightsWithoutDeleted(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsWithoutDeletedAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateDataRightsWithoutDeleted(dataId));
        }
        
        public System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(System.Guid dataId, System.DateTime validFrom, System.DateTime validTo) {
            return base.Channel.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRight>> GetLegitimateDataRightsWithTemporalRightsAsync(System.Guid dataId, System.DateTime validFrom, System.DateTime validTo) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo));
        }
        
        public System.Nullable<Rights> GetCurrentConnectionDataRights(System.Guid dataId) {
            return base.Channel.GetCurrentConnectionDataRights(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<Rights>> GetCurrentConnectionDataRightsAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrentConnectionDataRights(dataId));
        }
        
        public void RemoveLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            base.Channel.RemoveLegitimateDataRight(dataId, legitimateId, rights);
        }
        
        public System.Threading.Tasks.Task RemoveLegitimateDataRightAsync(System.Guid dataId, System.Guid legitimateId, Rights rights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveLegitimateDataRight(dataId, legitimateId, rights));
        }
        
        public System.Nullable<System.Guid> RemoveAllLegitimateDataRights(System.Guid dataId, bool allRights) {
            return base.Channel.RemoveAllLegitimateDataRights(dataId, allRights);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> RemoveAllLegitimateDataRightsAsync(System.Guid dataId, bool allRights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveAllLegitimateDataRights(dataId, allRights));
        }
        
        public ListFilter GetRightListFilter() {
            return base.Channel.GetRightListFilter();
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetRightListFilterAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRightListFilter());
        }
        
        public void RemoveCurrentConnectionDataRights() {
            base.Channel.RemoveCurrentConnectionDataRights();
        }
        
        public System.Threading.Tasks.Task RemoveCurrentConnectionDataRightsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveCurrentConnectionDataRights());
        }
        
        public void RequestDataRight(System.Guid dataId, AlleRo.JalrotorEntityObjectType type) {
            base.Channel.RequestDataRight(dataId, type);
        }
        
        public System.Threading.Tasks.Task RequestDataRightAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType type) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RequestDataRight(dataId, type));
        }
        
        public void RemoveCurrentOrganisationUnitFromRights(System.Guid dataId) {
            base.Channel.RemoveCurrentOrganisationUnitFromRights(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveCurrentOrganisationUnitFromRightsAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveCurrentOrganisationUnitFromRights(dataId));
        }
        
        public void PublishDataRightUpdated(DataRightChangedEvent dataRightChange) {
            base.Channel.PublishDataRightUpdated(dataRightChange);
        }
        
        public System.Threading.Tasks.Task PublishDataRightUpdatedAsync(DataRightChangedEvent dataRightChange) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.PublishDataRightUpdated(dataRightChange));
        }
        
        public System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> LoadSealedRightsInDatas(System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> data) {
            return base.Channel.LoadSealedRightsInDatas(data);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>>> LoadSealedRightsInDatasAsync(System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> data) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.LoadSealedRightsInDatas(data));
        }
        
        public JalrotorTemplateGroup AddTemplateGroup(JalrotorTemplateGroup group) {
            return base.Channel.AddTemplateGroup(group);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> AddTemplateGroupAsync(JalrotorTemplateGroup group) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddTemplateGroup(group));
        }
        
        public JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup group) {
            return base.Channel.UpdateTemplateGroup(group);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> UpdateTemplateGroupAsync(JalrotorTemplateGroup group) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateTemplateGroup(group));
        }
        
        public void DeleteTemplateGroup(System.Guid id) {
            base.Channel.DeleteTemplateGroup(id);
        }
        
        public System.Threading.Tasks.Task DeleteTemplateGroupAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteTemplateGroup(id));
        }
        
        public System.Collections.Generic.List<JalrotorTemplateGroup> GetTemplateGroupList(System.Nullable<System.Guid> organisationUnitId, bool ignoreOrganisationUnitPath) {
            return base.Channel.GetTemplateGroupList(organisationUnitId, ignoreOrganisationUnitPath);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTemplateGroup>> GetTemplateGroupListAsync(System.Nullable<System.Guid> organisationUnitId, bool ignoreOrganisationUnitPath) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTemplateGroupList(organisationUnitId, ignoreOrganisationUnitPath));
        }
        
        public JalrotorTemplateGroup GetTemplateGroupById(System.Guid templateGroupId) {
            return base.Channel.GetTemplateGroupById(templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorTemplateGroup> GetTemplateGroupByIdAsync(System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTemplateGroupById(templateGroupId));
        }
        
        public int GetTemplateGroupCount(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetTemplateGroupCount(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<int> GetTemplateGroupCountAsync(System.Nullable<System.Guid> organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetTemplateGroupCount(organisationUnitId));
        }
        
        public System.Collections.Generic.List<JalrotorTemplateGroup> GetRootTemplateGroupList(System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.GetRootTemplateGroupList(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorTemplateGroup>> GetRootTemplateGroupListAsync(System.Nullable<System.Guid> organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRootTemplateGroupList(organisationUnitId));
        }
        
        public System.Guid GetDefaultOrganisationUnitTemplateGroupId(System.Guid organisationUnitId, bool ignoreParents) {
            return base.Channel.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents);
        }
        
        public System.Threading.Tasks.Task<System.Guid> GetDefaultOrganisationUnitTemplateGroupIdAsync(System.Guid organisationUnitId, bool ignoreParents) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDefaultOrganisationUnitTemplateGroupId(organisationUnitId, ignoreParents));
        }
        
        public void BulkImportLegitimateDataRightTemplates(System.Collections.Generic.List<BulkDataRightTemplate> templates) {
            base.Channel.BulkImportLegitimateDataRightTemplates(templates);
        }
        
        public System.Threading.Tasks.Task BulkImportLegitimateDataRightTemplatesAsync(System.Collections.Generic.List<BulkDataRightTemplate> templates) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.BulkImportLegitimateDataRightTemplates(templates));
        }
        
        public void BulkImportDataTagTemplates(System.Collections.Generic.List<BulkDataTagTemplate> templates) {
            base.Channel.BulkImportDataTagTemplates(templates);
        }
        
        public System.Threading.Tasks.Task BulkImportDataTagTemplatesAsync(System.Collections.Generic.List<BulkDataTagTemplate> templates) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.BulkImportDataTagTemplates(templates));
        }
        
        public void AddLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.AddLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task AddLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId));
        }
        
        public void UpdateLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.UpdateLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId));
        }
        
        public void UpdateLegitimateDataRightTemplateOwnerRight(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId, bool ownerRight) {
            base.Channel.UpdateLegitimateDataRightTemplateOwnerRight(dataId, legitimateId, dataType, targetId, templateGroupId, ownerRight);
        }
        
        public System.Threading.Tasks.Task UpdateLegitimateDataRightTemplateOwnerRightAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId, bool ownerRight) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateLegitimateDataRightTemplateOwnerRight(dataId, legitimateId, dataType, targetId, templateGroupId, ownerRight));
        }
        
        public void RemoveLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.RemoveLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task RemoveLegitimateDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveLegitimateDataRightTemplate(dataId, legitimateId, rights, dataType, targetId, templateGroupId));
        }
        
        public void RemoveAllLegitimateDataRightTemplate(System.Guid dataId) {
            base.Channel.RemoveAllLegitimateDataRightTemplate(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveAllLegitimateDataRightTemplateAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveAllLegitimateDataRightTemplate(dataId));
        }
        
        public void AddDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.AddDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task AddDataTagTemplateAsync(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId));
        }
        
        public void UpdateDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            base.Channel.UpdateDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task UpdateDataTagTemplateAsync(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDataTagTemplate(dataId, tagIds, dataType, targetId, templateGroupId));
        }
        
        public void RemoveDataTagTemplate(System.Guid dataId, System.Guid tagId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            base.Channel.RemoveDataTagTemplate(dataId, tagId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task RemoveDataTagTemplateAsync(System.Guid dataId, System.Guid tagId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveDataTagTemplate(dataId, tagId, dataType, targetId, templateGroupId));
        }
        
        public void RemoveAllDataTagTemplate(System.Guid dataId) {
            base.Channel.RemoveAllDataTagTemplate(dataId);
        }
        
        public System.Threading.Tasks.Task RemoveAllDataTagTemplateAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveAllDataTagTemplate(dataId));
        }
        
        public JalrotorDataRightTemplate GetDataRightTemplate(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplate(dataId, legitimateId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataRightTemplate> GetDataRightTemplateAsync(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataRightTemplate(dataId, legitimateId, dataType, targetId, templateGroupId));
        }
        
        public System.Collections.Generic.List<JalrotorDataRightTemplate> GetDataRightTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataRightTemplates(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRightTemplate>> GetDataRightTemplatesAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataRightTemplates(dataId, dataType, targetId, templateGroupId));
        }
        
        public System.Collections.Generic.List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataRightTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataRightTemplate>> GetHierarchyDataRightTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetHierarchyDataRightTemplate(dataId, dataType, targetId, templateGroupId));
        }
        
        public System.Collections.Generic.List<DataRightTemplateTarget> GetDataRightTemplateTargets(System.Nullable<System.Guid> dataId) {
            return base.Channel.GetDataRightTemplateTargets(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<DataRightTemplateTarget>> GetDataRightTemplateTargetsAsync(System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataRightTemplateTargets(dataId));
        }
        
        public JalrotorDataTagTemplate GetDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataTagTemplate> GetDataTagTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataTagTemplate(dataId, dataType, targetId, templateGroupId));
        }
        
        public System.Collections.Generic.List<JalrotorDataTagTemplate> GetDataTagTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return base.Channel.GetDataTagTemplates(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTagTemplate>> GetDataTagTemplatesAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataTagTemplates(dataId, dataType, targetId, templateGroupId));
        }
        
        public System.Collections.Generic.List<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return base.Channel.GetHierarchyDataTagTemplate(dataId, dataType, targetId, templateGroupId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataTagTemplate>> GetHierarchyDataTagTemplateAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetHierarchyDataTagTemplate(dataId, dataType, targetId, templateGroupId));
        }
        
        public JalrotorRole AddRole(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey) {
            return base.Channel.AddRole(role, publicKey, encryptedRolePrivateKey);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> AddRoleAsync(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddRole(role, publicKey, encryptedRolePrivateKey));
        }
        
        public JalrotorRole ImportRole(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey) {
            return base.Channel.ImportRole(role, publicKey, encryptedPrivateKey);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> ImportRoleAsync(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ImportRole(role, publicKey, encryptedPrivateKey));
        }
        
        public void UpdateRole(JalrotorRole role) {
            base.Channel.UpdateRole(role);
        }
        
        public System.Threading.Tasks.Task UpdateRoleAsync(JalrotorRole role) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateRole(role));
        }
        
        public void ReactivateRole(System.Guid id) {
            base.Channel.ReactivateRole(id);
        }
        
        public System.Threading.Tasks.Task ReactivateRoleAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ReactivateRole(id));
        }
        
        public void DestroyRole(System.Guid roleId) {
            base.Channel.DestroyRole(roleId);
        }
        
        public System.Threading.Tasks.Task DestroyRoleAsync(System.Guid roleId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DestroyRole(roleId));
        }
        
        public void DeleteRole(JalrotorRole role) {
            base.Channel.DeleteRole(role);
        }
        
        public System.Threading.Tasks.Task DeleteRoleAsync(JalrotorRole role) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteRole(role));
        }
        
        public JalrotorRole GetRole(System.Guid roleId) {
            return base.Channel.GetRole(roleId);
        }
        
        public System.Threading.Tasks.Task<JalrotorRole> GetRoleAsync(System.Guid roleId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRole(roleId));
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetCurrendUserRoles() {
            return base.Channel.GetCurrendUserRoles();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetCurrendUserRolesAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrendUserRoles());
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetUserRoles(System.Guid userId) {
            return base.Channel.GetUserRoles(userId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetUserRolesAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUserRoles(userId));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersInRole(System.Guid roleId) {
            return base.Channel.GetUsersInRole(roleId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetUsersInRoleAsync(System.Guid roleId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUsersInRole(roleId));
        }
        
        public System.Collections.Generic.List<System.Guid> GetRoleInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetRoleInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetRoleInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRoleInvolvedOrganisationUnit(dataId));
        }
        
        public System.Collections.Generic.List<JalrotorRole> GetRoleList(ListFilter filter) {
            return base.Channel.GetRoleList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorRole>> GetRoleListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRoleList(filter));
        }
        
        public ListFilter GetRoleListFilter(bool defaultFilter) {
            return base.Channel.GetRoleListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetRoleListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRoleListFilter(defaultFilter));
        }
        
        public bool HasRoleMasterKeyMode(System.Guid id) {
            return base.Channel.HasRoleMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasRoleMasterKeyModeAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasRoleMasterKeyMode(id));
        }
        
        public JalrotorSeal AddSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.AddSeal(seal, dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorSeal> AddSealAsync(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddSeal(seal, dataId, dataType));
        }
        
        public void UpdateSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            base.Channel.UpdateSeal(seal, dataId, dataType);
        }
        
        public System.Threading.Tasks.Task UpdateSealAsync(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateSeal(seal, dataId, dataType));
        }
        
        public void DeleteSeal(System.Guid sealId) {
            base.Channel.DeleteSeal(sealId);
        }
        
        public System.Threading.Tasks.Task DeleteSealAsync(System.Guid sealId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteSeal(sealId));
        }
        
        public JalrotorSealTemplate AddSealTemplate(JalrotorSealTemplate sealTemplate) {
            return base.Channel.AddSealTemplate(sealTemplate);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> AddSealTemplateAsync(JalrotorSealTemplate sealTemplate) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddSealTemplate(sealTemplate));
        }
        
        public JalrotorSealTemplate UpdateSealTemplate(JalrotorSealTemplate sealTemplate) {
            return base.Channel.UpdateSealTemplate(sealTemplate);
        }
        
        public System.Threading.Tasks.Task<JalrotorSealTemplate> UpdateSealTemplateAsync(JalrotorSealTemplate sealTemplate) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateSealTemplate(sealTemplate));
        }
        
        public void DeleteSealTemplate(System.Guid sealTemplateId) {
            base.Channel.DeleteSealTemplate(sealTemplateId);
        }
        
        public System.Threading.Tasks.Task DeleteSealTemplateAsync(System.Guid sealTemplateId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteSealTemplate(sealTemplateId));
        }
        
        public void SendSealPermissionRequest(System.Guid sealId, JalrotorContainer breakContainer, string requestReason) {
            base.Channel.SendSealPermissionRequest(sealId, breakContainer, requestReason);
        }
        
        public System.Threading.Tasks.Task SendSealPermissionRequestAsync(System.Guid sealId, JalrotorContainer breakContainer, string requestReason) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SendSealPermissionRequest(sealId, breakContainer, requestReason));
        }
        
        public bool HasSentSealPermissionRequest(System.Guid sealId, System.Nullable<System.Guid> userId) {
            return base.Channel.HasSentSealPermissionRequest(sealId, userId);
        }
        
        public System.Threading.Tasks.Task<bool> HasSentSealPermissionRequestAsync(System.Guid sealId, System.Nullable<System.Guid> userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasSentSealPermissionRequest(sealId, userId));
        }
        
        public void UpdateSealKeyRelease(JalrotorSealKeyRelease release, System.Guid passwordId) {
            base.Channel.UpdateSealKeyRelease(release, passwordId);
        }
        
        public System.Threading.Tasks.Task UpdateSealKeyReleaseAsync(JalrotorSealKeyRelease release, System.Guid passwordId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateSealKeyRelease(release, passwordId));
        }
        
        public void UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.UpdateOrganisationUnitUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOrganisationUnitUser(organisationUnitUser));
        }
        
        public void UpdateOrgnisationUnitUserType(System.Guid userId, JalrotorOrganisationUnitUserType userType) {
            base.Channel.UpdateOrgnisationUnitUserType(userId, userType);
        }
        
        public System.Threading.Tasks.Task UpdateOrgnisationUnitUserTypeAsync(System.Guid userId, JalrotorOrganisationUnitUserType userType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOrgnisationUnitUserType(userId, userType));
        }
        
        public void ReactivateOrganisationUnit(System.Guid id) {
            base.Channel.ReactivateOrganisationUnit(id);
        }
        
        public System.Threading.Tasks.Task ReactivateOrganisationUnitAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ReactivateOrganisationUnit(id));
        }
        
        public void DeleteOrganisationUnitUserFinally(System.Guid organisationUnitUser) {
            base.Channel.DeleteOrganisationUnitUserFinally(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitUserFinallyAsync(System.Guid organisationUnitUser) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOrganisationUnitUserFinally(organisationUnitUser));
        }
        
        public void DeleteOrganisationUnitGroupFinally(System.Guid organisationUnitGroupId) {
            base.Channel.DeleteOrganisationUnitGroupFinally(organisationUnitGroupId);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitGroupFinallyAsync(System.Guid organisationUnitGroupId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOrganisationUnitGroupFinally(organisationUnitGroupId));
        }
        
        public void DeleteOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.DeleteOrganisationUnitUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOrganisationUnitUser(organisationUnitUser));
        }
        
        public void ActivateUser(JalrotorOrganisationUnitUser organisationUnitUser) {
            base.Channel.ActivateUser(organisationUnitUser);
        }
        
        public System.Threading.Tasks.Task ActivateUserAsync(JalrotorOrganisationUnitUser organisationUnitUser) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ActivateUser(organisationUnitUser));
        }
        
        public void DeactivateUser(JalrotorOrganisationUnitUser organisationUnitUser, System.Nullable<System.DateTime> deactivationUtcDate) {
            base.Channel.DeactivateUser(organisationUnitUser, deactivationUtcDate);
        }
        
        public System.Threading.Tasks.Task DeactivateUserAsync(JalrotorOrganisationUnitUser organisationUnitUser, System.Nullable<System.DateTime> deactivationUtcDate) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeactivateUser(organisationUnitUser, deactivationUtcDate));
        }
        
        public bool DoesCurrentUserNeedToChangePassword() {
            return base.Channel.DoesCurrentUserNeedToChangePassword();
        }
        
        public System.Threading.Tasks.Task<bool> DoesCurrentUserNeedToChangePasswordAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DoesCurrentUserNeedToChangePassword());
        }
        
        public JalrotorOrganisationUnit GetOrganisationUnit(System.Guid orgaId) {
            return base.Channel.GetOrganisationUnit(orgaId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnit> GetOrganisationUnitAsync(System.Guid orgaId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnit(orgaId));
        }
        
        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(System.Guid userId) {
            return base.Channel.GetOrganisationUnitUser(userId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> GetOrganisationUnitUserAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUser(userId));
        }
        
        public JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(System.Guid gruopId) {
            return base.Channel.GetOrganisationUnitGroup(gruopId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupAsync(System.Guid gruopId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitGroup(gruopId));
        }
        
        public System.Collections.Generic.List<System.Guid> GetUserInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetUserInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetUserInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUserInvolvedOrganisationUnit(dataId));
        }
        
        public System.Collections.Generic.List<System.Guid> GetGroupInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetGroupInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetGroupInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetGroupInvolvedOrganisationUnit(dataId));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnit>> GetOrganisationUnitListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetOrganisationUnitUserListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUserList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitGroup>> GetOrganisationUnitGroupListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitGroupList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnit>> GetOrganisationUnitRootListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitRootList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitUserRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetOrganisationUnitUserRootListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUserRootList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupRootList(ListFilter filter) {
            return base.Channel.GetOrganisationUnitGroupRootList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitGroup>> GetOrganisationUnitGroupRootListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitGroupRootList(filter));
        }
        
        public ListFilter GetOrganisationUnitListFilter(bool defaultFilter) {
            return base.Channel.GetOrganisationUnitListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetOrganisationUnitListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitListFilter(defaultFilter));
        }
        
        public bool HasUserMasterKeyMode(System.Guid id) {
            return base.Channel.HasUserMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasUserMasterKeyModeAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasUserMasterKeyMode(id));
        }
        
        public bool HasGroupMasterKeyMode(System.Guid id) {
            return base.Channel.HasGroupMasterKeyMode(id);
        }
        
        public System.Threading.Tasks.Task<bool> HasGroupMasterKeyModeAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasGroupMasterKeyMode(id));
        }
        
        public System.Collections.Generic.List<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter) {
            return base.Channel.GetOrganisationUnitStructure(listFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<OrganisationUnitStructure>> GetOrganisationUnitStructureAsync(ListFilter listFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitStructure(listFilter));
        }
        
        public bool LicenseAllowsLightClientUsers() {
            return base.Channel.LicenseAllowsLightClientUsers();
        }
        
        public System.Threading.Tasks.Task<bool> LicenseAllowsLightClientUsersAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.LicenseAllowsLightClientUsers());
        }
        
        public System.Collections.Generic.List<System.Guid> GetOrganisationUnitIdsWithRight(Rights right) {
            return base.Channel.GetOrganisationUnitIdsWithRight(right);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetOrganisationUnitIdsWithRightAsync(Rights right) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitIdsWithRight(right));
        }
        
        public byte[] GetServerPublicKey() {
            return base.Channel.GetServerPublicKey();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetServerPublicKeyAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetServerPublicKey());
        }
        
        public void TriggerInitialCallbacks() {
            base.Channel.TriggerInitialCallbacks();
        }
        
        public System.Threading.Tasks.Task TriggerInitialCallbacksAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.TriggerInitialCallbacks());
        }
        
        public int RegisterProgressToken(string tokenInfo, int psrAction, int psrActionType, string tokenName) {
            return base.Channel.RegisterProgressToken(tokenInfo, psrAction, psrActionType, tokenName);
        }
        
        public System.Threading.Tasks.Task<int> RegisterProgressTokenAsync(string tokenInfo, int psrAction, int psrActionType, string tokenName) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RegisterProgressToken(tokenInfo, psrAction, psrActionType, tokenName));
        }
        
        public System.Collections.Generic.List<ProgressToken> GetCurrentUserProgressTokens() {
            return base.Channel.GetCurrentUserProgressTokens();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ProgressToken>> GetCurrentUserProgressTokensAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrentUserProgressTokens());
        }
        
        public bool UnregisterProgressToken(int tokenIdentity) {
            return base.Channel.UnregisterProgressToken(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<bool> UnregisterProgressTokenAsync(int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UnregisterProgressToken(tokenIdentity));
        }
        
        public byte[] GetServerCertificate() {
            return base.Channel.GetServerCertificate();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetServerCertificateAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetServerCertificate());
        }
        
        public System.Collections.Generic.List<int> GetServerLicenseModuleList() {
            return base.Channel.GetServerLicenseModuleList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<int>> GetServerLicenseModuleListAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetServerLicenseModuleList());
        }
        
        public string GetServerLicenseEdition() {
            return base.Channel.GetServerLicenseEdition();
        }
        
        public System.Threading.Tasks.Task<string> GetServerLicenseEditionAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetServerLicenseEdition());
        }
        
        public CurrentConnectionInfo GetCurrentConnectionInfo() {
            return base.Channel.GetCurrentConnectionInfo();
        }
        
        public System.Threading.Tasks.Task<CurrentConnectionInfo> GetCurrentConnectionInfoAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrentConnectionInfo());
        }
        
        public void SetSamlActivationState(bool active) {
            base.Channel.SetSamlActivationState(active);
        }
        
        public System.Threading.Tasks.Task SetSamlActivationStateAsync(bool active) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetSamlActivationState(active));
        }
        
        public bool GetSamlActivationState() {
            return base.Channel.GetSamlActivationState();
        }
        
        public System.Threading.Tasks.Task<bool> GetSamlActivationStateAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSamlActivationState());
        }
        
        public GetSamlInfosResponse GetSamlInfos() {
            return base.Channel.GetSamlInfos();
        }
        
        public System.Threading.Tasks.Task<GetSamlInfosResponse> GetSamlInfosAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSamlInfos());
        }
        
        public JalrotorCredentialCheck GetCredentialCheck(System.Guid containerId) {
            return base.Channel.GetCredentialCheck(containerId);
        }
        
        public System.Threading.Tasks.Task<JalrotorCredentialCheck> GetCredentialCheckAsync(System.Guid containerId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCredentialCheck(containerId));
        }
        
        public JalrotorContainer InitContainer(JalrotorContainerType containerType) {
            return base.Channel.InitContainer(containerType);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> InitContainerAsync(JalrotorContainerType containerType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.InitContainer(containerType));
        }
        
        public JalrotorContainer CloneContainer(System.Guid baseContainerId) {
            return base.Channel.CloneContainer(baseContainerId);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> CloneContainerAsync(System.Guid baseContainerId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CloneContainer(baseContainerId));
        }
        
        public JalrotorContainer AddContainer(JalrotorContainer container, System.Nullable<System.Guid> parentOrganisationUnitId, bool reloadContainer, bool resetTimeStamp) {
            return base.Channel.AddContainer(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> AddContainerAsync(JalrotorContainer container, System.Nullable<System.Guid> parentOrganisationUnitId, bool reloadContainer, bool resetTimeStamp) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddContainer(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp));
        }
        
        public JalrotorContainer UpdateContainer(JalrotorContainer container, bool resetTimeStamp, PsrBehaviours behaviours) {
            return base.Channel.UpdateContainer(container, resetTimeStamp, behaviours);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> UpdateContainerAsync(JalrotorContainer container, bool resetTimeStamp, PsrBehaviours behaviours) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateContainer(container, resetTimeStamp, behaviours));
        }
        
        public void DeleteContainer(JalrotorContainer container) {
            base.Channel.DeleteContainer(container);
        }
        
        public System.Threading.Tasks.Task DeleteContainerAsync(JalrotorContainer container) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteContainer(container));
        }
        
        public JalrotorContainerItem InitContainerItem(JalrotorContainerItemType containerItemType) {
            return base.Channel.InitContainerItem(containerItemType);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> InitContainerItemAsync(JalrotorContainerItemType containerItemType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.InitContainerItem(containerItemType));
        }
        
        public void UpdateContainerItem(JalrotorContainerItem item) {
            base.Channel.UpdateContainerItem(item);
        }
        
        public System.Threading.Tasks.Task UpdateContainerItemAsync(JalrotorContainerItem item) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateContainerItem(item));
        }
        
        public void UpdateContainerFileHandle(JalrotorContainer container, System.Guid fileHandle) {
            base.Channel.UpdateContainerFileHandle(container, fileHandle);
        }
        
        public System.Threading.Tasks.Task UpdateContainerFileHandleAsync(JalrotorContainer container, System.Guid fileHandle) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateContainerFileHandle(container, fileHandle));
        }
        
        public void DeleteContainerItem(JalrotorContainerItem item) {
            base.Channel.DeleteContainerItem(item);
        }
        
        public System.Threading.Tasks.Task DeleteContainerItemAsync(JalrotorContainerItem item) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteContainerItem(item));
        }
        
        public JalrotorContainer GetContainer(System.Guid id, PsrBehaviours behaviours) {
            return base.Channel.GetContainer(id, behaviours);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> GetContainerAsync(System.Guid id, PsrBehaviours behaviours) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainer(id, behaviours));
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours) {
            return base.Channel.GetContainerList(containerType, filter, behaviours);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetContainerListAsync(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerList(containerType, filter, behaviours));
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetContainerListWithParentBindings(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerListWithParentBindings(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetContainerListWithParentBindingsAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerListWithParentBindings(containerType, filter));
        }
        
        public int GetContainerCount(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerCount(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<int> GetContainerCountAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerCount(containerType, filter));
        }
        
        public System.Collections.Generic.List<JalrotorContainerItem> GetContainerItems(JalrotorContainerType containerType, ContainerListFilter filter) {
            return base.Channel.GetContainerItems(containerType, filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainerItem>> GetContainerItemsAsync(JalrotorContainerType containerType, ContainerListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerItems(containerType, filter));
        }
        
        public System.Collections.Generic.List<ContainerHistory> GetContainerHistoryList(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerHistoryList(containerType, id);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerHistory>> GetContainerHistoryListAsync(JalrotorContainerType containerType, System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerHistoryList(containerType, id));
        }
        
        public System.Collections.Generic.List<ContainerItemHistory> GetContainerItemsHistoryList(JalrotorContainerType containerType, System.Guid id) {
            return base.Channel.GetContainerItemsHistoryList(containerType, id);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerItemHistory>> GetContainerItemsHistoryListAsync(JalrotorContainerType containerType, System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerItemsHistoryList(containerType, id));
        }
        
        public System.Collections.Generic.List<System.Guid> GetContainerInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetContainerInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetContainerInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerInvolvedOrganisationUnit(dataId));
        }
        
        public JalrotorContainerItem GetContainerItemWithSecretValue(System.Guid itemId, string reason, System.Nullable<JalrotorLogbookEvent> logbookEvent) {
            return base.Channel.GetContainerItemWithSecretValue(itemId, reason, logbookEvent);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> GetContainerItemWithSecretValueAsync(System.Guid itemId, string reason, System.Nullable<JalrotorLogbookEvent> logbookEvent) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerItemWithSecretValue(itemId, reason, logbookEvent));
        }
        
        public JalrotorContainerItem GetContainerItem(System.Guid itemId) {
            return base.Channel.GetContainerItem(itemId);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainerItem> GetContainerItemAsync(System.Guid itemId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerItem(itemId));
        }
        
        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter) {
            return base.Channel.GetContainerListFilter(containerType, defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ContainerListFilter> GetContainerListFilterAsync(JalrotorContainerType containerType, bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerListFilter(containerType, defaultFilter));
        }
        
        public ListFilter MatchListFilter(ListFilter filter, AlleRo.JalrotorEntityObjectType type) {
            return base.Channel.MatchListFilter(filter, type);
        }
        
        public System.Threading.Tasks.Task<ListFilter> MatchListFilterAsync(ListFilter filter, AlleRo.JalrotorEntityObjectType type) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.MatchListFilter(filter, type));
        }
        
        public System.IO.Stream GetContainerFile(System.Guid containerId) {
            return base.Channel.GetContainerFile(containerId);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetContainerFileAsync(System.Guid containerId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerFile(containerId));
        }
        
        public System.Collections.Generic.List<ContainerBrowserSsoData> GetContainerBrowserSsoList(bool getContainersWithoutUrl) {
            return base.Channel.GetContainerBrowserSsoList(getContainersWithoutUrl);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<ContainerBrowserSsoData>> GetContainerBrowserSsoListAsync(bool getContainersWithoutUrl) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerBrowserSsoList(getContainersWithoutUrl));
        }
        
        public void ExportFomulars() {
            base.Channel.ExportFomulars();
        }
        
        public System.Threading.Tasks.Task ExportFomularsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ExportFomulars());
        }
        
        public System.Collections.Generic.List<JalrotorContainerInfoField> GetContainerInfoFields(JalrotorContainer container, JalrotorContainer baseContainer) {
            return base.Channel.GetContainerInfoFields(container, baseContainer);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainerInfoField>> GetContainerInfoFieldsAsync(JalrotorContainer container, JalrotorContainer baseContainer) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetContainerInfoFields(container, baseContainer));
        }
        
        public System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> GetPasswordApplicationInfo(System.Nullable<System.Guid> passwordId) {
            return base.Channel.GetPasswordApplicationInfo(passwordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>>> GetPasswordApplicationInfoAsync(System.Nullable<System.Guid> passwordId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswordApplicationInfo(passwordId));
        }
        
        public System.Collections.Generic.List<JalrotorContainer> GetPossiblePasswordsForInfo(string name, string url, bool urlIsRegex) {
            return base.Channel.GetPossiblePasswordsForInfo(name, url, urlIsRegex);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorContainer>> GetPossiblePasswordsForInfoAsync(string name, string url, bool urlIsRegex) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPossiblePasswordsForInfo(name, url, urlIsRegex));
        }
        
        public JalrotorContainer AddContainerV2(JalrotorContainer container, System.Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo) {
            return base.Channel.AddContainerV2(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> AddContainerV2Async(JalrotorContainer container, System.Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddContainerV2(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo));
        }
        
        public JalrotorContainer DuplicatePassword(JalrotorContainer password, DuplicatePasswordOptions options) {
            return base.Channel.DuplicatePassword(password, options);
        }
        
        public System.Threading.Tasks.Task<JalrotorContainer> DuplicatePasswordAsync(JalrotorContainer password, DuplicatePasswordOptions options) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DuplicatePassword(password, options));
        }
        
        public void ValidatePasswordDuplicatePossible(System.Guid id) {
            base.Channel.ValidatePasswordDuplicatePossible(id);
        }
        
        public System.Threading.Tasks.Task ValidatePasswordDuplicatePossibleAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ValidatePasswordDuplicatePossible(id));
        }
        
        public int GetRecordsCount(AlleRo.JalrotorEntityObjectType objectType, ListFilter filter) {
            return base.Channel.GetRecordsCount(objectType, filter);
        }
        
        public System.Threading.Tasks.Task<int> GetRecordsCountAsync(AlleRo.JalrotorEntityObjectType objectType, ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetRecordsCount(objectType, filter));
        }
        
        public CorruptedPasswordErrorInfo GetErrorInfoCorruptedPasswordsForCurrendUser() {
            return base.Channel.GetErrorInfoCorruptedPasswordsForCurrendUser();
        }
        
        public System.Threading.Tasks.Task<CorruptedPasswordErrorInfo> GetErrorInfoCorruptedPasswordsForCurrendUserAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetErrorInfoCorruptedPasswordsForCurrendUser());
        }
        
        public JalrotorDataBinding MoveData(System.Guid dataId, System.Nullable<System.Guid> organisationUnitId) {
            return base.Channel.MoveData(dataId, organisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataBinding> MoveDataAsync(System.Guid dataId, System.Nullable<System.Guid> organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.MoveData(dataId, organisationUnitId));
        }
        
        public JalrotorOldAppMatching GetOldAppMatching(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatching(dataId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorOldAppMatching> GetOldAppMatchingAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOldAppMatching(dataId, dataType));
        }
        
        public void UpdateOldAppMatchingUuid(System.Guid matchingId, System.Guid uuid) {
            base.Channel.UpdateOldAppMatchingUuid(matchingId, uuid);
        }
        
        public System.Threading.Tasks.Task UpdateOldAppMatchingUuidAsync(System.Guid matchingId, System.Guid uuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOldAppMatchingUuid(matchingId, uuid));
        }
        
        public JalrotorOldAppMatching GetOldAppMatchingFromPsrId(int psrId, AlleRo.JalrotorEntityObjectType dataType) {
            return base.Channel.GetOldAppMatchingFromPsrId(psrId, dataType);
        }
        
        public System.Threading.Tasks.Task<JalrotorOldAppMatching> GetOldAppMatchingFromPsrIdAsync(int psrId, AlleRo.JalrotorEntityObjectType dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOldAppMatchingFromPsrId(psrId, dataType));
        }
        
        public void UpdateOldAppMatchingAdditionalData(System.Guid matchingId, string additionalData) {
            base.Channel.UpdateOldAppMatchingAdditionalData(matchingId, additionalData);
        }
        
        public System.Threading.Tasks.Task UpdateOldAppMatchingAdditionalDataAsync(System.Guid matchingId, string additionalData) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOldAppMatchingAdditionalData(matchingId, additionalData));
        }
        
        public JalrotorPolicy AddPolicy(JalrotorPolicy policy) {
            return base.Channel.AddPolicy(policy);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> AddPolicyAsync(JalrotorPolicy policy) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddPolicy(policy));
        }
        
        public void UpdatePolicy(JalrotorPolicy policy) {
            base.Channel.UpdatePolicy(policy);
        }
        
        public System.Threading.Tasks.Task UpdatePolicyAsync(JalrotorPolicy policy) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdatePolicy(policy));
        }
        
        public void DeletePolicy(JalrotorPolicy policy) {
            base.Channel.DeletePolicy(policy);
        }
        
        public System.Threading.Tasks.Task DeletePolicyAsync(JalrotorPolicy policy) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeletePolicy(policy));
        }
        
        public void SetCategoryPolicy(JalrotorPolicyCategory category, System.Guid policyId) {
            base.Channel.SetCategoryPolicy(category, policyId);
        }
        
        public System.Threading.Tasks.Task SetCategoryPolicyAsync(JalrotorPolicyCategory category, System.Guid policyId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetCategoryPolicy(category, policyId));
        }
        
        public JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category) {
            return base.Channel.GetCategoryPolicy(category);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> GetCategoryPolicyAsync(JalrotorPolicyCategory category) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCategoryPolicy(category));
        }
        
        public JalrotorPolicy GetPolicy(System.Guid policyId) {
            return base.Channel.GetPolicy(policyId);
        }
        
        public System.Threading.Tasks.Task<JalrotorPolicy> GetPolicyAsync(System.Guid policyId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPolicy(policyId));
        }
        
        public System.Collections.Generic.List<JalrotorPolicy> GetPolicies(int take) {
            return base.Channel.GetPolicies(take);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorPolicy>> GetPoliciesAsync(int take) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPolicies(take));
        }
        
        public JalrotorReportQueryConfig AddReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            return base.Channel.AddReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task<JalrotorReportQueryConfig> AddReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddReportQueryConfig(reportQueryConfig));
        }
        
        public void UpdateReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig) {
            base.Channel.UpdateReportQueryConfig(reportQueryConfig);
        }
        
        public System.Threading.Tasks.Task UpdateReportQueryConfigAsync(JalrotorReportQueryConfig reportQueryConfig) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateReportQueryConfig(reportQueryConfig));
        }
        
        public JalrotorApplicationRecord AddApplicationRecord(System.Guid applicationId) {
            return base.Channel.AddApplicationRecord(applicationId);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplicationRecord> AddApplicationRecordAsync(System.Guid applicationId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddApplicationRecord(applicationId));
        }
        
        public void AddApplicationRecordData(System.Guid applicationRecordId, byte[] image) {
            base.Channel.AddApplicationRecordData(applicationRecordId, image);
        }
        
        public System.Threading.Tasks.Task AddApplicationRecordDataAsync(System.Guid applicationRecordId, byte[] image) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddApplicationRecordData(applicationRecordId, image));
        }
        
        public System.Collections.Generic.List<JalrotorApplicationRecord> GetApplicationRecordList(System.Nullable<System.Guid> applicationId, System.Nullable<System.Guid> organisationUnitUserId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, System.Nullable<System.Guid> applicationRecordId) {
            return base.Channel.GetApplicationRecordList(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplicationRecord>> GetApplicationRecordListAsync(System.Nullable<System.Guid> applicationId, System.Nullable<System.Guid> organisationUnitUserId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, System.Nullable<System.Guid> applicationRecordId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationRecordList(applicationId, organisationUnitUserId, dateFrom, dateTo, applicationRecordId));
        }
        
        public System.Collections.Generic.List<JalrotorApplicationRecordData> GetApplicationRecordDatas(System.Guid applicationRecordId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo) {
            return base.Channel.GetApplicationRecordDatas(applicationRecordId, dateFrom, dateTo);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplicationRecordData>> GetApplicationRecordDatasAsync(System.Guid applicationRecordId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationRecordDatas(applicationRecordId, dateFrom, dateTo));
        }
        
        public System.Collections.Generic.List<System.DateTime> GetApplicationRecordDataTimeStamps(System.Guid applicationRecordId) {
            return base.Channel.GetApplicationRecordDataTimeStamps(applicationRecordId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.DateTime>> GetApplicationRecordDataTimeStampsAsync(System.Guid applicationRecordId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationRecordDataTimeStamps(applicationRecordId));
        }
        
        public JalrotorApplication GetApplication(System.Guid id) {
            return base.Channel.GetApplication(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> GetApplicationAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplication(id));
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetApplicationList(ListFilter filter) {
            return base.Channel.GetApplicationList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetApplicationListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetLinkedApplications(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType) {
            return base.Channel.GetLinkedApplications(applicationType, linkedWithType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetLinkedApplicationsAsync(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLinkedApplications(applicationType, linkedWithType));
        }
        
        public ListFilter GetApplicationListFilter(bool defaultFilter) {
            return base.Channel.GetApplicationListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetApplicationListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationListFilter(defaultFilter));
        }
        
        public System.Collections.Generic.List<System.Guid> GetApplicationInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetApplicationInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetApplicationInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetApplicationInvolvedOrganisationUnit(dataId));
        }
        
        public void DeleteApplicationRecord(System.Guid applicationRecordId) {
            base.Channel.DeleteApplicationRecord(applicationRecordId);
        }
        
        public System.Threading.Tasks.Task DeleteApplicationRecordAsync(System.Guid applicationRecordId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteApplicationRecord(applicationRecordId));
        }
        
        public System.Collections.Generic.List<JalrotorApplication> GetSamlApplicationsUsedByData(System.Guid dataId) {
            return base.Channel.GetSamlApplicationsUsedByData(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorApplication>> GetSamlApplicationsUsedByDataAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSamlApplicationsUsedByData(dataId));
        }
        
        public void StartBackup(string path, CurrentConnection connection) {
            base.Channel.StartBackup(path, connection);
        }
        
        public System.Threading.Tasks.Task StartBackupAsync(string path, CurrentConnection connection) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.StartBackup(path, connection));
        }
        
        public void StartRestore(string path, CurrentConnection connection) {
            base.Channel.StartRestore(path, connection);
        }
        
        public System.Threading.Tasks.Task StartRestoreAsync(string path, CurrentConnection connection) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.StartRestore(path, connection));
        }
        
        public void AddDataBinding(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, System.Guid parentId, AlleRo.JalrotorEntityObjectType parentType) {
            base.Channel.AddDataBinding(dataId, dataType, parentId, parentType);
        }
        
        public System.Threading.Tasks.Task AddDataBindingAsync(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, System.Guid parentId, AlleRo.JalrotorEntityObjectType parentType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddDataBinding(dataId, dataType, parentId, parentType));
        }
        
        public void RemoveDataBinding(System.Guid id, System.Guid parentId) {
            base.Channel.RemoveDataBinding(id, parentId);
        }
        
        public System.Threading.Tasks.Task RemoveDataBindingAsync(System.Guid id, System.Guid parentId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveDataBinding(id, parentId));
        }
        
        public void RemoveAllDataBinding(System.Guid id, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            base.Channel.RemoveAllDataBinding(id, parentType);
        }
        
        public System.Threading.Tasks.Task RemoveAllDataBindingAsync(System.Guid id, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RemoveAllDataBinding(id, parentType));
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByIdList(System.Collections.Generic.List<System.Guid> dataOrParentIds) {
            return base.Channel.GetDataBindingsByIdList(dataOrParentIds);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByIdListAsync(System.Collections.Generic.List<System.Guid> dataOrParentIds) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataBindingsByIdList(dataOrParentIds));
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingByData(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return base.Channel.GetDataBindingByData(dataId, parentType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingByDataAsync(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataBindingByData(dataId, parentType));
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParent(System.Guid parentId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType) {
            return base.Channel.GetDataBindingsByParent(parentId, dataType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByParentAsync(System.Guid parentId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataBindingsByParent(parentId, dataType));
        }
        
        public System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParentType(AlleRo.JalrotorEntityObjectType parentType) {
            return base.Channel.GetDataBindingsByParentType(parentType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataBinding>> GetDataBindingsByParentTypeAsync(AlleRo.JalrotorEntityObjectType parentType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataBindingsByParentType(parentType));
        }
        
        public JalrotorForwardingRule AddForwardingRule(JalrotorForwardingRule rule) {
            return base.Channel.AddForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task<JalrotorForwardingRule> AddForwardingRuleAsync(JalrotorForwardingRule rule) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddForwardingRule(rule));
        }
        
        public JalrotorForwardingRule UpdateForwardingRule(JalrotorForwardingRule rule) {
            return base.Channel.UpdateForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task<JalrotorForwardingRule> UpdateForwardingRuleAsync(JalrotorForwardingRule rule) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateForwardingRule(rule));
        }
        
        public void DeleteForwardingRule(JalrotorForwardingRule rule) {
            base.Channel.DeleteForwardingRule(rule);
        }
        
        public System.Threading.Tasks.Task DeleteForwardingRuleAsync(JalrotorForwardingRule rule) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteForwardingRule(rule));
        }
        
        public System.Collections.Generic.List<JalrotorForwardingRule> GetForwardingRuleList() {
            return base.Channel.GetForwardingRuleList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorForwardingRule>> GetForwardingRuleListAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetForwardingRuleList());
        }
        
        public System.Collections.Generic.List<JalrotorLoginLock> GetLoginLockList() {
            return base.Channel.GetLoginLockList();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLoginLock>> GetLoginLockListAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetLoginLockList());
        }
        
        public System.Collections.Generic.List<JalrotorLoginLock> GetUserLoginLocks(System.Guid userId) {
            return base.Channel.GetUserLoginLocks(userId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorLoginLock>> GetUserLoginLocksAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUserLoginLocks(userId));
        }
        
        public JalrotorLoginLock AddUserLoginLock(System.Guid userId) {
            return base.Channel.AddUserLoginLock(userId);
        }
        
        public System.Threading.Tasks.Task<JalrotorLoginLock> AddUserLoginLockAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddUserLoginLock(userId));
        }
        
        public JalrotorLoginLock AddLoginLock(JalrotorLoginLock loginLock) {
            return base.Channel.AddLoginLock(loginLock);
        }
        
        public System.Threading.Tasks.Task<JalrotorLoginLock> AddLoginLockAsync(JalrotorLoginLock loginLock) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddLoginLock(loginLock));
        }
        
        public void DeleteUserLoginLocks(System.Guid userId) {
            base.Channel.DeleteUserLoginLocks(userId);
        }
        
        public System.Threading.Tasks.Task DeleteUserLoginLocksAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteUserLoginLocks(userId));
        }
        
        public void DeleteClientLoginLocks(string clientIp) {
            base.Channel.DeleteClientLoginLocks(clientIp);
        }
        
        public System.Threading.Tasks.Task DeleteClientLoginLocksAsync(string clientIp) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteClientLoginLocks(clientIp));
        }
        
        public MiriTra.Management.PsrAuthConfig AddAuthenticatorConfig(System.Guid attachedToObjectId, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.AddAuthenticatorConfig(attachedToObjectId, objectType);
        }
        
        public System.Threading.Tasks.Task<MiriTra.Management.PsrAuthConfig> AddAuthenticatorConfigAsync(System.Guid attachedToObjectId, AlleRo.JalrotorEntityObjectType objectType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddAuthenticatorConfig(attachedToObjectId, objectType));
        }
        
        public void DeleteAuthenticator(MiriTra.Management.PsrAuthenticator auth, MiriTra.Management.PsrAuthConfig config) {
            base.Channel.DeleteAuthenticator(auth, config);
        }
        
        public System.Threading.Tasks.Task DeleteAuthenticatorAsync(MiriTra.Management.PsrAuthenticator auth, MiriTra.Management.PsrAuthConfig config) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteAuthenticator(auth, config));
        }
        
        public void DeleteAuthenticatorConfig(MiriTra.Management.PsrAuthConfig config) {
            base.Channel.DeleteAuthenticatorConfig(config);
        }
        
        public System.Threading.Tasks.Task DeleteAuthenticatorConfigAsync(MiriTra.Management.PsrAuthConfig config) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteAuthenticatorConfig(config));
        }
        
        public int GetAuthenticatorCount(MiriTra.Management.PsrAuthConfig psrConfig) {
            return base.Channel.GetAuthenticatorCount(psrConfig);
        }
        
        public System.Threading.Tasks.Task<int> GetAuthenticatorCountAsync(MiriTra.Management.PsrAuthConfig psrConfig) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetAuthenticatorCount(psrConfig));
        }
        
        public System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> GetAuthenticators(MiriTra.Management.PsrAuthConfig config) {
            return base.Channel.GetAuthenticators(config);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator>> GetAuthenticatorsAsync(MiriTra.Management.PsrAuthConfig config) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetAuthenticators(config));
        }
        
        public MiriTra.Management.PsrAuthConfig GetAuthenticatorConfig(JalrotorData attachedToObject, AlleRo.JalrotorEntityObjectType objectType) {
            return base.Channel.GetAuthenticatorConfig(attachedToObject, objectType);
        }
        
        public System.Threading.Tasks.Task<MiriTra.Management.PsrAuthConfig> GetAuthenticatorConfigAsync(JalrotorData attachedToObject, AlleRo.JalrotorEntityObjectType objectType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetAuthenticatorConfig(attachedToObject, objectType));
        }
        
        public string GetUserIdentityByOrganisationUnit(JalrotorOrganisationUnit user) {
            return base.Channel.GetUserIdentityByOrganisationUnit(user);
        }
        
        public System.Threading.Tasks.Task<string> GetUserIdentityByOrganisationUnitAsync(JalrotorOrganisationUnit user) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUserIdentityByOrganisationUnit(user));
        }
        
        public bool HasDeletionRights(System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> authenticators) {
            return base.Channel.HasDeletionRights(authenticators);
        }
        
        public System.Threading.Tasks.Task<bool> HasDeletionRightsAsync(System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> authenticators) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasDeletionRights(authenticators));
        }
        
        public System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersWithSecondFactorConfiguredByType(MiriTra.AuthTypes authType) {
            return base.Channel.GetUsersWithSecondFactorConfiguredByType(authType);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOrganisationUnitUser>> GetUsersWithSecondFactorConfiguredByTypeAsync(MiriTra.AuthTypes authType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetUsersWithSecondFactorConfiguredByType(authType));
        }
        
        public System.Collections.Generic.List<JalrotorOption> GetAllOusWithSecondFactorRequired() {
            return base.Channel.GetAllOusWithSecondFactorRequired();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOption>> GetAllOusWithSecondFactorRequiredAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetAllOusWithSecondFactorRequired());
        }
        
        public System.Guid GetFileHandle() {
            return base.Channel.GetFileHandle();
        }
        
        public System.Threading.Tasks.Task<System.Guid> GetFileHandleAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetFileHandle());
        }
        
        public void CloseFileHandle(System.Guid fileHanlde) {
            base.Channel.CloseFileHandle(fileHanlde);
        }
        
        public System.Threading.Tasks.Task CloseFileHandleAsync(System.Guid fileHanlde) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CloseFileHandle(fileHanlde));
        }
        
        public void UpoadFile(System.Guid fileHandle, byte[] data, int offset, int count) {
            base.Channel.UpoadFile(fileHandle, data, offset, count);
        }
        
        public System.Threading.Tasks.Task UpoadFileAsync(System.Guid fileHandle, byte[] data, int offset, int count) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpoadFile(fileHandle, data, offset, count));
        }
        
        public void UpdateStringOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateStringOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateStringOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateStringOption(name, category, group, value, dataId));
        }
        
        public void UpdateSignedOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateSignedOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateSignedOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateSignedOption(name, category, group, value, dataId));
        }
        
        public void UpdatePasswordOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdatePasswordOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdatePasswordOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdatePasswordOption(name, category, group, value, dataId));
        }
        
        public void UpdateIntegerOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateIntegerOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateIntegerOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateIntegerOption(name, category, group, value, dataId));
        }
        
        public void UpdateDoubleOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDoubleOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDoubleOptionAsync(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDoubleOption(name, category, group, value, dataId));
        }
        
        public void UpdateDateTimeOption(string name, string category, JalrotorOptionGroup group, System.DateTime value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDateTimeOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDateTimeOptionAsync(string name, string category, JalrotorOptionGroup group, System.DateTime value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDateTimeOption(name, category, group, value, dataId));
        }
        
        public void UpdateBooleanOption(string name, string category, JalrotorOptionGroup group, bool value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateBooleanOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateBooleanOptionAsync(string name, string category, JalrotorOptionGroup group, bool value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateBooleanOption(name, category, group, value, dataId));
        }
        
        public void UpdateListOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateListOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateListOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateListOption(name, category, group, value, dataId));
        }
        
        public void UpdateFileOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateFileOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateFileOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateFileOption(name, category, group, value, dataId));
        }
        
        public void UpdateFolderOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateFolderOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateFolderOptionAsync(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateFolderOption(name, category, group, value, dataId));
        }
        
        public void UpdateTimeOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateTimeOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateTimeOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateTimeOption(name, category, group, value, dataId));
        }
        
        public void UpdateIntegerExtOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateIntegerExtOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateIntegerExtOptionAsync(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateIntegerExtOption(name, category, group, value, dataId));
        }
        
        public void UpdateDoubleExtOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateDoubleExtOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateDoubleExtOptionAsync(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDoubleExtOption(name, category, group, value, dataId));
        }
        
        public void UpdateGlobalEncryptedOption(string name, string category, JalrotorOptionGroup group, byte[] value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateGlobalEncryptedOption(name, category, group, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateGlobalEncryptedOptionAsync(string name, string category, JalrotorOptionGroup group, byte[] value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateGlobalEncryptedOption(name, category, group, value, dataId));
        }
        
        public void UpdateCollectionOption(string name, string collection, string value, System.Nullable<System.Guid> dataId) {
            base.Channel.UpdateCollectionOption(name, collection, value, dataId);
        }
        
        public System.Threading.Tasks.Task UpdateCollectionOptionAsync(string name, string collection, string value, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateCollectionOption(name, collection, value, dataId));
        }
        
        public JalrotorOption GetOption(string name, JalrotorData data) {
            return base.Channel.GetOption(name, data);
        }
        
        public System.Threading.Tasks.Task<JalrotorOption> GetOptionAsync(string name, JalrotorData data) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOption(name, data));
        }
        
        public System.Collections.Generic.List<JalrotorOption> GetOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, JalrotorData data) {
            return base.Channel.GetOptions(groups, data);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorOption>> GetOptionsAsync(System.Collections.Generic.List<JalrotorOptionGroup> groups, JalrotorData data) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOptions(groups, data));
        }
        
        public JalrotorOptionString GetCollectionOption(string name, string collection) {
            return base.Channel.GetCollectionOption(name, collection);
        }
        
        public System.Threading.Tasks.Task<JalrotorOptionString> GetCollectionOptionAsync(string name, string collection) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCollectionOption(name, collection));
        }
        
        public System.Collections.Generic.List<string> GetCollectionOptionList(string collection) {
            return base.Channel.GetCollectionOptionList(collection);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetCollectionOptionListAsync(string collection) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCollectionOptionList(collection));
        }
        
        public void DeleteOption(string name, System.Nullable<System.Guid> dataId) {
            base.Channel.DeleteOption(name, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteOptionAsync(string name, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOption(name, dataId));
        }
        
        public void DeleteCollectionOption(string name, string collection, System.Nullable<System.Guid> dataId) {
            base.Channel.DeleteCollectionOption(name, collection, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteCollectionOptionAsync(string name, string collection, System.Nullable<System.Guid> dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteCollectionOption(name, collection, dataId));
        }
        
        public void DeleteDataOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, System.Guid dataId) {
            base.Channel.DeleteDataOptions(groups, dataId);
        }
        
        public System.Threading.Tasks.Task DeleteDataOptionsAsync(System.Collections.Generic.List<JalrotorOptionGroup> groups, System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteDataOptions(groups, dataId));
        }
        
        public void CreateDefaultOptions(bool resetDefaultUserRights) {
            base.Channel.CreateDefaultOptions(resetDefaultUserRights);
        }
        
        public System.Threading.Tasks.Task CreateDefaultOptionsAsync(bool resetDefaultUserRights) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateDefaultOptions(resetDefaultUserRights));
        }
        
        public void CreateDefaultUserRightsAdmin(System.Guid userId) {
            base.Channel.CreateDefaultUserRightsAdmin(userId);
        }
        
        public System.Threading.Tasks.Task CreateDefaultUserRightsAdminAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateDefaultUserRightsAdmin(userId));
        }
        
        public bool HasGroupSecurityLevel(JalrotorOptionGroup group) {
            return base.Channel.HasGroupSecurityLevel(group);
        }
        
        public System.Threading.Tasks.Task<bool> HasGroupSecurityLevelAsync(JalrotorOptionGroup group) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.HasGroupSecurityLevel(group));
        }
        
        public bool IsDatabaseAdminById(System.Guid dataId) {
            return base.Channel.IsDatabaseAdminById(dataId);
        }
        
        public System.Threading.Tasks.Task<bool> IsDatabaseAdminByIdAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.IsDatabaseAdminById(dataId));
        }
        
        public bool IsDatabaseAdminByData(JalrotorData data) {
            return base.Channel.IsDatabaseAdminByData(data);
        }
        
        public System.Threading.Tasks.Task<bool> IsDatabaseAdminByDataAsync(JalrotorData data) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.IsDatabaseAdminByData(data));
        }
        
        public int GetOrganisationUnitUserCount() {
            return base.Channel.GetOrganisationUnitUserCount();
        }
        
        public System.Threading.Tasks.Task<int> GetOrganisationUnitUserCountAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUserCount());
        }
        
        public JalrotorOrganisationUnitGroup AddOrganisationUnitGroup(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitGroup(group, publicKey, encryptedGroupPrivateKey, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitGroup> AddOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddOrganisationUnitGroup(group, publicKey, encryptedGroupPrivateKey, parentOrganisationUnitId));
        }
        
        public void UpdateOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            base.Channel.UpdateOrganisationUnitGroup(organisationUnitGroup);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOrganisationUnitGroup(organisationUnitGroup));
        }
        
        public void DeleteOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            base.Channel.DeleteOrganisationUnitGroup(organisationUnitGroup);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitGroupAsync(JalrotorOrganisationUnitGroup organisationUnitGroup) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOrganisationUnitGroup(organisationUnitGroup));
        }
        
        public JalrotorOrganisationUnitUser AddOrganisationUnitUser(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddOrganisationUnitUser(user, userPasswordHash, userPasswordSalt, publicKey, encryptedUserPrivateKey, encryptedCurrentUserPrivateKey, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> AddOrganisationUnitUserAsync(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddOrganisationUnitUser(user, userPasswordHash, userPasswordSalt, publicKey, encryptedUserPrivateKey, encryptedCurrentUserPrivateKey, parentOrganisationUnitId));
        }
        
        public JalrotorOrganisationUnitUser ImportUser(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations) {
            return base.Channel.ImportUser(user, passwordInformations);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> ImportUserAsync(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ImportUser(user, passwordInformations));
        }
        
        public void ChangeOrganisationUnitUserPassword(System.Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey) {
            base.Channel.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey);
        }
        
        public System.Threading.Tasks.Task ChangeOrganisationUnitUserPasswordAsync(System.Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey));
        }
        
        public void ResetSecondFactor(System.Guid userId) {
            base.Channel.ResetSecondFactor(userId);
        }
        
        public System.Threading.Tasks.Task ResetSecondFactorAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ResetSecondFactor(userId));
        }
        
        public System.Nullable<System.Guid> GetOrganisationUnitUserGuid(string username) {
            return base.Channel.GetOrganisationUnitUserGuid(username);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> GetOrganisationUnitUserGuidAsync(string username) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUserGuid(username));
        }
        
        public byte[] GetCurrentOrganisationUnitUserSalt() {
            return base.Channel.GetCurrentOrganisationUnitUserSalt();
        }
        
        public System.Threading.Tasks.Task<byte[]> GetCurrentOrganisationUnitUserSaltAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetCurrentOrganisationUnitUserSalt());
        }
        
        public System.IO.Stream GetOrganisationUnitImage(System.Guid id) {
            return base.Channel.GetOrganisationUnitImage(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetOrganisationUnitImageAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitImage(id));
        }
        
        public void UpdateOrganisationUnitImage(System.Guid id, System.Guid fileHandle) {
            base.Channel.UpdateOrganisationUnitImage(id, fileHandle);
        }
        
        public System.Threading.Tasks.Task UpdateOrganisationUnitImageAsync(System.Guid id, System.Guid fileHandle) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateOrganisationUnitImage(id, fileHandle));
        }
        
        public void DeleteOrganisationUnitImage(System.Guid id) {
            base.Channel.DeleteOrganisationUnitImage(id);
        }
        
        public System.Threading.Tasks.Task DeleteOrganisationUnitImageAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteOrganisationUnitImage(id));
        }
        
        public JalrotorOrganisationUnitUser GetOrganisationUnitUserByName(string username) {
            return base.Channel.GetOrganisationUnitUserByName(username);
        }
        
        public System.Threading.Tasks.Task<JalrotorOrganisationUnitUser> GetOrganisationUnitUserByNameAsync(string username) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOrganisationUnitUserByName(username));
        }
        
        public JalrotorActiveDirectoryProfile AddActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            return base.Channel.AddActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryProfile> AddActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddActiveDirectoryProfile(profile));
        }
        
        public void UpdateActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            base.Channel.UpdateActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task UpdateActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateActiveDirectoryProfile(profile));
        }
        
        public void DeleteActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile) {
            base.Channel.DeleteActiveDirectoryProfile(profile);
        }
        
        public System.Threading.Tasks.Task DeleteActiveDirectoryProfileAsync(JalrotorActiveDirectoryProfile profile) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteActiveDirectoryProfile(profile));
        }
        
        public bool CheckActiveDirectoryConnection(System.Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword) {
            return base.Channel.CheckActiveDirectoryConnection(profileId, domainName, userName, useSsl, userPassword);
        }
        
        public System.Threading.Tasks.Task<bool> CheckActiveDirectoryConnectionAsync(System.Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CheckActiveDirectoryConnection(profileId, domainName, userName, useSsl, userPassword));
        }
        
        public bool CheckCurrentActiveDirectoryCredentials(byte[] encryptedPassword) {
            return base.Channel.CheckCurrentActiveDirectoryCredentials(encryptedPassword);
        }
        
        public System.Threading.Tasks.Task<bool> CheckCurrentActiveDirectoryCredentialsAsync(byte[] encryptedPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CheckCurrentActiveDirectoryCredentials(encryptedPassword));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter) {
            return base.Channel.GetActiveDirectoryProfileList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryProfile>> GetActiveDirectoryProfileListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryProfileList(filter));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetSpecificActiveDirectoryElements(System.Guid profileId, System.Collections.Generic.List<System.Guid> objectGuids) {
            return base.Channel.GetSpecificActiveDirectoryElements(profileId, objectGuids);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetSpecificActiveDirectoryElementsAsync(System.Guid profileId, System.Collections.Generic.List<System.Guid> objectGuids) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSpecificActiveDirectoryElements(profileId, objectGuids));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryMembersOfGroup(System.Guid profileId, System.Guid objectGuid) {
            return base.Channel.GetActiveDirectoryMembersOfGroup(profileId, objectGuid);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryMembersOfGroupAsync(System.Guid profileId, System.Guid objectGuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryMembersOfGroup(profileId, objectGuid));
        }
        
        public JalrotorActiveDirectoryObject GetActiveDirectoryElement(System.Guid profileId, string elementName) {
            return base.Channel.GetActiveDirectoryElement(profileId, elementName);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryObject> GetActiveDirectoryElementAsync(System.Guid profileId, string elementName) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryElement(profileId, elementName));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryRootElements(System.Guid profileId, string cnFilter) {
            return base.Channel.GetActiveDirectoryRootElements(profileId, cnFilter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryRootElementsAsync(System.Guid profileId, string cnFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryRootElements(profileId, cnFilter));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryElementList(System.Guid profileId, string elementName, string search, bool fullSearch) {
            return base.Channel.GetActiveDirectoryElementList(profileId, elementName, search, fullSearch);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryObject>> GetActiveDirectoryElementListAsync(System.Guid profileId, string elementName, string search, bool fullSearch) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryElementList(profileId, elementName, search, fullSearch));
        }
        
        public System.Nullable<System.Guid> CreateActiveDirectoryUser(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string userName, string userPassword) {
            return base.Channel.CreateActiveDirectoryUser(profileId, parentDirectoryObjectGuid, userName, userPassword);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> CreateActiveDirectoryUserAsync(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string userName, string userPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateActiveDirectoryUser(profileId, parentDirectoryObjectGuid, userName, userPassword));
        }
        
        public System.Nullable<System.Guid> CreateActiveDirectoryOrganizationalUnit(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string organizationalUnitName) {
            return base.Channel.CreateActiveDirectoryOrganizationalUnit(profileId, parentDirectoryObjectGuid, organizationalUnitName);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<System.Guid>> CreateActiveDirectoryOrganizationalUnitAsync(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string organizationalUnitName) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateActiveDirectoryOrganizationalUnit(profileId, parentDirectoryObjectGuid, organizationalUnitName));
        }
        
        public void DeleteActiveDirectoryObject(System.Guid profileId, System.Guid directoryObjectGuid) {
            base.Channel.DeleteActiveDirectoryObject(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task DeleteActiveDirectoryObjectAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteActiveDirectoryObject(profileId, directoryObjectGuid));
        }
        
        public void SetProfilesLastRun() {
            base.Channel.SetProfilesLastRun();
        }
        
        public System.Threading.Tasks.Task SetProfilesLastRunAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetProfilesLastRun());
        }
        
        public void UpdatePassword(System.Guid profileId, System.Guid directoryObjectGuid, string userPassword) {
            base.Channel.UpdatePassword(profileId, directoryObjectGuid, userPassword);
        }
        
        public System.Threading.Tasks.Task UpdatePasswordAsync(System.Guid profileId, System.Guid directoryObjectGuid, string userPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdatePassword(profileId, directoryObjectGuid, userPassword));
        }
        
        public void AddPictureToActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid, System.Guid fileHandle) {
            base.Channel.AddPictureToActiveDirectoryUser(profileId, directoryObjectGuid, fileHandle);
        }
        
        public System.Threading.Tasks.Task AddPictureToActiveDirectoryUserAsync(System.Guid profileId, System.Guid directoryObjectGuid, System.Guid fileHandle) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddPictureToActiveDirectoryUser(profileId, directoryObjectGuid, fileHandle));
        }
        
        public System.IO.Stream GetActiveDirectoryObjectPicture(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryObjectPicture(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetActiveDirectoryObjectPictureAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryObjectPicture(profileId, directoryObjectGuid));
        }
        
        public JalrotorActiveDirectoryUser GetActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryUser(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryUser> GetActiveDirectoryUserAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryUser(profileId, directoryObjectGuid));
        }
        
        public JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(System.Guid profileId, System.Guid directoryObjectGuid) {
            return base.Channel.GetActiveDirectoryGroup(profileId, directoryObjectGuid);
        }
        
        public System.Threading.Tasks.Task<JalrotorActiveDirectoryGroup> GetActiveDirectoryGroupAsync(System.Guid profileId, System.Guid directoryObjectGuid) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryGroup(profileId, directoryObjectGuid));
        }
        
        public void ChangeActiveDirectoryDatasMasterKeyProfile(System.Guid dataId, System.Guid newProfileId) {
            base.Channel.ChangeActiveDirectoryDatasMasterKeyProfile(dataId, newProfileId);
        }
        
        public System.Threading.Tasks.Task ChangeActiveDirectoryDatasMasterKeyProfileAsync(System.Guid dataId, System.Guid newProfileId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ChangeActiveDirectoryDatasMasterKeyProfile(dataId, newProfileId));
        }
        
        public void ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(System.Guid dataId, System.Guid newProfileId) {
            base.Channel.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(dataId, newProfileId);
        }
        
        public System.Threading.Tasks.Task ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEndAsync(System.Guid dataId, System.Guid newProfileId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(dataId, newProfileId));
        }
        
        public void LegitimateProfileMasterKeyUserAndAdditionalLegitimates(System.Guid dataId) {
            base.Channel.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(dataId);
        }
        
        public System.Threading.Tasks.Task LegitimateProfileMasterKeyUserAndAdditionalLegitimatesAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(dataId));
        }
        
        public void GenerateActiveDirectorySummaryDetails(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo) {
            base.Channel.GenerateActiveDirectorySummaryDetails(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo);
        }
        
        public System.Threading.Tasks.Task GenerateActiveDirectorySummaryDetailsAsync(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GenerateActiveDirectorySummaryDetails(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo));
        }
        
        public System.Collections.Generic.List<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails(int tokenIdentity) {
            return base.Channel.GetActiveDirectorySummaryDetails(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorActiveDirectoryItem>> GetActiveDirectorySummaryDetailsAsync(int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectorySummaryDetails(tokenIdentity));
        }
        
        public void ImportActiveDirectory(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            base.Channel.ImportActiveDirectory(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task ImportActiveDirectoryAsync(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ImportActiveDirectory(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity));
        }
        
        public void SyncActiveDirectory(System.Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            base.Channel.SyncActiveDirectory(profileId, newUsersType, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task SyncActiveDirectoryAsync(System.Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SyncActiveDirectory(profileId, newUsersType, tokenIdentity));
        }
        
        public System.Collections.Generic.List<System.Guid> GetActiveDirectoryProfileInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetActiveDirectoryProfileInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetActiveDirectoryProfileInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryProfileInvolvedOrganisationUnit(dataId));
        }
        
        public void UnlockAllActiveDirectoryProfiles() {
            base.Channel.UnlockAllActiveDirectoryProfiles();
        }
        
        public System.Threading.Tasks.Task UnlockAllActiveDirectoryProfilesAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UnlockAllActiveDirectoryProfiles());
        }
        
        public ListFilter GetActiveDirectoryProfileListFilter(bool defaultFilter) {
            return base.Channel.GetActiveDirectoryProfileListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetActiveDirectoryProfileListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetActiveDirectoryProfileListFilter(defaultFilter));
        }
        
        public void CanImportIntoOu(System.Guid organisationUnitId) {
            base.Channel.CanImportIntoOu(organisationUnitId);
        }
        
        public System.Threading.Tasks.Task CanImportIntoOuAsync(System.Guid organisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CanImportIntoOu(organisationUnitId));
        }
        
        public bool IsProfileInMasterKeyMode(System.Guid profileId) {
            return base.Channel.IsProfileInMasterKeyMode(profileId);
        }
        
        public System.Threading.Tasks.Task<bool> IsProfileInMasterKeyModeAsync(System.Guid profileId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.IsProfileInMasterKeyMode(profileId));
        }
        
        public JalrotorDataImage GetDataImage(System.Guid id) {
            return base.Channel.GetDataImage(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> GetDataImageAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImage(id));
        }
        
        public System.Collections.Generic.List<JalrotorDataImage> GetDataImageList(ListFilter filter) {
            return base.Channel.GetDataImageList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataImage>> GetDataImageListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImageList(filter));
        }
        
        public ListFilter GetDataImageListFilter(bool defaultFilter) {
            return base.Channel.GetDataImageListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetDataImageListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImageListFilter(defaultFilter));
        }
        
        public System.Collections.Generic.List<JalrotorDataImage> GetChangedImagesSinceDate(System.DateTime date) {
            return base.Channel.GetChangedImagesSinceDate(date);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDataImage>> GetChangedImagesSinceDateAsync(System.DateTime date) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetChangedImagesSinceDate(date));
        }
        
        public System.Collections.Generic.List<System.Guid> GetChangedImageIdsSinceDate(System.DateTime date) {
            return base.Channel.GetChangedImageIdsSinceDate(date);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetChangedImageIdsSinceDateAsync(System.DateTime date) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetChangedImageIdsSinceDate(date));
        }
        
        public JalrotorDataImage AddDataImage(JalrotorDataImage dataImage) {
            return base.Channel.AddDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> AddDataImageAsync(JalrotorDataImage dataImage) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddDataImage(dataImage));
        }
        
        public JalrotorDataImage UpdateDataImage(JalrotorDataImage dataImage) {
            return base.Channel.UpdateDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> UpdateDataImageAsync(JalrotorDataImage dataImage) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateDataImage(dataImage));
        }
        
        public void DeleteDataImage(JalrotorDataImage dataImage) {
            base.Channel.DeleteDataImage(dataImage);
        }
        
        public System.Threading.Tasks.Task DeleteDataImageAsync(JalrotorDataImage dataImage) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteDataImage(dataImage));
        }
        
        public System.IO.Stream GetDataImageIcon(System.Guid id) {
            return base.Channel.GetDataImageIcon(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetDataImageIconAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImageIcon(id));
        }
        
        public System.IO.Stream GetDataImageLogo(System.Guid id) {
            return base.Channel.GetDataImageLogo(id);
        }
        
        public System.Threading.Tasks.Task<System.IO.Stream> GetDataImageLogoAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImageLogo(id));
        }
        
        public JalrotorDataImage GetDataImageByDataId(System.Guid dataId) {
            return base.Channel.GetDataImageByDataId(dataId);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> GetDataImageByDataIdAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDataImageByDataId(dataId));
        }
        
        public JalrotorDataImage SearchForDataImage(string searchValue, bool isUrl) {
            return base.Channel.SearchForDataImage(searchValue, isUrl);
        }
        
        public System.Threading.Tasks.Task<JalrotorDataImage> SearchForDataImageAsync(string searchValue, bool isUrl) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SearchForDataImage(searchValue, isUrl));
        }
        
        public System.Collections.Generic.List<JalrotorDiscoveredAccountSource> GetDiscoveredAccountSources(ListFilter filter) {
            return base.Channel.GetDiscoveredAccountSources(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorDiscoveredAccountSource>> GetDiscoveredAccountSourcesAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDiscoveredAccountSources(filter));
        }
        
        public DiscoveredResultSet RunDiscovery(DiscoveryStartArguments args) {
            return base.Channel.RunDiscovery(args);
        }
        
        public System.Threading.Tasks.Task<DiscoveredResultSet> RunDiscoveryAsync(DiscoveryStartArguments args) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.RunDiscovery(args));
        }
        
        public ListFilter GetDiscoveryListFilter(bool defaultFilter) {
            return base.Channel.GetDiscoveryListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetDiscoveryListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDiscoveryListFilter(defaultFilter));
        }
        
        public System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(System.Collections.Generic.List<System.Guid> discoveredIds, System.Nullable<System.Guid> taskId) {
            return base.Channel.GetDiscoveredContainersAndConnectedData(discoveredIds, taskId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo>> GetDiscoveredContainersAndConnectedDataAsync(System.Collections.Generic.List<System.Guid> discoveredIds, System.Nullable<System.Guid> taskId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDiscoveredContainersAndConnectedData(discoveredIds, taskId));
        }
        
        public System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedDataByFilter(ListFilter filter) {
            return base.Channel.GetDiscoveredContainersAndConnectedDataByFilter(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo>> GetDiscoveredContainersAndConnectedDataByFilterAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetDiscoveredContainersAndConnectedDataByFilter(filter));
        }
        
        public void CreateDataFromResetConfig(ResetConfig config, int tokenIdentity) {
            base.Channel.CreateDataFromResetConfig(config, tokenIdentity);
        }
        
        public System.Threading.Tasks.Task CreateDataFromResetConfigAsync(ResetConfig config, int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateDataFromResetConfig(config, tokenIdentity));
        }
        
        public ResetCreationResult GetResetCreationResult(int tokenIdentity) {
            return base.Channel.GetResetCreationResult(tokenIdentity);
        }
        
        public System.Threading.Tasks.Task<ResetCreationResult> GetResetCreationResultAsync(int tokenIdentity) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetResetCreationResult(tokenIdentity));
        }
        
        public void DeleteDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            base.Channel.DeleteDiscoveredContainers(discoveredContainerIds);
        }
        
        public System.Threading.Tasks.Task DeleteDiscoveredContainersAsync(System.Collections.Generic.List<System.Guid> discoveredContainerIds) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteDiscoveredContainers(discoveredContainerIds));
        }
        
        public bool TestActiveDirectoryConnection(string domainName, string userName, byte[] userPassword) {
            return base.Channel.TestActiveDirectoryConnection(domainName, userName, userPassword);
        }
        
        public System.Threading.Tasks.Task<bool> TestActiveDirectoryConnectionAsync(string domainName, string userName, byte[] userPassword) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.TestActiveDirectoryConnection(domainName, userName, userPassword));
        }
        
        public void SetEmailVerification(string email, string payload, string signature, string nonce) {
            base.Channel.SetEmailVerification(email, payload, signature, nonce);
        }
        
        public System.Threading.Tasks.Task SetEmailVerificationAsync(string email, string payload, string signature, string nonce) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetEmailVerification(email, payload, signature, nonce));
        }
        
        public void CheckEmailVerification(System.Guid userId) {
            base.Channel.CheckEmailVerification(userId);
        }
        
        public System.Threading.Tasks.Task CheckEmailVerificationAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CheckEmailVerification(userId));
        }
        
        public void StartEmailVerification(System.Guid userId) {
            base.Channel.StartEmailVerification(userId);
        }
        
        public System.Threading.Tasks.Task StartEmailVerificationAsync(System.Guid userId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.StartEmailVerification(userId));
        }
        
        public System.Collections.Generic.Dictionary<System.Version, string> GetReleaseVersions() {
            return base.Channel.GetReleaseVersions();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Version, string>> GetReleaseVersionsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetReleaseVersions());
        }
        
        public System.Collections.Generic.List<OptionChange> GetOptionChanges() {
            return base.Channel.GetOptionChanges();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<OptionChange>> GetOptionChangesAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetOptionChanges());
        }
        
        public JalrotorPasswordReset AddPasswordReset(JalrotorPasswordReset reset, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddPasswordReset(reset, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> AddPasswordResetAsync(JalrotorPasswordReset reset, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddPasswordReset(reset, parentOrganisationUnitId));
        }
        
        public JalrotorPasswordReset UpdatePasswordReset(JalrotorPasswordReset reset) {
            return base.Channel.UpdatePasswordReset(reset);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> UpdatePasswordResetAsync(JalrotorPasswordReset reset) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdatePasswordReset(reset));
        }
        
        public void DeletePasswordReset(System.Guid resetId) {
            base.Channel.DeletePasswordReset(resetId);
        }
        
        public System.Threading.Tasks.Task DeletePasswordResetAsync(System.Guid resetId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeletePasswordReset(resetId));
        }
        
        public JalrotorPasswordReset GetPasswordReset(System.Guid id) {
            return base.Channel.GetPasswordReset(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorPasswordReset> GetPasswordResetAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswordReset(id));
        }
        
        public System.Collections.Generic.List<JalrotorPasswordReset> GetPasswortResetList(ListFilter filter) {
            return base.Channel.GetPasswortResetList(filter);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorPasswordReset>> GetPasswortResetListAsync(ListFilter filter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswortResetList(filter));
        }
        
        public System.Collections.Generic.List<System.Guid> GetPasswordResetInvolvedOrganisationUnit(System.Guid dataId) {
            return base.Channel.GetPasswordResetInvolvedOrganisationUnit(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetPasswordResetInvolvedOrganisationUnitAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswordResetInvolvedOrganisationUnit(dataId));
        }
        
        public ListFilter GetPasswordResetListFilter(bool defaultFilter) {
            return base.Channel.GetPasswordResetListFilter(defaultFilter);
        }
        
        public System.Threading.Tasks.Task<ListFilter> GetPasswordResetListFilterAsync(bool defaultFilter) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswordResetListFilter(defaultFilter));
        }
        
        public void ExecuteResets(System.Collections.Generic.List<System.Guid> resetIds) {
            base.Channel.ExecuteResets(resetIds);
        }
        
        public System.Threading.Tasks.Task ExecuteResetsAsync(System.Collections.Generic.List<System.Guid> resetIds) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ExecuteResets(resetIds));
        }
        
        public JalrotorCredentialCheck CheckCredentialsWithReset(System.Guid containerId, System.Guid resetId) {
            return base.Channel.CheckCredentialsWithReset(containerId, resetId);
        }
        
        public System.Threading.Tasks.Task<JalrotorCredentialCheck> CheckCredentialsWithResetAsync(System.Guid containerId, System.Guid resetId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CheckCredentialsWithReset(containerId, resetId));
        }
        
        public System.Collections.Generic.List<System.Guid> GetPasswordResetsForConnectedPassword(System.Guid containerId) {
            return base.Channel.GetPasswordResetsForConnectedPassword(containerId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> GetPasswordResetsForConnectedPasswordAsync(System.Guid containerId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPasswordResetsForConnectedPassword(containerId));
        }
        
        public void ResetCredentialCheck(System.Guid containerId) {
            base.Channel.ResetCredentialCheck(containerId);
        }
        
        public System.Threading.Tasks.Task ResetCredentialCheckAsync(System.Guid containerId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ResetCredentialCheck(containerId));
        }
        
        public System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasksByDataId(System.Guid dataId) {
            return base.Channel.GetPendingDataRightTasksByDataId(dataId);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PendingDataRightTask>> GetPendingDataRightTasksByDataIdAsync(System.Guid dataId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPendingDataRightTasksByDataId(dataId));
        }
        
        public void ResolvePendingDataRightTasks(ResolvePendingDataRightTasksRequest request) {
            base.Channel.ResolvePendingDataRightTasks(request);
        }
        
        public System.Threading.Tasks.Task ResolvePendingDataRightTasksAsync(ResolvePendingDataRightTasksRequest request) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ResolvePendingDataRightTasks(request));
        }
        
        public System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasks() {
            return base.Channel.GetPendingDataRightTasks();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PendingDataRightTask>> GetPendingDataRightTasksAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPendingDataRightTasks());
        }
        
        public JalrotorServerKey CreateServerKey(string keyName, System.Nullable<ServerKeyType> keyType) {
            return base.Channel.CreateServerKey(keyName, keyType);
        }
        
        public System.Threading.Tasks.Task<JalrotorServerKey> CreateServerKeyAsync(string keyName, System.Nullable<ServerKeyType> keyType) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CreateServerKey(keyName, keyType));
        }
        
        public void DeleteServerKey(System.Guid keyId) {
            base.Channel.DeleteServerKey(keyId);
        }
        
        public System.Threading.Tasks.Task DeleteServerKeyAsync(System.Guid keyId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteServerKey(keyId));
        }
        
        public JalrotorServerKey GetServerKey(System.Guid id) {
            return base.Channel.GetServerKey(id);
        }
        
        public System.Threading.Tasks.Task<JalrotorServerKey> GetServerKeyAsync(System.Guid id) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetServerKey(id));
        }
        
        public void SetPkcs11Settings(ServerKeyPkcs11Settings settings) {
            base.Channel.SetPkcs11Settings(settings);
        }
        
        public System.Threading.Tasks.Task SetPkcs11SettingsAsync(ServerKeyPkcs11Settings settings) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetPkcs11Settings(settings));
        }
        
        public ServerKeyPkcs11Settings GetPkcs11Settings() {
            return base.Channel.GetPkcs11Settings();
        }
        
        public System.Threading.Tasks.Task<ServerKeyPkcs11Settings> GetPkcs11SettingsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetPkcs11Settings());
        }
        
        public string ForkSession() {
            return base.Channel.ForkSession();
        }
        
        public System.Threading.Tasks.Task<string> ForkSessionAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.ForkSession());
        }
        
        public void SetCurrentConnection(CurrentConnection currentConnection) {
            base.Channel.SetCurrentConnection(currentConnection);
        }
        
        public System.Threading.Tasks.Task SetCurrentConnectionAsync(CurrentConnection currentConnection) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.SetCurrentConnection(currentConnection));
        }
        
        public void CloseSession() {
            base.Channel.CloseSession();
        }
        
        public System.Threading.Tasks.Task CloseSessionAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.CloseSession());
        }
        
        public System.Collections.Generic.List<JalrotorSession> GetSessions() {
            return base.Channel.GetSessions();
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<JalrotorSession>> GetSessionsAsync() {
            return System.Threading.Tasks.Task.Run(() => base.Channel.GetSessions());
        }
        
        public JalrotorApplication AddApplication(JalrotorApplication application, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return base.Channel.AddApplication(application, parentOrganisationUnitId);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> AddApplicationAsync(JalrotorApplication application, System.Nullable<System.Guid> parentOrganisationUnitId) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.AddApplication(application, parentOrganisationUnitId));
        }
        
        public JalrotorApplication UpdateApplication(JalrotorApplication application) {
            return base.Channel.UpdateApplication(application);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> UpdateApplicationAsync(JalrotorApplication application) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.UpdateApplication(application));
        }
        
        public void DeleteApplication(JalrotorApplication application) {
            base.Channel.DeleteApplication(application);
        }
        
        public System.Threading.Tasks.Task DeleteApplicationAsync(JalrotorApplication application) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DeleteApplication(application));
        }
        
        public JalrotorApplication DuplicateApplication(System.Guid applicationId, string applicationName) {
            return base.Channel.DuplicateApplication(applicationId, applicationName);
        }
        
        public System.Threading.Tasks.Task<JalrotorApplication> DuplicateApplicationAsync(System.Guid applicationId, string applicationName) {
            return System.Threading.Tasks.Task.Run(() => base.Channel.DuplicateApplication(applicationId, applicationName));
        }
    }
}
