using System;
using System.Collections.Generic;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using WelroDex;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// The options of the logged-in session for the view models. Initialize runs at each login; before
    /// it only ApplicationUiScale may be read (it falls back to a scale of 1).
    /// </summary>
    public static class OptionWpfHelper
    {
        private static OptionHelper _optionHelper;

        public static void Initialize(SessionId sessionId)
        {
            _optionHelper = OptionHelper.GetInstance(sessionId);
        }

        public static void DeleteOption(string name, Guid? dataId) => _optionHelper.DeleteOption(name, dataId);

        public static JalrotorOption GetOption(string name, JalrotorData data = null) => _optionHelper.GetOption(name, data);

        public static bool GetBoolOption(string name, bool throwException = false, bool forceReload = false, bool defaultValue = false)
            => _optionHelper.GetBoolOption(name, throwException, forceReload, defaultValue);

        public static T GetCollectionOption<T>(string name, string collection) => _optionHelper.GetCollectionOption<T>(name, collection);

        public static List<string> GetCollectionOptionList(string collection) => _optionHelper.GetCollectionOptionList(collection);

        public static T GetObjectOption<T>(string name, JalrotorData data, bool throwException = false) => _optionHelper.GetObjectOption<T>(name, data, throwException);

        public static void UpdateOption(Type optionType, string name, string category, JalrotorOptionGroup group, object value, Guid? dataId)
            => _optionHelper.UpdateOption(optionType, name, category, group, value, dataId);

        public static void UpdateOptionObject(string name, string category, object obj, Guid? dataId) => _optionHelper.UpdateOptionObject(name, category, obj, dataId);

        public static void DeleteDataOptions(List<JalrotorOptionGroup> deleteGroups, Guid dataId) => _optionHelper.DeleteDataOptions(deleteGroups, dataId);

        public static double ApplicationUiScale => _optionHelper?.ApplicationUiScale ?? 1;

        public static bool Debug => CurrentSession.Debug;

        public static bool CloseTabAfterSaving => _optionHelper.CloseTabAfterSaving;

        public static bool CloseTabAfterDiscarding => _optionHelper.CloseTabAfterDiscarding;

        public static bool EditTabAfterOpening => _optionHelper.EditTabAfterOpening;

        public static bool ApplyLastFilterAutomatically => _optionHelper.ApplyLastFilterAutomatically;

        public static OptionListDefaults.ClipboardClearing ClipboardClearingTime => _optionHelper.ClipboardClearingTime;

        public static double ReadingAreaMinHeight => _optionHelper.ReadingAreaMinHeight;

        public static int InitialLoadedRecordCount => _optionHelper.InitialLoadedRecordCount;

        public static List<DocumentOption> PasswordModuleLastDocuments { get => _optionHelper.PasswordModuleLastDocuments; set => _optionHelper.PasswordModuleLastDocuments = value; }

        public static List<DocumentOption> DocumentModuleLastDocuments { get => _optionHelper.DocumentModuleLastDocuments; set => _optionHelper.DocumentModuleLastDocuments = value; }

        public static List<DocumentOption> OrganisationUnitModuleLastDocuments { get => _optionHelper.OrganisationUnitModuleLastDocuments; set => _optionHelper.OrganisationUnitModuleLastDocuments = value; }

        public static List<DocumentOption> RoleModuleLastDocuments { get => _optionHelper.RoleModuleLastDocuments; set => _optionHelper.RoleModuleLastDocuments = value; }

        public static List<DocumentOption> FormularModuleLastDocuments { get => _optionHelper.FormularModuleLastDocuments; set => _optionHelper.FormularModuleLastDocuments = value; }

        public static List<DocumentOption> NotificationModuleLastDocuments { get => _optionHelper.NotificationModuleLastDocuments; set => _optionHelper.NotificationModuleLastDocuments = value; }

        public static List<DocumentOption> LogbookModuleLastDocuments { get => _optionHelper.LogbookModuleLastDocuments; set => _optionHelper.LogbookModuleLastDocuments = value; }

        public static List<DocumentOption> ApplicationModuleLastDocuments { get => _optionHelper.ApplicationModuleLastDocuments; set => _optionHelper.ApplicationModuleLastDocuments = value; }

        public static List<DocumentOption> PasswordResetModuleLastDocuments { get => _optionHelper.PasswordResetModuleLastDocuments; set => _optionHelper.PasswordResetModuleLastDocuments = value; }

        public static List<DocumentOption> DiscoveryServiceModuleLastDocuments { get => _optionHelper.DiscoveryServiceModuleLastDocuments; set => _optionHelper.DiscoveryServiceModuleLastDocuments = value; }
    }
}
