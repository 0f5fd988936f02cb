namespace AlleLio.Language {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class OfflineModeSyncResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OfflineModeSyncResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.OfflineModeSyncResource", typeof(OfflineModeSyncResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Container with no permission.
        /// </summary>
        public static string ContainerWithNoPermission {
            get {
                return ResourceManager.GetString("ContainerWithNoPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last full synchronisation was on {0}; all data is loaded again..
        /// </summary>
        public static string DoingFullGet {
            get {
                return ResourceManager.GetString("DoingFullGet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while loading data from the server: {0}.
        /// </summary>
        public static string ErrorDuringSyncFromServer {
            get {
                return ResourceManager.GetString("ErrorDuringSyncFromServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while sending data to the server: {0}.
        /// </summary>
        public static string ErrorDuringSyncToServer {
            get {
                return ResourceManager.GetString("ErrorDuringSyncToServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter your password for the offline synchronisation..
        /// </summary>
        public static string OfflineModeSyncInsertPassword {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline synchronisation.
        /// </summary>
        public static string OfflineModeSyncInsertPasswordTitle {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offline synchronisation.
        /// </summary>
        public static string OfflineModeSyncTaskName {
            get {
                return ResourceManager.GetString("OfflineModeSyncTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted container items.
        /// </summary>
        public static string ProgressInfoRemoveDeletedContainerItems {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedContainerItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removing deleted {0}.
        /// </summary>
        public static string ProgressInfoRemoveDeletedContainers {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedContainers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted data bindings.
        /// </summary>
        public static string ProgressInfoRemoveDeletedDataBindings {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedDataBindings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted groups.
        /// </summary>
        public static string ProgressInfoRemoveDeletedGroups {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted rights.
        /// </summary>
        public static string ProgressInfoRemoveDeletedRights {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted roles.
        /// </summary>
        public static string ProgressInfoRemoveDeletedRoles {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted tags.
        /// </summary>
        public static string ProgressInfoRemoveDeletedTags {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted users.
        /// </summary>
        public static string ProgressInfoRemoveDeletedUsers {
            get {
                return ResourceManager.GetString("ProgressInfoRemoveDeletedUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove deleted applications.
        /// </summary>
        public static string ProgressRemoveDeletedApplications {
            get {
                return ResourceManager.GetString("ProgressRemoveDeletedApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step 1: preparing the queue.
        /// </summary>
        public static string Step1PreparingQueue {
            get {
                return ResourceManager.GetString("Step1PreparingQueue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step 2: collecting the changed items.
        /// </summary>
        public static string Step2CollectingItems {
            get {
                return ResourceManager.GetString("Step2CollectingItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step 3: sending the items.
        /// </summary>
        public static string Step3SyncItems {
            get {
                return ResourceManager.GetString("Step3SyncItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The synchronisation was aborted..
        /// </summary>
        public static string ThreadAbortedDuringSyncFromServer {
            get {
                return ResourceManager.GetString("ThreadAbortedDuringSyncFromServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown form.
        /// </summary>
        public static string UnknownForm {
            get {
                return ResourceManager.GetString("UnknownForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OfflineModeSyncInsertNewOfflineDbPassword ähnelt.
        /// </summary>
        public static string OfflineModeSyncInsertNewOfflineDbPassword {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertNewOfflineDbPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OfflineModeSyncInsertNewOfflineDbPasswordTitle ähnelt.
        /// </summary>
        public static string OfflineModeSyncInsertNewOfflineDbPasswordTitle {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertNewOfflineDbPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OfflineModeSyncInsertOfflineDbPassword ähnelt.
        /// </summary>
        public static string OfflineModeSyncInsertOfflineDbPassword {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertOfflineDbPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OfflineModeSyncInsertOfflineDbPasswordTitle ähnelt.
        /// </summary>
        public static string OfflineModeSyncInsertOfflineDbPasswordTitle {
            get {
                return ResourceManager.GetString("OfflineModeSyncInsertOfflineDbPasswordTitle", resourceCulture);
            }
        }
    }
}
