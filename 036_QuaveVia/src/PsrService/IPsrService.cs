namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PsrService.IPsrService")]
    public interface IPsrService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSeal", ReplyAction="http://tempuri.org/IPsrService/GetSealResponse")]
        JalrotorSeal GetSeal(System.Guid sealId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/BreakSeal", ReplyAction="http://tempuri.org/IPsrService/BreakSealResponse")]
        JalrotorSeal BreakSeal(System.Guid sealId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealKey", ReplyAction="http://tempuri.org/IPsrService/GetSealKeyResponse")]
        JalrotorSealKey GetSealKey(System.Guid sealKeyId, System.Guid legitimateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealCountByOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetSealCountByOrganisationUnitResponse")]
        int GetSealCountByOrganisationUnit(System.Guid orgaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteKeyReleasesForUser", ReplyAction="http://tempuri.org/IPsrService/DeleteKeyReleasesForUserResponse")]
        void DeleteKeyReleasesForUser(JalrotorSeal seal, System.Guid legitimateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealTemplateList", ReplyAction="http://tempuri.org/IPsrService/GetSealTemplateListResponse")]
        System.Collections.Generic.List<JalrotorSealTemplate> GetSealTemplateList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealTemplate", ReplyAction="http://tempuri.org/IPsrService/GetSealTemplateResponse")]
        JalrotorSealTemplate GetSealTemplate(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealTemplateListFilter", ReplyAction="http://tempuri.org/IPsrService/GetSealTemplateListFilterResponse")]
        ListFilter GetSealTemplateListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealTemplateInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetSealTemplateInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetSealTemplateInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealOpenType", ReplyAction="http://tempuri.org/IPsrService/GetSealOpenTypeResponse")]
        SealOpenType GetSealOpenType(JalrotorSeal seal, System.Guid dataId, System.Guid userId, bool ignoreSealKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasRelease", ReplyAction="http://tempuri.org/IPsrService/HasReleaseResponse")]
        bool HasRelease(JalrotorSeal seal, System.Guid legitimateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CanMultiBreak", ReplyAction="http://tempuri.org/IPsrService/CanMultiBreakResponse")]
        bool CanMultiBreak(System.Guid sealId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSealOverviewData", ReplyAction="http://tempuri.org/IPsrService/GetSealOverviewDataResponse")]
        SealOverviewData GetSealOverviewData(System.Guid sealId, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRightOptionNameForSystemTask", ReplyAction="http://tempuri.org/IPsrService/GetRightOptionNameForSystemTaskResponse")]
        string GetRightOptionNameForSystemTask(JalrotorSystemTaskType taskType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetNewSystemTask", ReplyAction="http://tempuri.org/IPsrService/GetNewSystemTaskResponse")]
        SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSystemTasksOfDiscoveredContainers", ReplyAction="http://tempuri.org/IPsrService/GetSystemTasksOfDiscoveredContainersResponse")]
        System.Collections.Generic.List<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddSystemTask", ReplyAction="http://tempuri.org/IPsrService/AddSystemTaskResponse")]
        SystemTaskBase AddSystemTask(SystemTaskBase task);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateSystemTask", ReplyAction="http://tempuri.org/IPsrService/UpdateSystemTaskResponse")]
        void UpdateSystemTask(SystemTaskBase task);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteSystemTask", ReplyAction="http://tempuri.org/IPsrService/DeleteSystemTaskResponse")]
        void DeleteSystemTask(SystemTaskBase task);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteSystemTasks", ReplyAction="http://tempuri.org/IPsrService/DeleteSystemTasksResponse")]
        void DeleteSystemTasks(System.Collections.Generic.List<System.Guid> taskIds, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSystemTaskList", ReplyAction="http://tempuri.org/IPsrService/GetSystemTaskListResponse")]
        System.Collections.Generic.List<SystemTaskBase> GetSystemTaskList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSystemTask", ReplyAction="http://tempuri.org/IPsrService/GetSystemTaskResponse")]
        SystemTaskBase GetSystemTask(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/QueueSystemTaskNow", ReplyAction="http://tempuri.org/IPsrService/QueueSystemTaskNowResponse")]
        void QueueSystemTaskNow(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSystemTaskInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetSystemTaskInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetSystemTaskInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddOrUpdateTag", ReplyAction="http://tempuri.org/IPsrService/AddOrUpdateTagResponse")]
        JalrotorTag AddOrUpdateTag(string name, string description, System.Nullable<int> color);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateTag", ReplyAction="http://tempuri.org/IPsrService/UpdateTagResponse")]
        void UpdateTag(JalrotorTag tag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteTag", ReplyAction="http://tempuri.org/IPsrService/DeleteTagResponse")]
        void DeleteTag(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTags", ReplyAction="http://tempuri.org/IPsrService/GetTagsResponse")]
        System.Collections.Generic.List<JalrotorTag> GetTags();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTagList", ReplyAction="http://tempuri.org/IPsrService/GetTagListResponse")]
        System.Collections.Generic.List<JalrotorTag> GetTagList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTagsFromTagIds", ReplyAction="http://tempuri.org/IPsrService/GetTagsFromTagIdsResponse")]
        System.Collections.Generic.List<JalrotorTag> GetTagsFromTagIds(System.Collections.Generic.List<System.Guid> tagIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTagListFilter", ReplyAction="http://tempuri.org/IPsrService/GetTagListFilterResponse")]
        ListFilter GetTagListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTagGlobalUsageInfo", ReplyAction="http://tempuri.org/IPsrService/GetTagGlobalUsageInfoResponse")]
        TagGlobalUsageInfo GetTagGlobalUsageInfo(System.Guid tagId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTagGlobalUsageInfos", ReplyAction="http://tempuri.org/IPsrService/GetTagGlobalUsageInfosResponse")]
        System.Collections.Generic.List<TagGlobalUsageInfo> GetTagGlobalUsageInfos(int take);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddTagToDatas", ReplyAction="http://tempuri.org/IPsrService/AddTagToDatasResponse")]
        void AddTagToDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveTagFromDatas", ReplyAction="http://tempuri.org/IPsrService/RemoveTagFromDatasResponse")]
        void RemoveTagFromDatas(System.Guid tagId, System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddDataTag", ReplyAction="http://tempuri.org/IPsrService/AddDataTagResponse")]
        void AddDataTag(System.Guid tagId, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveDataTag", ReplyAction="http://tempuri.org/IPsrService/RemoveDataTagResponse")]
        void RemoveDataTag(System.Guid tagId, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrentUserFavouriteDataIds", ReplyAction="http://tempuri.org/IPsrService/GetCurrentUserFavouriteDataIdsResponse")]
        System.Collections.Generic.List<System.Guid> GetCurrentUserFavouriteDataIds();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddDataFavorite", ReplyAction="http://tempuri.org/IPsrService/AddDataFavoriteResponse")]
        void AddDataFavorite(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDataFavorites", ReplyAction="http://tempuri.org/IPsrService/UpdateDataFavoritesResponse")]
        void UpdateDataFavorites(System.Collections.Generic.List<System.Guid> dataIds, System.Nullable<System.Guid> organisationUnitId, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddOrganisationUnitDataFavorite", ReplyAction="http://tempuri.org/IPsrService/AddOrganisationUnitDataFavoriteResponse")]
        void AddOrganisationUnitDataFavorite(System.Guid dataId, System.Guid organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveDataFavorite", ReplyAction="http://tempuri.org/IPsrService/RemoveDataFavoriteResponse")]
        void RemoveDataFavorite(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetDataTags", ReplyAction="http://tempuri.org/IPsrService/SetDataTagsResponse")]
        System.Collections.Generic.List<JalrotorDataTag> SetDataTags(System.Collections.Generic.List<JalrotorDataTag> dataTags, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetNotifyTriggerConfigMigration", ReplyAction="http://tempuri.org/IPsrService/SetNotifyTriggerConfigMigrationResponse")]
        void SetNotifyTriggerConfigMigration(NotifyTriggerReasons reason, System.Guid dataId, System.Guid organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetNotifyDataTriggerConfig", ReplyAction="http://tempuri.org/IPsrService/SetNotifyDataTriggerConfigResponse")]
        void SetNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetNotifyOuTriggerConfig", ReplyAction="http://tempuri.org/IPsrService/SetNotifyOuTriggerConfigResponse")]
        void SetNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType, System.Nullable<JalrotorNotifyTriggerType> overrideType, bool checkRights, System.Collections.Generic.List<NotifyTriggerConfigFilterObject> filterObjects);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetNotifyTriggerAlertsRead", ReplyAction="http://tempuri.org/IPsrService/SetNotifyTriggerAlertsReadResponse")]
        void SetNotifyTriggerAlertsRead(System.Collections.Generic.List<System.Guid> alertIds, bool read);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetNotifyTriggerAlertsReadByData", ReplyAction="http://tempuri.org/IPsrService/SetNotifyTriggerAlertsReadByDataResponse")]
        void SetNotifyTriggerAlertsReadByData(System.Guid dataId, bool read);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveNotifyDataTriggerConfig", ReplyAction="http://tempuri.org/IPsrService/RemoveNotifyDataTriggerConfigResponse")]
        void RemoveNotifyDataTriggerConfig(NotifyTriggerReasons reason, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveNotifyOuTriggerConfig", ReplyAction="http://tempuri.org/IPsrService/RemoveNotifyOuTriggerConfigResponse")]
        void RemoveNotifyOuTriggerConfig(NotifyTriggerReasons reason, System.Guid organisationUnitId, AlleRo.JalrotorEntityObjectType objectType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerConfigList", ReplyAction="http://tempuri.org/IPsrService/GetTriggerConfigListResponse")]
        System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerConfigList(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DataHasTriggerConfig", ReplyAction="http://tempuri.org/IPsrService/DataHasTriggerConfigResponse")]
        TriggerConfigResult DataHasTriggerConfig(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerObjektConfigList", ReplyAction="http://tempuri.org/IPsrService/GetTriggerObjektConfigListResponse")]
        System.Collections.Generic.List<JalrotorNotifyTriggerConfig> GetTriggerObjektConfigList(System.Guid triggerOrganisationUnitId, AlleRo.JalrotorEntityObjectType triggerObjectType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerAlerts", ReplyAction="http://tempuri.org/IPsrService/GetTriggerAlertsResponse")]
        System.Collections.Generic.List<JalrotorNotifyTriggerAlert> GetTriggerAlerts(ListFilter listFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerAlertAdditionalDatas", ReplyAction="http://tempuri.org/IPsrService/GetTriggerAlertAdditionalDatasResponse")]
        System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData> GetTriggerAlertAdditionalDatas(System.Guid alertId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerAlertInfoData", ReplyAction="http://tempuri.org/IPsrService/GetTriggerAlertInfoDataResponse")]
        TriggerInfoData GetTriggerAlertInfoData(System.Guid alertId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerListFilter", ReplyAction="http://tempuri.org/IPsrService/GetTriggerListFilterResponse")]
        ListFilter GetTriggerListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateDefaultTrigger", ReplyAction="http://tempuri.org/IPsrService/CreateDefaultTriggerResponse")]
        void CreateDefaultTrigger();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTriggerCount", ReplyAction="http://tempuri.org/IPsrService/GetTriggerCountResponse")]
        int GetTriggerCount(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddNotifyTriggerAlert", ReplyAction="http://tempuri.org/IPsrService/AddNotifyTriggerAlertResponse")]
        void AddNotifyTriggerAlert(NotifyTriggerReasons reason, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddNotifyTriggerAlertSealTemplateUse", ReplyAction="http://tempuri.org/IPsrService/AddNotifyTriggerAlertSealTemplateUseResponse")]
        void AddNotifyTriggerAlertSealTemplateUse(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLogbookEntry", ReplyAction="http://tempuri.org/IPsrService/AddLogbookEntryResponse")]
        void AddLogbookEntry(JalrotorLogbookEvent logbookEvent, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, string info);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLogbookEntryForContainer", ReplyAction="http://tempuri.org/IPsrService/AddLogbookEntryForContainerResponse")]
        void AddLogbookEntryForContainer(JalrotorLogbookEvent logbookEvent, System.Guid dataId, string info);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLogbookEntries", ReplyAction="http://tempuri.org/IPsrService/AddLogbookEntriesResponse")]
        void AddLogbookEntries(JalrotorLogbookEvent logbookEvent, System.Collections.Generic.List<System.Guid> dataIds, AlleRo.JalrotorEntityObjectType dataType, string info);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLogbookEntrys", ReplyAction="http://tempuri.org/IPsrService/GetLogbookEntrysResponse")]
        System.Collections.Generic.List<JalrotorLogbook> GetLogbookEntrys(ListFilter listFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLogbookChartItems", ReplyAction="http://tempuri.org/IPsrService/GetLogbookChartItemsResponse")]
        System.Collections.Generic.List<LogbookChartItem> GetLogbookChartItems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLogbookListFilter", ReplyAction="http://tempuri.org/IPsrService/GetLogbookListFilterResponse")]
        ListFilter GetLogbookListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/BulkImportLogbookEntries", ReplyAction="http://tempuri.org/IPsrService/BulkImportLogbookEntriesResponse")]
        void BulkImportLogbookEntries(System.Collections.Generic.List<BulkLogbookEntry> logbookEntries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLogbookCount", ReplyAction="http://tempuri.org/IPsrService/GetLogbookCountResponse")]
        int GetLogbookCount(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/WriteServerLogEntry", ReplyAction="http://tempuri.org/IPsrService/WriteServerLogEntryResponse")]
        void WriteServerLogEntry(string message, PrisaRio.EscalationLevels msgLevel, PrisaRio.PsrTraceCategories category);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SendEmailMessage", ReplyAction="http://tempuri.org/IPsrService/SendEmailMessageResponse")]
        void SendEmailMessage(string subject, string bodyText, bool isBodyHtml, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, byte[]>> attachements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/IsSmtpConfigured", ReplyAction="http://tempuri.org/IPsrService/IsSmtpConfiguredResponse")]
        bool IsSmtpConfigured();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/StartWebViewerExport", ReplyAction="http://tempuri.org/IPsrService/StartWebViewerExportResponse")]
        void StartWebViewerExport(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey, byte[] encryptedPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetFullWebViewer", ReplyAction="http://tempuri.org/IPsrService/GetFullWebViewerResponse")]
        string GetFullWebViewer(int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteReportQueryConfig", ReplyAction="http://tempuri.org/IPsrService/DeleteReportQueryConfigResponse")]
        void DeleteReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DuplicateReportQueryConfig", ReplyAction="http://tempuri.org/IPsrService/DuplicateReportQueryConfigResponse")]
        JalrotorReportQueryConfig DuplicateReportQueryConfig(System.Guid sourceReportQueryConfigId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetReportQueryConfig", ReplyAction="http://tempuri.org/IPsrService/GetReportQueryConfigResponse")]
        JalrotorReportQueryConfig GetReportQueryConfig(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetReportQueryConfigList", ReplyAction="http://tempuri.org/IPsrService/GetReportQueryConfigListResponse")]
        System.Collections.Generic.List<JalrotorReportQueryConfig> GetReportQueryConfigList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetReportQueryConfigInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetReportQueryConfigInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetReportQueryConfigInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GenerateReport", ReplyAction="http://tempuri.org/IPsrService/GenerateReportResponse")]
        ReportResult GenerateReport(JalrotorReportQueryConfig queryConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GenerateReportWithProgressToken", ReplyAction="http://tempuri.org/IPsrService/GenerateReportWithProgressTokenResponse")]
        void GenerateReportWithProgressToken(JalrotorReportQueryConfig queryConfig, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetReportResultFromToken", ReplyAction="http://tempuri.org/IPsrService/GetReportResultFromTokenResponse")]
        ReportResult GetReportResultFromToken(int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GeneratePasswordQualityReport", ReplyAction="http://tempuri.org/IPsrService/GeneratePasswordQualityReportResponse")]
        ReportResult GeneratePasswordQualityReport(JalrotorReportQueryConfig queryConfig, System.Collections.Generic.List<PasswortQualityInfo> passwordInfos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPossibleGroupingForReport", ReplyAction="http://tempuri.org/IPsrService/GetPossibleGroupingForReportResponse")]
        ReportTypeGrouping GetPossibleGroupingForReport(MtoReportTypes reportType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLegitimateDataRight", ReplyAction="http://tempuri.org/IPsrService/AddLegitimateDataRightResponse")]
        void AddLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/BulkLegitimateDataRight", ReplyAction="http://tempuri.org/IPsrService/BulkLegitimateDataRightResponse")]
        void BulkLegitimateDataRight(System.Collections.Generic.List<BulkDataRights> rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightKey", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightKeyResponse")]
        void UpdateLegitimateDataRightKey(System.Guid dataId, System.Guid legitimateId, byte[] rightKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRight", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightResponse")]
        void UpdateLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightValidDate", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightValidDateResponse")]
        void UpdateLegitimateDataRightValidDate(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.DateTime> validFrom, System.Nullable<System.DateTime> validTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateSealId", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateSealIdResponse")]
        void UpdateLegitimateSealId(System.Guid dataId, System.Guid legitimateId, System.Nullable<System.Guid> sealId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightOwnerRight", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightOwnerRightResponse")]
        void UpdateLegitimateDataRightOwnerRight(System.Guid dataId, System.Guid legitimateId, bool ownerRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightSecuredData", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightSecuredDataResponse")]
        void UpdateLegitimateDataRightSecuredData(System.Guid dataId, System.Guid legitimateId, bool secured);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateDataRight", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateDataRightResponse")]
        JalrotorDataRight GetLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateDataRightCheckRoles", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateDataRightCheckRolesResponse")]
        JalrotorDataRight GetLegitimateDataRightCheckRoles(System.Guid dataId, System.Guid legitimateId, Rights rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateByLegitimateId", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateByLegitimateIdResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateId(System.Guid legitimateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateByLegitimateIdPaged", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateByLegitimateIdPagedResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetLegitimateByLegitimateIdPaged(System.Guid legitimateId, int pageNum, int pageSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateByLegitimateIdCount", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateByLegitimateIdCountResponse")]
        int GetLegitimateByLegitimateIdCount(System.Guid legitimateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateDataRights", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateDataRightsResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRights(System.Guid dataId, bool checkRights, bool showDeletedNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetMultiLegitimateDataRights", ReplyAction="http://tempuri.org/IPsrService/GetMultiLegitimateDataRightsResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetMultiLegitimateDataRights(System.Collections.Generic.List<System.Guid> dataIds, bool checkRights, bool showDeletedNames);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateDataRightsWithoutDeleted", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateDataRightsWithoutDeletedResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLegitimateDataRightsWithTemporalRights", ReplyAction="http://tempuri.org/IPsrService/GetLegitimateDataRightsWithTemporalRightsResponse")]
        System.Collections.Generic.List<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(System.Guid dataId, System.DateTime validFrom, System.DateTime validTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrentConnectionDataRights", ReplyAction="http://tempuri.org/IPsrService/GetCurrentConnectionDataRightsResponse")]
        System.Nullable<Rights> GetCurrentConnectionDataRights(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveLegitimateDataRight", ReplyAction="http://tempuri.org/IPsrService/RemoveLegitimateDataRightResponse")]
        void RemoveLegitimateDataRight(System.Guid dataId, System.Guid legitimateId, Rights rights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveAllLegitimateDataRights", ReplyAction="http://tempuri.org/IPsrService/RemoveAllLegitimateDataRightsResponse")]
        System.Nullable<System.Guid> RemoveAllLegitimateDataRights(System.Guid dataId, bool allRights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRightListFilter", ReplyAction="http://tempuri.org/IPsrService/GetRightListFilterResponse")]
        ListFilter GetRightListFilter();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveCurrentConnectionDataRights", ReplyAction="http://tempuri.org/IPsrService/RemoveCurrentConnectionDataRightsResponse")]
        void RemoveCurrentConnectionDataRights();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RequestDataRight", ReplyAction="http://tempuri.org/IPsrService/RequestDataRightResponse")]
        void RequestDataRight(System.Guid dataId, AlleRo.JalrotorEntityObjectType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveCurrentOrganisationUnitFromRights", ReplyAction="http://tempuri.org/IPsrService/RemoveCurrentOrganisationUnitFromRightsResponse")]
        void RemoveCurrentOrganisationUnitFromRights(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/PublishDataRightUpdated", ReplyAction="http://tempuri.org/IPsrService/PublishDataRightUpdatedResponse")]
        void PublishDataRightUpdated(DataRightChangedEvent dataRightChange);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/LoadSealedRightsInDatas", ReplyAction="http://tempuri.org/IPsrService/LoadSealedRightsInDatasResponse")]
        System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> LoadSealedRightsInDatas(System.Collections.Generic.List<System.Tuple<System.Guid, AlleRo.JalrotorEntityObjectType>> data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddTemplateGroup", ReplyAction="http://tempuri.org/IPsrService/AddTemplateGroupResponse")]
        JalrotorTemplateGroup AddTemplateGroup(JalrotorTemplateGroup group);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateTemplateGroup", ReplyAction="http://tempuri.org/IPsrService/UpdateTemplateGroupResponse")]
        JalrotorTemplateGroup UpdateTemplateGroup(JalrotorTemplateGroup group);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteTemplateGroup", ReplyAction="http://tempuri.org/IPsrService/DeleteTemplateGroupResponse")]
        void DeleteTemplateGroup(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTemplateGroupList", ReplyAction="http://tempuri.org/IPsrService/GetTemplateGroupListResponse")]
        System.Collections.Generic.List<JalrotorTemplateGroup> GetTemplateGroupList(System.Nullable<System.Guid> organisationUnitId, bool ignoreOrganisationUnitPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTemplateGroupById", ReplyAction="http://tempuri.org/IPsrService/GetTemplateGroupByIdResponse")]
        JalrotorTemplateGroup GetTemplateGroupById(System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetTemplateGroupCount", ReplyAction="http://tempuri.org/IPsrService/GetTemplateGroupCountResponse")]
        int GetTemplateGroupCount(System.Nullable<System.Guid> organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRootTemplateGroupList", ReplyAction="http://tempuri.org/IPsrService/GetRootTemplateGroupListResponse")]
        System.Collections.Generic.List<JalrotorTemplateGroup> GetRootTemplateGroupList(System.Nullable<System.Guid> organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDefaultOrganisationUnitTemplateGroupId", ReplyAction="http://tempuri.org/IPsrService/GetDefaultOrganisationUnitTemplateGroupIdResponse")]
        System.Guid GetDefaultOrganisationUnitTemplateGroupId(System.Guid organisationUnitId, bool ignoreParents);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/BulkImportLegitimateDataRightTemplates", ReplyAction="http://tempuri.org/IPsrService/BulkImportLegitimateDataRightTemplatesResponse")]
        void BulkImportLegitimateDataRightTemplates(System.Collections.Generic.List<BulkDataRightTemplate> templates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/BulkImportDataTagTemplates", ReplyAction="http://tempuri.org/IPsrService/BulkImportDataTagTemplatesResponse")]
        void BulkImportDataTagTemplates(System.Collections.Generic.List<BulkDataTagTemplate> templates);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLegitimateDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/AddLegitimateDataRightTemplateResponse")]
        void AddLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightTemplateResponse")]
        void UpdateLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateLegitimateDataRightTemplateOwnerRight", ReplyAction="http://tempuri.org/IPsrService/UpdateLegitimateDataRightTemplateOwnerRightResponse")]
        void UpdateLegitimateDataRightTemplateOwnerRight(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId, bool ownerRight);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveLegitimateDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/RemoveLegitimateDataRightTemplateResponse")]
        void RemoveLegitimateDataRightTemplate(System.Guid dataId, System.Guid legitimateId, Rights rights, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveAllLegitimateDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/RemoveAllLegitimateDataRightTemplateResponse")]
        void RemoveAllLegitimateDataRightTemplate(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/AddDataTagTemplateResponse")]
        void AddDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/UpdateDataTagTemplateResponse")]
        void UpdateDataTagTemplate(System.Guid dataId, System.Collections.Generic.List<System.Guid> tagIds, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/RemoveDataTagTemplateResponse")]
        void RemoveDataTagTemplate(System.Guid dataId, System.Guid tagId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveAllDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/RemoveAllDataTagTemplateResponse")]
        void RemoveAllDataTagTemplate(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/GetDataRightTemplateResponse")]
        JalrotorDataRightTemplate GetDataRightTemplate(System.Guid dataId, System.Guid legitimateId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataRightTemplates", ReplyAction="http://tempuri.org/IPsrService/GetDataRightTemplatesResponse")]
        System.Collections.Generic.List<JalrotorDataRightTemplate> GetDataRightTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetHierarchyDataRightTemplate", ReplyAction="http://tempuri.org/IPsrService/GetHierarchyDataRightTemplateResponse")]
        System.Collections.Generic.List<JalrotorDataRightTemplate> GetHierarchyDataRightTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataRightTemplateTargets", ReplyAction="http://tempuri.org/IPsrService/GetDataRightTemplateTargetsResponse")]
        System.Collections.Generic.List<DataRightTemplateTarget> GetDataRightTemplateTargets(System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/GetDataTagTemplateResponse")]
        JalrotorDataTagTemplate GetDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataTagTemplates", ReplyAction="http://tempuri.org/IPsrService/GetDataTagTemplatesResponse")]
        System.Collections.Generic.List<JalrotorDataTagTemplate> GetDataTagTemplates(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Nullable<System.Guid> targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetHierarchyDataTagTemplate", ReplyAction="http://tempuri.org/IPsrService/GetHierarchyDataTagTemplateResponse")]
        System.Collections.Generic.List<JalrotorDataTagTemplate> GetHierarchyDataTagTemplate(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType, System.Guid targetId, System.Guid templateGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddRole", ReplyAction="http://tempuri.org/IPsrService/AddRoleResponse")]
        JalrotorRole AddRole(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ImportRole", ReplyAction="http://tempuri.org/IPsrService/ImportRoleResponse")]
        JalrotorRole ImportRole(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateRole", ReplyAction="http://tempuri.org/IPsrService/UpdateRoleResponse")]
        void UpdateRole(JalrotorRole role);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ReactivateRole", ReplyAction="http://tempuri.org/IPsrService/ReactivateRoleResponse")]
        void ReactivateRole(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DestroyRole", ReplyAction="http://tempuri.org/IPsrService/DestroyRoleResponse")]
        void DestroyRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteRole", ReplyAction="http://tempuri.org/IPsrService/DeleteRoleResponse")]
        void DeleteRole(JalrotorRole role);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRole", ReplyAction="http://tempuri.org/IPsrService/GetRoleResponse")]
        JalrotorRole GetRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrendUserRoles", ReplyAction="http://tempuri.org/IPsrService/GetCurrendUserRolesResponse")]
        System.Collections.Generic.List<JalrotorRole> GetCurrendUserRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUserRoles", ReplyAction="http://tempuri.org/IPsrService/GetUserRolesResponse")]
        System.Collections.Generic.List<JalrotorRole> GetUserRoles(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUsersInRole", ReplyAction="http://tempuri.org/IPsrService/GetUsersInRoleResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersInRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRoleInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetRoleInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetRoleInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRoleList", ReplyAction="http://tempuri.org/IPsrService/GetRoleListResponse")]
        System.Collections.Generic.List<JalrotorRole> GetRoleList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRoleListFilter", ReplyAction="http://tempuri.org/IPsrService/GetRoleListFilterResponse")]
        ListFilter GetRoleListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasRoleMasterKeyMode", ReplyAction="http://tempuri.org/IPsrService/HasRoleMasterKeyModeResponse")]
        bool HasRoleMasterKeyMode(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddSeal", ReplyAction="http://tempuri.org/IPsrService/AddSealResponse")]
        JalrotorSeal AddSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateSeal", ReplyAction="http://tempuri.org/IPsrService/UpdateSealResponse")]
        void UpdateSeal(JalrotorSeal seal, System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteSeal", ReplyAction="http://tempuri.org/IPsrService/DeleteSealResponse")]
        void DeleteSeal(System.Guid sealId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddSealTemplate", ReplyAction="http://tempuri.org/IPsrService/AddSealTemplateResponse")]
        JalrotorSealTemplate AddSealTemplate(JalrotorSealTemplate sealTemplate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateSealTemplate", ReplyAction="http://tempuri.org/IPsrService/UpdateSealTemplateResponse")]
        JalrotorSealTemplate UpdateSealTemplate(JalrotorSealTemplate sealTemplate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteSealTemplate", ReplyAction="http://tempuri.org/IPsrService/DeleteSealTemplateResponse")]
        void DeleteSealTemplate(System.Guid sealTemplateId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SendSealPermissionRequest", ReplyAction="http://tempuri.org/IPsrService/SendSealPermissionRequestResponse")]
        void SendSealPermissionRequest(System.Guid sealId, JalrotorContainer breakContainer, string requestReason);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasSentSealPermissionRequest", ReplyAction="http://tempuri.org/IPsrService/HasSentSealPermissionRequestResponse")]
        bool HasSentSealPermissionRequest(System.Guid sealId, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateSealKeyRelease", ReplyAction="http://tempuri.org/IPsrService/UpdateSealKeyReleaseResponse")]
        void UpdateSealKeyRelease(JalrotorSealKeyRelease release, System.Guid passwordId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOrganisationUnitUser", ReplyAction="http://tempuri.org/IPsrService/UpdateOrganisationUnitUserResponse")]
        void UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOrgnisationUnitUserType", ReplyAction="http://tempuri.org/IPsrService/UpdateOrgnisationUnitUserTypeResponse")]
        void UpdateOrgnisationUnitUserType(System.Guid userId, JalrotorOrganisationUnitUserType userType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ReactivateOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/ReactivateOrganisationUnitResponse")]
        void ReactivateOrganisationUnit(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOrganisationUnitUserFinally", ReplyAction="http://tempuri.org/IPsrService/DeleteOrganisationUnitUserFinallyResponse")]
        void DeleteOrganisationUnitUserFinally(System.Guid organisationUnitUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOrganisationUnitGroupFinally", ReplyAction="http://tempuri.org/IPsrService/DeleteOrganisationUnitGroupFinallyResponse")]
        void DeleteOrganisationUnitGroupFinally(System.Guid organisationUnitGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOrganisationUnitUser", ReplyAction="http://tempuri.org/IPsrService/DeleteOrganisationUnitUserResponse")]
        void DeleteOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ActivateUser", ReplyAction="http://tempuri.org/IPsrService/ActivateUserResponse")]
        void ActivateUser(JalrotorOrganisationUnitUser organisationUnitUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeactivateUser", ReplyAction="http://tempuri.org/IPsrService/DeactivateUserResponse")]
        void DeactivateUser(JalrotorOrganisationUnitUser organisationUnitUser, System.Nullable<System.DateTime> deactivationUtcDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DoesCurrentUserNeedToChangePassword", ReplyAction="http://tempuri.org/IPsrService/DoesCurrentUserNeedToChangePasswordResponse")]
        bool DoesCurrentUserNeedToChangePassword();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitResponse")]
        JalrotorOrganisationUnit GetOrganisationUnit(System.Guid orgaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUser", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserResponse")]
        JalrotorOrganisationUnitUser GetOrganisationUnitUser(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitGroup", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitGroupResponse")]
        JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(System.Guid gruopId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUserInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetUserInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetUserInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetGroupInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetGroupInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetGroupInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUserList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitGroupList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitGroupListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitRootList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitRootListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnit> GetOrganisationUnitRootList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUserRootList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserRootListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserRootList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitGroupRootList", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitGroupRootListResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupRootList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitListFilter", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitListFilterResponse")]
        ListFilter GetOrganisationUnitListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasUserMasterKeyMode", ReplyAction="http://tempuri.org/IPsrService/HasUserMasterKeyModeResponse")]
        bool HasUserMasterKeyMode(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasGroupMasterKeyMode", ReplyAction="http://tempuri.org/IPsrService/HasGroupMasterKeyModeResponse")]
        bool HasGroupMasterKeyMode(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitStructure", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitStructureResponse")]
        System.Collections.Generic.List<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/LicenseAllowsLightClientUsers", ReplyAction="http://tempuri.org/IPsrService/LicenseAllowsLightClientUsersResponse")]
        bool LicenseAllowsLightClientUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitIdsWithRight", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitIdsWithRightResponse")]
        System.Collections.Generic.List<System.Guid> GetOrganisationUnitIdsWithRight(Rights right);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetServerPublicKey", ReplyAction="http://tempuri.org/IPsrService/GetServerPublicKeyResponse")]
        byte[] GetServerPublicKey();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/TriggerInitialCallbacks", ReplyAction="http://tempuri.org/IPsrService/TriggerInitialCallbacksResponse")]
        void TriggerInitialCallbacks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RegisterProgressToken", ReplyAction="http://tempuri.org/IPsrService/RegisterProgressTokenResponse")]
        int RegisterProgressToken(string tokenInfo, int psrAction, int psrActionType, string tokenName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrentUserProgressTokens", ReplyAction="http://tempuri.org/IPsrService/GetCurrentUserProgressTokensResponse")]
        System.Collections.Generic.List<ProgressToken> GetCurrentUserProgressTokens();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UnregisterProgressToken", ReplyAction="http://tempuri.org/IPsrService/UnregisterProgressTokenResponse")]
        bool UnregisterProgressToken(int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetServerCertificate", ReplyAction="http://tempuri.org/IPsrService/GetServerCertificateResponse")]
        byte[] GetServerCertificate();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetServerLicenseModuleList", ReplyAction="http://tempuri.org/IPsrService/GetServerLicenseModuleListResponse")]
        System.Collections.Generic.List<int> GetServerLicenseModuleList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetServerLicenseEdition", ReplyAction="http://tempuri.org/IPsrService/GetServerLicenseEditionResponse")]
        string GetServerLicenseEdition();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrentConnectionInfo", ReplyAction="http://tempuri.org/IPsrService/GetCurrentConnectionInfoResponse")]
        CurrentConnectionInfo GetCurrentConnectionInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetSamlActivationState", ReplyAction="http://tempuri.org/IPsrService/SetSamlActivationStateResponse")]
        void SetSamlActivationState(bool active);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSamlActivationState", ReplyAction="http://tempuri.org/IPsrService/GetSamlActivationStateResponse")]
        bool GetSamlActivationState();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSamlInfos", ReplyAction="http://tempuri.org/IPsrService/GetSamlInfosResponse")]
        GetSamlInfosResponse GetSamlInfos();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCredentialCheck", ReplyAction="http://tempuri.org/IPsrService/GetCredentialCheckResponse")]
        JalrotorCredentialCheck GetCredentialCheck(System.Guid containerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/InitContainer", ReplyAction="http://tempuri.org/IPsrService/InitContainerResponse")]
        JalrotorContainer InitContainer(JalrotorContainerType containerType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CloneContainer", ReplyAction="http://tempuri.org/IPsrService/CloneContainerResponse")]
        JalrotorContainer CloneContainer(System.Guid baseContainerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddContainer", ReplyAction="http://tempuri.org/IPsrService/AddContainerResponse")]
        JalrotorContainer AddContainer(JalrotorContainer container, System.Nullable<System.Guid> parentOrganisationUnitId, bool reloadContainer, bool resetTimeStamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateContainer", ReplyAction="http://tempuri.org/IPsrService/UpdateContainerResponse")]
        JalrotorContainer UpdateContainer(JalrotorContainer container, bool resetTimeStamp, PsrBehaviours behaviours);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteContainer", ReplyAction="http://tempuri.org/IPsrService/DeleteContainerResponse")]
        void DeleteContainer(JalrotorContainer container);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/InitContainerItem", ReplyAction="http://tempuri.org/IPsrService/InitContainerItemResponse")]
        JalrotorContainerItem InitContainerItem(JalrotorContainerItemType containerItemType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateContainerItem", ReplyAction="http://tempuri.org/IPsrService/UpdateContainerItemResponse")]
        void UpdateContainerItem(JalrotorContainerItem item);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateContainerFileHandle", ReplyAction="http://tempuri.org/IPsrService/UpdateContainerFileHandleResponse")]
        void UpdateContainerFileHandle(JalrotorContainer container, System.Guid fileHandle);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteContainerItem", ReplyAction="http://tempuri.org/IPsrService/DeleteContainerItemResponse")]
        void DeleteContainerItem(JalrotorContainerItem item);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainer", ReplyAction="http://tempuri.org/IPsrService/GetContainerResponse")]
        JalrotorContainer GetContainer(System.Guid id, PsrBehaviours behaviours);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerList", ReplyAction="http://tempuri.org/IPsrService/GetContainerListResponse")]
        System.Collections.Generic.List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerListWithParentBindings", ReplyAction="http://tempuri.org/IPsrService/GetContainerListWithParentBindingsResponse")]
        System.Collections.Generic.List<JalrotorContainer> GetContainerListWithParentBindings(JalrotorContainerType containerType, ContainerListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerCount", ReplyAction="http://tempuri.org/IPsrService/GetContainerCountResponse")]
        int GetContainerCount(JalrotorContainerType containerType, ContainerListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerItems", ReplyAction="http://tempuri.org/IPsrService/GetContainerItemsResponse")]
        System.Collections.Generic.List<JalrotorContainerItem> GetContainerItems(JalrotorContainerType containerType, ContainerListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerHistoryList", ReplyAction="http://tempuri.org/IPsrService/GetContainerHistoryListResponse")]
        System.Collections.Generic.List<ContainerHistory> GetContainerHistoryList(JalrotorContainerType containerType, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerItemsHistoryList", ReplyAction="http://tempuri.org/IPsrService/GetContainerItemsHistoryListResponse")]
        System.Collections.Generic.List<ContainerItemHistory> GetContainerItemsHistoryList(JalrotorContainerType containerType, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetContainerInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetContainerInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerItemWithSecretValue", ReplyAction="http://tempuri.org/IPsrService/GetContainerItemWithSecretValueResponse")]
        JalrotorContainerItem GetContainerItemWithSecretValue(System.Guid itemId, string reason, System.Nullable<JalrotorLogbookEvent> logbookEvent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerItem", ReplyAction="http://tempuri.org/IPsrService/GetContainerItemResponse")]
        JalrotorContainerItem GetContainerItem(System.Guid itemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerListFilter", ReplyAction="http://tempuri.org/IPsrService/GetContainerListFilterResponse")]
        ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/MatchListFilter", ReplyAction="http://tempuri.org/IPsrService/MatchListFilterResponse")]
        ListFilter MatchListFilter(ListFilter filter, AlleRo.JalrotorEntityObjectType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerFile", ReplyAction="http://tempuri.org/IPsrService/GetContainerFileResponse")]
        System.IO.Stream GetContainerFile(System.Guid containerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerBrowserSsoList", ReplyAction="http://tempuri.org/IPsrService/GetContainerBrowserSsoListResponse")]
        System.Collections.Generic.List<ContainerBrowserSsoData> GetContainerBrowserSsoList(bool getContainersWithoutUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ExportFomulars", ReplyAction="http://tempuri.org/IPsrService/ExportFomularsResponse")]
        void ExportFomulars();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetContainerInfoFields", ReplyAction="http://tempuri.org/IPsrService/GetContainerInfoFieldsResponse")]
        System.Collections.Generic.List<JalrotorContainerInfoField> GetContainerInfoFields(JalrotorContainer container, JalrotorContainer baseContainer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswordApplicationInfo", ReplyAction="http://tempuri.org/IPsrService/GetPasswordApplicationInfoResponse")]
        System.Collections.Generic.Dictionary<System.Guid, System.Collections.Generic.Dictionary<System.Guid, string>> GetPasswordApplicationInfo(System.Nullable<System.Guid> passwordId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPossiblePasswordsForInfo", ReplyAction="http://tempuri.org/IPsrService/GetPossiblePasswordsForInfoResponse")]
        System.Collections.Generic.List<JalrotorContainer> GetPossiblePasswordsForInfo(string name, string url, bool urlIsRegex);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddContainerV2", ReplyAction="http://tempuri.org/IPsrService/AddContainerV2Response")]
        JalrotorContainer AddContainerV2(JalrotorContainer container, System.Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DuplicatePassword", ReplyAction="http://tempuri.org/IPsrService/DuplicatePasswordResponse")]
        JalrotorContainer DuplicatePassword(JalrotorContainer password, DuplicatePasswordOptions options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ValidatePasswordDuplicatePossible", ReplyAction="http://tempuri.org/IPsrService/ValidatePasswordDuplicatePossibleResponse")]
        void ValidatePasswordDuplicatePossible(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetRecordsCount", ReplyAction="http://tempuri.org/IPsrService/GetRecordsCountResponse")]
        int GetRecordsCount(AlleRo.JalrotorEntityObjectType objectType, ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetErrorInfoCorruptedPasswordsForCurrendUser", ReplyAction="http://tempuri.org/IPsrService/GetErrorInfoCorruptedPasswordsForCurrendUserResponse")]
        CorruptedPasswordErrorInfo GetErrorInfoCorruptedPasswordsForCurrendUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/MoveData", ReplyAction="http://tempuri.org/IPsrService/MoveDataResponse")]
        JalrotorDataBinding MoveData(System.Guid dataId, System.Nullable<System.Guid> organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOldAppMatching", ReplyAction="http://tempuri.org/IPsrService/GetOldAppMatchingResponse")]
        JalrotorOldAppMatching GetOldAppMatching(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOldAppMatchingUuid", ReplyAction="http://tempuri.org/IPsrService/UpdateOldAppMatchingUuidResponse")]
        void UpdateOldAppMatchingUuid(System.Guid matchingId, System.Guid uuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOldAppMatchingFromPsrId", ReplyAction="http://tempuri.org/IPsrService/GetOldAppMatchingFromPsrIdResponse")]
        JalrotorOldAppMatching GetOldAppMatchingFromPsrId(int psrId, AlleRo.JalrotorEntityObjectType dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOldAppMatchingAdditionalData", ReplyAction="http://tempuri.org/IPsrService/UpdateOldAppMatchingAdditionalDataResponse")]
        void UpdateOldAppMatchingAdditionalData(System.Guid matchingId, string additionalData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddPolicy", ReplyAction="http://tempuri.org/IPsrService/AddPolicyResponse")]
        JalrotorPolicy AddPolicy(JalrotorPolicy policy);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdatePolicy", ReplyAction="http://tempuri.org/IPsrService/UpdatePolicyResponse")]
        void UpdatePolicy(JalrotorPolicy policy);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeletePolicy", ReplyAction="http://tempuri.org/IPsrService/DeletePolicyResponse")]
        void DeletePolicy(JalrotorPolicy policy);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetCategoryPolicy", ReplyAction="http://tempuri.org/IPsrService/SetCategoryPolicyResponse")]
        void SetCategoryPolicy(JalrotorPolicyCategory category, System.Guid policyId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCategoryPolicy", ReplyAction="http://tempuri.org/IPsrService/GetCategoryPolicyResponse")]
        JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPolicy", ReplyAction="http://tempuri.org/IPsrService/GetPolicyResponse")]
        JalrotorPolicy GetPolicy(System.Guid policyId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPolicies", ReplyAction="http://tempuri.org/IPsrService/GetPoliciesResponse")]
        System.Collections.Generic.List<JalrotorPolicy> GetPolicies(int take);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddReportQueryConfig", ReplyAction="http://tempuri.org/IPsrService/AddReportQueryConfigResponse")]
        JalrotorReportQueryConfig AddReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateReportQueryConfig", ReplyAction="http://tempuri.org/IPsrService/UpdateReportQueryConfigResponse")]
        void UpdateReportQueryConfig(JalrotorReportQueryConfig reportQueryConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddApplicationRecord", ReplyAction="http://tempuri.org/IPsrService/AddApplicationRecordResponse")]
        JalrotorApplicationRecord AddApplicationRecord(System.Guid applicationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddApplicationRecordData", ReplyAction="http://tempuri.org/IPsrService/AddApplicationRecordDataResponse")]
        void AddApplicationRecordData(System.Guid applicationRecordId, byte[] image);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationRecordList", ReplyAction="http://tempuri.org/IPsrService/GetApplicationRecordListResponse")]
        System.Collections.Generic.List<JalrotorApplicationRecord> GetApplicationRecordList(System.Nullable<System.Guid> applicationId, System.Nullable<System.Guid> organisationUnitUserId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, System.Nullable<System.Guid> applicationRecordId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationRecordDatas", ReplyAction="http://tempuri.org/IPsrService/GetApplicationRecordDatasResponse")]
        System.Collections.Generic.List<JalrotorApplicationRecordData> GetApplicationRecordDatas(System.Guid applicationRecordId, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationRecordDataTimeStamps", ReplyAction="http://tempuri.org/IPsrService/GetApplicationRecordDataTimeStampsResponse")]
        System.Collections.Generic.List<System.DateTime> GetApplicationRecordDataTimeStamps(System.Guid applicationRecordId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplication", ReplyAction="http://tempuri.org/IPsrService/GetApplicationResponse")]
        JalrotorApplication GetApplication(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationList", ReplyAction="http://tempuri.org/IPsrService/GetApplicationListResponse")]
        System.Collections.Generic.List<JalrotorApplication> GetApplicationList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLinkedApplications", ReplyAction="http://tempuri.org/IPsrService/GetLinkedApplicationsResponse")]
        System.Collections.Generic.List<JalrotorApplication> GetLinkedApplications(JalrotorApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationListFilter", ReplyAction="http://tempuri.org/IPsrService/GetApplicationListFilterResponse")]
        ListFilter GetApplicationListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetApplicationInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetApplicationInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetApplicationInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteApplicationRecord", ReplyAction="http://tempuri.org/IPsrService/DeleteApplicationRecordResponse")]
        void DeleteApplicationRecord(System.Guid applicationRecordId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSamlApplicationsUsedByData", ReplyAction="http://tempuri.org/IPsrService/GetSamlApplicationsUsedByDataResponse")]
        System.Collections.Generic.List<JalrotorApplication> GetSamlApplicationsUsedByData(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/StartBackup", ReplyAction="http://tempuri.org/IPsrService/StartBackupResponse")]
        void StartBackup(string path, CurrentConnection connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/StartRestore", ReplyAction="http://tempuri.org/IPsrService/StartRestoreResponse")]
        void StartRestore(string path, CurrentConnection connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddDataBinding", ReplyAction="http://tempuri.org/IPsrService/AddDataBindingResponse")]
        void AddDataBinding(System.Guid dataId, AlleRo.JalrotorEntityObjectType dataType, System.Guid parentId, AlleRo.JalrotorEntityObjectType parentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveDataBinding", ReplyAction="http://tempuri.org/IPsrService/RemoveDataBindingResponse")]
        void RemoveDataBinding(System.Guid id, System.Guid parentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RemoveAllDataBinding", ReplyAction="http://tempuri.org/IPsrService/RemoveAllDataBindingResponse")]
        void RemoveAllDataBinding(System.Guid id, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataBindingsByIdList", ReplyAction="http://tempuri.org/IPsrService/GetDataBindingsByIdListResponse")]
        System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByIdList(System.Collections.Generic.List<System.Guid> dataOrParentIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataBindingByData", ReplyAction="http://tempuri.org/IPsrService/GetDataBindingByDataResponse")]
        System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingByData(System.Guid dataId, System.Nullable<AlleRo.JalrotorEntityObjectType> parentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataBindingsByParent", ReplyAction="http://tempuri.org/IPsrService/GetDataBindingsByParentResponse")]
        System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParent(System.Guid parentId, System.Nullable<AlleRo.JalrotorEntityObjectType> dataType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataBindingsByParentType", ReplyAction="http://tempuri.org/IPsrService/GetDataBindingsByParentTypeResponse")]
        System.Collections.Generic.List<JalrotorDataBinding> GetDataBindingsByParentType(AlleRo.JalrotorEntityObjectType parentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddForwardingRule", ReplyAction="http://tempuri.org/IPsrService/AddForwardingRuleResponse")]
        JalrotorForwardingRule AddForwardingRule(JalrotorForwardingRule rule);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateForwardingRule", ReplyAction="http://tempuri.org/IPsrService/UpdateForwardingRuleResponse")]
        JalrotorForwardingRule UpdateForwardingRule(JalrotorForwardingRule rule);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteForwardingRule", ReplyAction="http://tempuri.org/IPsrService/DeleteForwardingRuleResponse")]
        void DeleteForwardingRule(JalrotorForwardingRule rule);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetForwardingRuleList", ReplyAction="http://tempuri.org/IPsrService/GetForwardingRuleListResponse")]
        System.Collections.Generic.List<JalrotorForwardingRule> GetForwardingRuleList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetLoginLockList", ReplyAction="http://tempuri.org/IPsrService/GetLoginLockListResponse")]
        System.Collections.Generic.List<JalrotorLoginLock> GetLoginLockList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUserLoginLocks", ReplyAction="http://tempuri.org/IPsrService/GetUserLoginLocksResponse")]
        System.Collections.Generic.List<JalrotorLoginLock> GetUserLoginLocks(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddUserLoginLock", ReplyAction="http://tempuri.org/IPsrService/AddUserLoginLockResponse")]
        JalrotorLoginLock AddUserLoginLock(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddLoginLock", ReplyAction="http://tempuri.org/IPsrService/AddLoginLockResponse")]
        JalrotorLoginLock AddLoginLock(JalrotorLoginLock loginLock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteUserLoginLocks", ReplyAction="http://tempuri.org/IPsrService/DeleteUserLoginLocksResponse")]
        void DeleteUserLoginLocks(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteClientLoginLocks", ReplyAction="http://tempuri.org/IPsrService/DeleteClientLoginLocksResponse")]
        void DeleteClientLoginLocks(string clientIp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddAuthenticatorConfig", ReplyAction="http://tempuri.org/IPsrService/AddAuthenticatorConfigResponse")]
        MiriTra.Management.PsrAuthConfig AddAuthenticatorConfig(System.Guid attachedToObjectId, AlleRo.JalrotorEntityObjectType objectType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteAuthenticator", ReplyAction="http://tempuri.org/IPsrService/DeleteAuthenticatorResponse")]
        void DeleteAuthenticator(MiriTra.Management.PsrAuthenticator auth, MiriTra.Management.PsrAuthConfig config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteAuthenticatorConfig", ReplyAction="http://tempuri.org/IPsrService/DeleteAuthenticatorConfigResponse")]
        void DeleteAuthenticatorConfig(MiriTra.Management.PsrAuthConfig config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetAuthenticatorCount", ReplyAction="http://tempuri.org/IPsrService/GetAuthenticatorCountResponse")]
        int GetAuthenticatorCount(MiriTra.Management.PsrAuthConfig psrConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetAuthenticators", ReplyAction="http://tempuri.org/IPsrService/GetAuthenticatorsResponse")]
        System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> GetAuthenticators(MiriTra.Management.PsrAuthConfig config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetAuthenticatorConfig", ReplyAction="http://tempuri.org/IPsrService/GetAuthenticatorConfigResponse")]
        MiriTra.Management.PsrAuthConfig GetAuthenticatorConfig(JalrotorData attachedToObject, AlleRo.JalrotorEntityObjectType objectType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUserIdentityByOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetUserIdentityByOrganisationUnitResponse")]
        string GetUserIdentityByOrganisationUnit(JalrotorOrganisationUnit user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasDeletionRights", ReplyAction="http://tempuri.org/IPsrService/HasDeletionRightsResponse")]
        bool HasDeletionRights(System.Collections.Generic.List<MiriTra.Management.PsrAuthenticator> authenticators);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetUsersWithSecondFactorConfiguredByType", ReplyAction="http://tempuri.org/IPsrService/GetUsersWithSecondFactorConfiguredByTypeResponse")]
        System.Collections.Generic.List<JalrotorOrganisationUnitUser> GetUsersWithSecondFactorConfiguredByType(MiriTra.AuthTypes authType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetAllOusWithSecondFactorRequired", ReplyAction="http://tempuri.org/IPsrService/GetAllOusWithSecondFactorRequiredResponse")]
        System.Collections.Generic.List<JalrotorOption> GetAllOusWithSecondFactorRequired();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetFileHandle", ReplyAction="http://tempuri.org/IPsrService/GetFileHandleResponse")]
        System.Guid GetFileHandle();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CloseFileHandle", ReplyAction="http://tempuri.org/IPsrService/CloseFileHandleResponse")]
        void CloseFileHandle(System.Guid fileHanlde);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpoadFile", ReplyAction="http://tempuri.org/IPsrService/UpoadFileResponse")]
        void UpoadFile(System.Guid fileHandle, byte[] data, int offset, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateStringOption", ReplyAction="http://tempuri.org/IPsrService/UpdateStringOptionResponse")]
        void UpdateStringOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateSignedOption", ReplyAction="http://tempuri.org/IPsrService/UpdateSignedOptionResponse")]
        void UpdateSignedOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdatePasswordOption", ReplyAction="http://tempuri.org/IPsrService/UpdatePasswordOptionResponse")]
        void UpdatePasswordOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateIntegerOption", ReplyAction="http://tempuri.org/IPsrService/UpdateIntegerOptionResponse")]
        void UpdateIntegerOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDoubleOption", ReplyAction="http://tempuri.org/IPsrService/UpdateDoubleOptionResponse")]
        void UpdateDoubleOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDateTimeOption", ReplyAction="http://tempuri.org/IPsrService/UpdateDateTimeOptionResponse")]
        void UpdateDateTimeOption(string name, string category, JalrotorOptionGroup group, System.DateTime value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateBooleanOption", ReplyAction="http://tempuri.org/IPsrService/UpdateBooleanOptionResponse")]
        void UpdateBooleanOption(string name, string category, JalrotorOptionGroup group, bool value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateListOption", ReplyAction="http://tempuri.org/IPsrService/UpdateListOptionResponse")]
        void UpdateListOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateFileOption", ReplyAction="http://tempuri.org/IPsrService/UpdateFileOptionResponse")]
        void UpdateFileOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateFolderOption", ReplyAction="http://tempuri.org/IPsrService/UpdateFolderOptionResponse")]
        void UpdateFolderOption(string name, string category, JalrotorOptionGroup group, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateTimeOption", ReplyAction="http://tempuri.org/IPsrService/UpdateTimeOptionResponse")]
        void UpdateTimeOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateIntegerExtOption", ReplyAction="http://tempuri.org/IPsrService/UpdateIntegerExtOptionResponse")]
        void UpdateIntegerExtOption(string name, string category, JalrotorOptionGroup group, int value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDoubleExtOption", ReplyAction="http://tempuri.org/IPsrService/UpdateDoubleExtOptionResponse")]
        void UpdateDoubleExtOption(string name, string category, JalrotorOptionGroup group, double value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateGlobalEncryptedOption", ReplyAction="http://tempuri.org/IPsrService/UpdateGlobalEncryptedOptionResponse")]
        void UpdateGlobalEncryptedOption(string name, string category, JalrotorOptionGroup group, byte[] value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateCollectionOption", ReplyAction="http://tempuri.org/IPsrService/UpdateCollectionOptionResponse")]
        void UpdateCollectionOption(string name, string collection, string value, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOption", ReplyAction="http://tempuri.org/IPsrService/GetOptionResponse")]
        JalrotorOption GetOption(string name, JalrotorData data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOptions", ReplyAction="http://tempuri.org/IPsrService/GetOptionsResponse")]
        System.Collections.Generic.List<JalrotorOption> GetOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, JalrotorData data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCollectionOption", ReplyAction="http://tempuri.org/IPsrService/GetCollectionOptionResponse")]
        JalrotorOptionString GetCollectionOption(string name, string collection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCollectionOptionList", ReplyAction="http://tempuri.org/IPsrService/GetCollectionOptionListResponse")]
        System.Collections.Generic.List<string> GetCollectionOptionList(string collection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOption", ReplyAction="http://tempuri.org/IPsrService/DeleteOptionResponse")]
        void DeleteOption(string name, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteCollectionOption", ReplyAction="http://tempuri.org/IPsrService/DeleteCollectionOptionResponse")]
        void DeleteCollectionOption(string name, string collection, System.Nullable<System.Guid> dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteDataOptions", ReplyAction="http://tempuri.org/IPsrService/DeleteDataOptionsResponse")]
        void DeleteDataOptions(System.Collections.Generic.List<JalrotorOptionGroup> groups, System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateDefaultOptions", ReplyAction="http://tempuri.org/IPsrService/CreateDefaultOptionsResponse")]
        void CreateDefaultOptions(bool resetDefaultUserRights);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateDefaultUserRightsAdmin", ReplyAction="http://tempuri.org/IPsrService/CreateDefaultUserRightsAdminResponse")]
        void CreateDefaultUserRightsAdmin(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/HasGroupSecurityLevel", ReplyAction="http://tempuri.org/IPsrService/HasGroupSecurityLevelResponse")]
        bool HasGroupSecurityLevel(JalrotorOptionGroup group);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/IsDatabaseAdminById", ReplyAction="http://tempuri.org/IPsrService/IsDatabaseAdminByIdResponse")]
        bool IsDatabaseAdminById(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/IsDatabaseAdminByData", ReplyAction="http://tempuri.org/IPsrService/IsDatabaseAdminByDataResponse")]
        bool IsDatabaseAdminByData(JalrotorData data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUserCount", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserCountResponse")]
        int GetOrganisationUnitUserCount();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddOrganisationUnitGroup", ReplyAction="http://tempuri.org/IPsrService/AddOrganisationUnitGroupResponse")]
        JalrotorOrganisationUnitGroup AddOrganisationUnitGroup(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOrganisationUnitGroup", ReplyAction="http://tempuri.org/IPsrService/UpdateOrganisationUnitGroupResponse")]
        void UpdateOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOrganisationUnitGroup", ReplyAction="http://tempuri.org/IPsrService/DeleteOrganisationUnitGroupResponse")]
        void DeleteOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddOrganisationUnitUser", ReplyAction="http://tempuri.org/IPsrService/AddOrganisationUnitUserResponse")]
        JalrotorOrganisationUnitUser AddOrganisationUnitUser(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, System.Nullable<System.Guid> parentOrganisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ImportUser", ReplyAction="http://tempuri.org/IPsrService/ImportUserResponse")]
        JalrotorOrganisationUnitUser ImportUser(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ChangeOrganisationUnitUserPassword", ReplyAction="http://tempuri.org/IPsrService/ChangeOrganisationUnitUserPasswordResponse")]
        void ChangeOrganisationUnitUserPassword(System.Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ResetSecondFactor", ReplyAction="http://tempuri.org/IPsrService/ResetSecondFactorResponse")]
        void ResetSecondFactor(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUserGuid", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserGuidResponse")]
        System.Nullable<System.Guid> GetOrganisationUnitUserGuid(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetCurrentOrganisationUnitUserSalt", ReplyAction="http://tempuri.org/IPsrService/GetCurrentOrganisationUnitUserSaltResponse")]
        byte[] GetCurrentOrganisationUnitUserSalt();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitImage", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitImageResponse")]
        System.IO.Stream GetOrganisationUnitImage(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateOrganisationUnitImage", ReplyAction="http://tempuri.org/IPsrService/UpdateOrganisationUnitImageResponse")]
        void UpdateOrganisationUnitImage(System.Guid id, System.Guid fileHandle);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteOrganisationUnitImage", ReplyAction="http://tempuri.org/IPsrService/DeleteOrganisationUnitImageResponse")]
        void DeleteOrganisationUnitImage(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOrganisationUnitUserByName", ReplyAction="http://tempuri.org/IPsrService/GetOrganisationUnitUserByNameResponse")]
        JalrotorOrganisationUnitUser GetOrganisationUnitUserByName(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddActiveDirectoryProfile", ReplyAction="http://tempuri.org/IPsrService/AddActiveDirectoryProfileResponse")]
        JalrotorActiveDirectoryProfile AddActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateActiveDirectoryProfile", ReplyAction="http://tempuri.org/IPsrService/UpdateActiveDirectoryProfileResponse")]
        void UpdateActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteActiveDirectoryProfile", ReplyAction="http://tempuri.org/IPsrService/DeleteActiveDirectoryProfileResponse")]
        void DeleteActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CheckActiveDirectoryConnection", ReplyAction="http://tempuri.org/IPsrService/CheckActiveDirectoryConnectionResponse")]
        bool CheckActiveDirectoryConnection(System.Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CheckCurrentActiveDirectoryCredentials", ReplyAction="http://tempuri.org/IPsrService/CheckCurrentActiveDirectoryCredentialsResponse")]
        bool CheckCurrentActiveDirectoryCredentials(byte[] encryptedPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryProfileList", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryProfileListResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSpecificActiveDirectoryElements", ReplyAction="http://tempuri.org/IPsrService/GetSpecificActiveDirectoryElementsResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetSpecificActiveDirectoryElements(System.Guid profileId, System.Collections.Generic.List<System.Guid> objectGuids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryMembersOfGroup", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryMembersOfGroupResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryMembersOfGroup(System.Guid profileId, System.Guid objectGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryElement", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryElementResponse")]
        JalrotorActiveDirectoryObject GetActiveDirectoryElement(System.Guid profileId, string elementName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryRootElements", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryRootElementsResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryRootElements(System.Guid profileId, string cnFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryElementList", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryElementListResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryObject> GetActiveDirectoryElementList(System.Guid profileId, string elementName, string search, bool fullSearch);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateActiveDirectoryUser", ReplyAction="http://tempuri.org/IPsrService/CreateActiveDirectoryUserResponse")]
        System.Nullable<System.Guid> CreateActiveDirectoryUser(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string userName, string userPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateActiveDirectoryOrganizationalUnit", ReplyAction="http://tempuri.org/IPsrService/CreateActiveDirectoryOrganizationalUnitResponse")]
        System.Nullable<System.Guid> CreateActiveDirectoryOrganizationalUnit(System.Guid profileId, System.Guid parentDirectoryObjectGuid, string organizationalUnitName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteActiveDirectoryObject", ReplyAction="http://tempuri.org/IPsrService/DeleteActiveDirectoryObjectResponse")]
        void DeleteActiveDirectoryObject(System.Guid profileId, System.Guid directoryObjectGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetProfilesLastRun", ReplyAction="http://tempuri.org/IPsrService/SetProfilesLastRunResponse")]
        void SetProfilesLastRun();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdatePassword", ReplyAction="http://tempuri.org/IPsrService/UpdatePasswordResponse")]
        void UpdatePassword(System.Guid profileId, System.Guid directoryObjectGuid, string userPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddPictureToActiveDirectoryUser", ReplyAction="http://tempuri.org/IPsrService/AddPictureToActiveDirectoryUserResponse")]
        void AddPictureToActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid, System.Guid fileHandle);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryObjectPicture", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryObjectPictureResponse")]
        System.IO.Stream GetActiveDirectoryObjectPicture(System.Guid profileId, System.Guid directoryObjectGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryUser", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryUserResponse")]
        JalrotorActiveDirectoryUser GetActiveDirectoryUser(System.Guid profileId, System.Guid directoryObjectGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryGroup", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryGroupResponse")]
        JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(System.Guid profileId, System.Guid directoryObjectGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ChangeActiveDirectoryDatasMasterKeyProfile", ReplyAction="http://tempuri.org/IPsrService/ChangeActiveDirectoryDatasMasterKeyProfileResponse")]
        void ChangeActiveDirectoryDatasMasterKeyProfile(System.Guid dataId, System.Guid newProfileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd", ReplyAction="http://tempuri.org/IPsrService/ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEndResponse")]
        void ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(System.Guid dataId, System.Guid newProfileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/LegitimateProfileMasterKeyUserAndAdditionalLegitimates", ReplyAction="http://tempuri.org/IPsrService/LegitimateProfileMasterKeyUserAndAdditionalLegitimatesResponse")]
        void LegitimateProfileMasterKeyUserAndAdditionalLegitimates(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GenerateActiveDirectorySummaryDetails", ReplyAction="http://tempuri.org/IPsrService/GenerateActiveDirectorySummaryDetailsResponse")]
        void GenerateActiveDirectorySummaryDetails(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectorySummaryDetails", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectorySummaryDetailsResponse")]
        System.Collections.Generic.List<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails(int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ImportActiveDirectory", ReplyAction="http://tempuri.org/IPsrService/ImportActiveDirectoryResponse")]
        void ImportActiveDirectory(System.Guid profileId, System.Collections.Generic.List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, System.Collections.Generic.List<System.Guid> excludeItems, System.Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SyncActiveDirectory", ReplyAction="http://tempuri.org/IPsrService/SyncActiveDirectoryResponse")]
        void SyncActiveDirectory(System.Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryProfileInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryProfileInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetActiveDirectoryProfileInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UnlockAllActiveDirectoryProfiles", ReplyAction="http://tempuri.org/IPsrService/UnlockAllActiveDirectoryProfilesResponse")]
        void UnlockAllActiveDirectoryProfiles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetActiveDirectoryProfileListFilter", ReplyAction="http://tempuri.org/IPsrService/GetActiveDirectoryProfileListFilterResponse")]
        ListFilter GetActiveDirectoryProfileListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CanImportIntoOu", ReplyAction="http://tempuri.org/IPsrService/CanImportIntoOuResponse")]
        void CanImportIntoOu(System.Guid organisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/IsProfileInMasterKeyMode", ReplyAction="http://tempuri.org/IPsrService/IsProfileInMasterKeyModeResponse")]
        bool IsProfileInMasterKeyMode(System.Guid profileId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImage", ReplyAction="http://tempuri.org/IPsrService/GetDataImageResponse")]
        JalrotorDataImage GetDataImage(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImageList", ReplyAction="http://tempuri.org/IPsrService/GetDataImageListResponse")]
        System.Collections.Generic.List<JalrotorDataImage> GetDataImageList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImageListFilter", ReplyAction="http://tempuri.org/IPsrService/GetDataImageListFilterResponse")]
        ListFilter GetDataImageListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetChangedImagesSinceDate", ReplyAction="http://tempuri.org/IPsrService/GetChangedImagesSinceDateResponse")]
        System.Collections.Generic.List<JalrotorDataImage> GetChangedImagesSinceDate(System.DateTime date);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetChangedImageIdsSinceDate", ReplyAction="http://tempuri.org/IPsrService/GetChangedImageIdsSinceDateResponse")]
        System.Collections.Generic.List<System.Guid> GetChangedImageIdsSinceDate(System.DateTime date);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddDataImage", ReplyAction="http://tempuri.org/IPsrService/AddDataImageResponse")]
        JalrotorDataImage AddDataImage(JalrotorDataImage dataImage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateDataImage", ReplyAction="http://tempuri.org/IPsrService/UpdateDataImageResponse")]
        JalrotorDataImage UpdateDataImage(JalrotorDataImage dataImage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteDataImage", ReplyAction="http://tempuri.org/IPsrService/DeleteDataImageResponse")]
        void DeleteDataImage(JalrotorDataImage dataImage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImageIcon", ReplyAction="http://tempuri.org/IPsrService/GetDataImageIconResponse")]
        System.IO.Stream GetDataImageIcon(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImageLogo", ReplyAction="http://tempuri.org/IPsrService/GetDataImageLogoResponse")]
        System.IO.Stream GetDataImageLogo(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDataImageByDataId", ReplyAction="http://tempuri.org/IPsrService/GetDataImageByDataIdResponse")]
        JalrotorDataImage GetDataImageByDataId(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SearchForDataImage", ReplyAction="http://tempuri.org/IPsrService/SearchForDataImageResponse")]
        JalrotorDataImage SearchForDataImage(string searchValue, bool isUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDiscoveredAccountSources", ReplyAction="http://tempuri.org/IPsrService/GetDiscoveredAccountSourcesResponse")]
        System.Collections.Generic.List<JalrotorDiscoveredAccountSource> GetDiscoveredAccountSources(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/RunDiscovery", ReplyAction="http://tempuri.org/IPsrService/RunDiscoveryResponse")]
        DiscoveredResultSet RunDiscovery(DiscoveryStartArguments args);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDiscoveryListFilter", ReplyAction="http://tempuri.org/IPsrService/GetDiscoveryListFilterResponse")]
        ListFilter GetDiscoveryListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDiscoveredContainersAndConnectedData", ReplyAction="http://tempuri.org/IPsrService/GetDiscoveredContainersAndConnectedDataResponse")]
        System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(System.Collections.Generic.List<System.Guid> discoveredIds, System.Nullable<System.Guid> taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetDiscoveredContainersAndConnectedDataByFilter", ReplyAction="http://tempuri.org/IPsrService/GetDiscoveredContainersAndConnectedDataByFilterResponse")]
        System.Collections.Generic.Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedDataByFilter(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateDataFromResetConfig", ReplyAction="http://tempuri.org/IPsrService/CreateDataFromResetConfigResponse")]
        void CreateDataFromResetConfig(ResetConfig config, int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetResetCreationResult", ReplyAction="http://tempuri.org/IPsrService/GetResetCreationResultResponse")]
        ResetCreationResult GetResetCreationResult(int tokenIdentity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteDiscoveredContainers", ReplyAction="http://tempuri.org/IPsrService/DeleteDiscoveredContainersResponse")]
        void DeleteDiscoveredContainers(System.Collections.Generic.List<System.Guid> discoveredContainerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/TestActiveDirectoryConnection", ReplyAction="http://tempuri.org/IPsrService/TestActiveDirectoryConnectionResponse")]
        bool TestActiveDirectoryConnection(string domainName, string userName, byte[] userPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetEmailVerification", ReplyAction="http://tempuri.org/IPsrService/SetEmailVerificationResponse")]
        void SetEmailVerification(string email, string payload, string signature, string nonce);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CheckEmailVerification", ReplyAction="http://tempuri.org/IPsrService/CheckEmailVerificationResponse")]
        void CheckEmailVerification(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/StartEmailVerification", ReplyAction="http://tempuri.org/IPsrService/StartEmailVerificationResponse")]
        void StartEmailVerification(System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetReleaseVersions", ReplyAction="http://tempuri.org/IPsrService/GetReleaseVersionsResponse")]
        System.Collections.Generic.Dictionary<System.Version, string> GetReleaseVersions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetOptionChanges", ReplyAction="http://tempuri.org/IPsrService/GetOptionChangesResponse")]
        System.Collections.Generic.List<OptionChange> GetOptionChanges();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddPasswordReset", ReplyAction="http://tempuri.org/IPsrService/AddPasswordResetResponse")]
        JalrotorPasswordReset AddPasswordReset(JalrotorPasswordReset reset, System.Nullable<System.Guid> parentOrganisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdatePasswordReset", ReplyAction="http://tempuri.org/IPsrService/UpdatePasswordResetResponse")]
        JalrotorPasswordReset UpdatePasswordReset(JalrotorPasswordReset reset);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeletePasswordReset", ReplyAction="http://tempuri.org/IPsrService/DeletePasswordResetResponse")]
        void DeletePasswordReset(System.Guid resetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswordReset", ReplyAction="http://tempuri.org/IPsrService/GetPasswordResetResponse")]
        JalrotorPasswordReset GetPasswordReset(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswortResetList", ReplyAction="http://tempuri.org/IPsrService/GetPasswortResetListResponse")]
        System.Collections.Generic.List<JalrotorPasswordReset> GetPasswortResetList(ListFilter filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswordResetInvolvedOrganisationUnit", ReplyAction="http://tempuri.org/IPsrService/GetPasswordResetInvolvedOrganisationUnitResponse")]
        System.Collections.Generic.List<System.Guid> GetPasswordResetInvolvedOrganisationUnit(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswordResetListFilter", ReplyAction="http://tempuri.org/IPsrService/GetPasswordResetListFilterResponse")]
        ListFilter GetPasswordResetListFilter(bool defaultFilter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ExecuteResets", ReplyAction="http://tempuri.org/IPsrService/ExecuteResetsResponse")]
        void ExecuteResets(System.Collections.Generic.List<System.Guid> resetIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CheckCredentialsWithReset", ReplyAction="http://tempuri.org/IPsrService/CheckCredentialsWithResetResponse")]
        JalrotorCredentialCheck CheckCredentialsWithReset(System.Guid containerId, System.Guid resetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPasswordResetsForConnectedPassword", ReplyAction="http://tempuri.org/IPsrService/GetPasswordResetsForConnectedPasswordResponse")]
        System.Collections.Generic.List<System.Guid> GetPasswordResetsForConnectedPassword(System.Guid containerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ResetCredentialCheck", ReplyAction="http://tempuri.org/IPsrService/ResetCredentialCheckResponse")]
        void ResetCredentialCheck(System.Guid containerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPendingDataRightTasksByDataId", ReplyAction="http://tempuri.org/IPsrService/GetPendingDataRightTasksByDataIdResponse")]
        System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasksByDataId(System.Guid dataId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ResolvePendingDataRightTasks", ReplyAction="http://tempuri.org/IPsrService/ResolvePendingDataRightTasksResponse")]
        void ResolvePendingDataRightTasks(ResolvePendingDataRightTasksRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPendingDataRightTasks", ReplyAction="http://tempuri.org/IPsrService/GetPendingDataRightTasksResponse")]
        System.Collections.Generic.List<PendingDataRightTask> GetPendingDataRightTasks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CreateServerKey", ReplyAction="http://tempuri.org/IPsrService/CreateServerKeyResponse")]
        JalrotorServerKey CreateServerKey(string keyName, System.Nullable<ServerKeyType> keyType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteServerKey", ReplyAction="http://tempuri.org/IPsrService/DeleteServerKeyResponse")]
        void DeleteServerKey(System.Guid keyId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetServerKey", ReplyAction="http://tempuri.org/IPsrService/GetServerKeyResponse")]
        JalrotorServerKey GetServerKey(System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetPkcs11Settings", ReplyAction="http://tempuri.org/IPsrService/SetPkcs11SettingsResponse")]
        void SetPkcs11Settings(ServerKeyPkcs11Settings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetPkcs11Settings", ReplyAction="http://tempuri.org/IPsrService/GetPkcs11SettingsResponse")]
        ServerKeyPkcs11Settings GetPkcs11Settings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/ForkSession", ReplyAction="http://tempuri.org/IPsrService/ForkSessionResponse")]
        string ForkSession();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/SetCurrentConnection", ReplyAction="http://tempuri.org/IPsrService/SetCurrentConnectionResponse")]
        void SetCurrentConnection(CurrentConnection currentConnection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/CloseSession", ReplyAction="http://tempuri.org/IPsrService/CloseSessionResponse")]
        void CloseSession();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/GetSessions", ReplyAction="http://tempuri.org/IPsrService/GetSessionsResponse")]
        System.Collections.Generic.List<JalrotorSession> GetSessions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/AddApplication", ReplyAction="http://tempuri.org/IPsrService/AddApplicationResponse")]
        JalrotorApplication AddApplication(JalrotorApplication application, System.Nullable<System.Guid> parentOrganisationUnitId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/UpdateApplication", ReplyAction="http://tempuri.org/IPsrService/UpdateApplicationResponse")]
        JalrotorApplication UpdateApplication(JalrotorApplication application);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DeleteApplication", ReplyAction="http://tempuri.org/IPsrService/DeleteApplicationResponse")]
        void DeleteApplication(JalrotorApplication application);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IPsrService/DuplicateApplication", ReplyAction="http://tempuri.org/IPsrService/DuplicateApplicationResponse")]
        JalrotorApplication DuplicateApplication(System.Guid applicationId, string applicationName);
    }
}
