namespace QuaveVia.PsrService {
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectLogbookDatePeriod", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ListFilterObjectLogbookDatePeriod {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookDatePeriodNone,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookDatePeriodToday,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookDatePeriodCurrentWeek,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookDatePeriodCurrentMonth,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookDatePeriodCurrentYear,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectSealType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ListFilterObjectSealType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ListFilterObjectSealTypeSealed,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ListFilterObjectSealTypeRequested,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ListFilterObjectSealTypeReleased,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ListFilterObjectSealTypeBroken,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoApplicationType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum JalrotorApplicationType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoApplicationSso,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoApplicationRdp,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoApplicationSsh,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoApplicationWeb,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoApplicationSaml,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoContainerInfoFieldType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MtoContainerInfoFieldType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeText,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeUrl,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeEmail,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypePhone,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeRdp,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeFtp,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeDate,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeSsh,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeSso,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InfoFieldTypeIp,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoContainerItemDescHighlight", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MtoContainerItemDescHighlight {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDescHighlightNone,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDescHighlightInfo,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDescHighlightWarning,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDescHighlightError,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoContainerItemType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum JalrotorContainerItemType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemText,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemPassword,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDate,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemCheck,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemUrl,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemEmail,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemPhone,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemList,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemHeader,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemMemo,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemPasswordMemo,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemInt,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemDecimal,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemUserName,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemIp,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemHostName,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerItemOtp,
        // IpRange, File and NewFile are client-side kinds that never cross the wire.
        IpRange = 100,
        File,
        NewFile,
    }
    /// <summary>
    /// Auflistung der möglichen Zustände für [Objects].[JalrotorEntityState]
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoEntityState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum JalrotorEntityState {
        /// <summary>
        /// [Objects].[JalrotorContainer] wurde nicht verändert.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unchanged,
        /// <summary>
        /// [Objects].[JalrotorContainer] wurde neu erstellt.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Added,
        /// <summary>
        /// [Objects].[JalrotorContainer] wurde geändert.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Modified,
        /// <summary>
        /// [Objects].[JalrotorContainer] wurde gelöscht.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted,
        /// <summary>
        /// [Objects].[JalrotorContainer] wird ignoriert.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Detatched,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoLogbookEvent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    public enum JalrotorLogbookEvent {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventUnknown = -1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventNew = 0,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventShow = 1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventChange = 2,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventDelete = 3,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventPrint = 4,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventRights = 5,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventLogin = 6,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventLogout = 7,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecute = 8,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecuteStop = 9,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecuteError = 10,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventDuplicate = 11,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventMove = 12,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExport = 13,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventImport = 14,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventCopyToClipboard = 15,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventCallWebsite = 16,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventEvents = 17,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventDbUserChange = 18,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventOfflineMode = 19,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventDatabaseOptions = 20,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventSealRequest = 21,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventSealReaction = 22,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventSealBreak = 23,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventMultifactorAuthRemoved = 24,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventMultifactorAuthAdded = 25,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventApplicationRecordingAccepted = 26,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventLogbookCleanup = 27,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventNotificationCleanup = 28,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventApplicationRecordCleanup = 29,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventDocumentHistoryCleanup = 30,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecuteRoleback = 31,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecuteErrorRoleback = 32,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventCredentialCheckCorrect = 33,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventCredentialCheckIncorrect = 34,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventExecuteErrorCredentialCheck = 35,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventPasswordResetBlocked = 36,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MtoLogbookEventUserEmailChanged = 37,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionGroup", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum JalrotorOptionGroup {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSystem,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSecurity1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSecurity2,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSecurity3,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSecurity4,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupSecurity5,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OptionGroupUserRights,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoPasswordResetScriptType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MtoPasswordResetScriptType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptCustom,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptWindowsUser,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptMsSqlUser,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptAdUser,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptService,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptScheduledTask,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordResetScriptUnixUser,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoPasswordResetTrigger", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    public enum JalrotorPasswordResetTrigger {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger1MinutesAfterRevealed = 1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger5MinutesAfterRevealed = 2,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger10MinutesAfterRevealed = 4,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger30MinutesAfterRevealed = 8,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger60MinutesAfterRevealed = 16,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger7DayAfterLastChanged = 32,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger14DayAfterLastChanged = 64,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger30DayAfterLastChanged = 128,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTrigger90DayAfterLastChanged = 256,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ResetTriggerExpired = 512,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoReportGroupTypes", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MtoReportGroupTypes {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Default,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Legitimate,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Parent,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReportItem,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookOu,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Date,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Popularity,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganizationalUnit,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Policy,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Quality,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoReportTypes", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum MtoReportTypes {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordQuality,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordsExpired,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordsExpiring,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealsBroken,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordsShownWithReason,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordsShown,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChanges,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentsExpired,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentsExpiring,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentsShown,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentChanges,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UsersListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganisationUnitsDeactivatedOrExpired,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganisationUnitsExpiring,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InactiveUserAccounts,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganisationUnitActivities,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RolesAndTheirUsers,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RolesExpired,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RolesExpiring,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RoleActivities,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TagListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TagActivities,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerAlertListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationListing,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationActivities,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LogbookEntries,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserStatistics,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DatabaseStatistics,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DataTemplates,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordAge,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoSystemTaskType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum JalrotorSystemTaskType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskOfflineViewExport,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskReport,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskPasswordReset,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskDiscoverService,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskActiveDirectorySync,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SystemTaskDesasterHtmlWebViewer,
    }
    /// <summary>
    /// Auflistung der verschiedenen Anlässe für Rechteänderungen
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="NotifyTriggerReasons", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    public enum NotifyTriggerReasons {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerNew = 1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerEdit = 2,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerDelete = 4,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerRightChange = 8,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerUse = 16,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerPasswordShow = 32,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerPasswordExpires = 64,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerPasswordExpired = 128,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSystemError = 256,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSealRequest = 512,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSealEdit = 1024,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSealReaction = 2048,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerRightRequest = 4096,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSealBreak = 8192,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TriggerSealRelease = 16384,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MoveDataManual = 32768,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ResetImportance", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ResetImportance {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotImportant,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LowImportanceLevel,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MediumImportanceLevel,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HighImportanceLevel,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="Rights", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    public enum Rights {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightRead = 1,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightWrite = 2,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightDelete = 4,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightRight = 8,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightMove = 16,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightExport = 32,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightPrint = 64,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RightAppend = 128,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Release = 256,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="SealCurrentState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SealCurrentState {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateNoAction,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateRequested,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateReleased,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateBroken,
    }
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="SealOpenType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SealOpenType {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeNone,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeRequestPermission,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeViewRequestState,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeRequestReaction,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeEdit,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealOpenTypeBreak,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealBrokenByUser,
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SealBrokenExpired,
    }
}
