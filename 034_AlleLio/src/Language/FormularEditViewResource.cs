/*
 * Exposes localized strings for a form-edit view as static properties, each of which reads one
 * named entry from an embedded resource set. All properties go through a single lazily built
 * ResourceManager and pass the shared resourceCulture, so setting Culture once changes every later
 * lookup. When Culture is left null, the ResourceManager resolves against the current thread's UI
 * culture and falls back along the parent-culture chain to the neutral resources. The properties
 * keep no copy of any string; each read asks the ResourceManager again.
 */
namespace AlleLio.Language {
    /// <summary>
    /// Produced by the strongly typed resource builder, so strings are added or renamed in the
    /// resource file and this class regenerated, rather than edited here.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class FormularEditViewResource {
        /// <summary>
        /// Null until the first read of ResourceManager, then reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null by default, which makes each lookup use the thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FormularEditViewResource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager only on first access; later reads return the same instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's manifest name, and this
                    // assembly is where the neutral resources are read and from which satellite
                    // assemblies for other cultures are located.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.FormularEditViewResource", typeof(FormularEditViewResource).Assembly);
                    // Assigned from a local so the field only ever holds a fully constructed
                    // manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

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
        /// Each key equals its property name; if a name is found in none of the resource sets
        /// searched, GetString returns null instead of throwing.
        /// </summary>
        public static string AllTags {
            get {
                return ResourceManager.GetString("AllTags", resourceCulture);
            }
        }

        public static string ContainerItemAllowedChars {
            get {
                return ResourceManager.GetString("ContainerItemAllowedChars", resourceCulture);
            }
        }

        /// <summary>
        /// Kept apart from ContainerItemDeleteSingle, so each culture needs both entries for either
        /// wording to appear in that language.
        /// </summary>
        public static string ContainerItemDelete {
            get {
                return ResourceManager.GetString("ContainerItemDelete", resourceCulture);
            }
        }

        public static string ContainerItemDeleteSingle {
            get {
                return ResourceManager.GetString("ContainerItemDeleteSingle", resourceCulture);
            }
        }

        public static string ContainerItemDescription {
            get {
                return ResourceManager.GetString("ContainerItemDescription", resourceCulture);
            }
        }

        public static string ContainerItemMandatory {
            get {
                return ResourceManager.GetString("ContainerItemMandatory", resourceCulture);
            }
        }

        public static string ContainerItemMaxLength {
            get {
                return ResourceManager.GetString("ContainerItemMaxLength", resourceCulture);
            }
        }

        public static string ContainerItemMinLength {
            get {
                return ResourceManager.GetString("ContainerItemMinLength", resourceCulture);
            }
        }

        public static string ContainerItemName {
            get {
                return ResourceManager.GetString("ContainerItemName", resourceCulture);
            }
        }

        public static string ContainerItemRegEx {
            get {
                return ResourceManager.GetString("ContainerItemRegEx", resourceCulture);
            }
        }

        public static string ContainerItemType {
            get {
                return ResourceManager.GetString("ContainerItemType", resourceCulture);
            }
        }

        public static string CurrentView {
            get {
                return ResourceManager.GetString("CurrentView", resourceCulture);
            }
        }

        public static string DeleteFormularField {
            get {
                return ResourceManager.GetString("DeleteFormularField", resourceCulture);
            }
        }

        /// <summary>
        /// Uses its own key, separate from DeleteFormularField, so the two texts are translated and
        /// looked up independently.
        /// </summary>
        public static string DeleteFormularFieldQuestion {
            get {
                return ResourceManager.GetString("DeleteFormularFieldQuestion", resourceCulture);
            }
        }

        public static string Formular {
            get {
                return ResourceManager.GetString("Formular", resourceCulture);
            }
        }

        public static string FormularEditArgs {
            get {
                return ResourceManager.GetString("FormularEditArgs", resourceCulture);
            }
        }

        public static string FormularFieldExisting {
            get {
                return ResourceManager.GetString("FormularFieldExisting", resourceCulture);
            }
        }

        public static string FormularFieldExistingTitle {
            get {
                return ResourceManager.GetString("FormularFieldExistingTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Like every property here, the value reflects whatever resourceCulture holds at the
        /// moment of the read.
        /// </summary>
        public static string FormularFieldsEmpty {
            get {
                return ResourceManager.GetString("FormularFieldsEmpty", resourceCulture);
            }
        }

        public static string FormularInfoConfiguration {
            get {
                return ResourceManager.GetString("FormularInfoConfiguration", resourceCulture);
            }
        }

        public static string FormularInfoEdit {
            get {
                return ResourceManager.GetString("FormularInfoEdit", resourceCulture);
            }
        }

        public static string FormularName {
            get {
                return ResourceManager.GetString("FormularName", resourceCulture);
            }
        }

        /// <summary>
        /// Resolved anew on each read, so a change to Culture takes effect on the very next access
        /// without restarting anything.
        /// </summary>
        public static string FormularNameEmpty {
            get {
                return ResourceManager.GetString("FormularNameEmpty", resourceCulture);
            }
        }

        public static string FormularNew {
            get {
                return ResourceManager.GetString("FormularNew", resourceCulture);
            }
        }

        public static string FormularRefresh {
            get {
                return ResourceManager.GetString("FormularRefresh", resourceCulture);
            }
        }

        public static string NoRightItemName {
            get {
                return ResourceManager.GetString("NoRightItemName", resourceCulture);
            }
        }

        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string OutlookTemplateInfoConfig {
            get {
                return ResourceManager.GetString("OutlookTemplateInfoConfig", resourceCulture);
            }
        }

        public static string QuickDisplayHeaderText {
            get {
                return ResourceManager.GetString("QuickDisplayHeaderText", resourceCulture);
            }
        }

        /// <summary>
        /// Parallels ContainerItemDelete but under a different key, so editing one text leaves the
        /// other unchanged.
        /// </summary>
        public static string SelectedContainerItemDelete {
            get {
                return ResourceManager.GetString("SelectedContainerItemDelete", resourceCulture);
            }
        }

        public static string SelectedContainerItemDeleteSingle {
            get {
                return ResourceManager.GetString("SelectedContainerItemDeleteSingle", resourceCulture);
            }
        }

        public static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }

        /// <summary>
        /// Returned exactly as stored; any placeholders it may hold are filled in by the caller,
        /// not here.
        /// </summary>
        public static string ValidTimeStamp {
            get {
                return ResourceManager.GetString("ValidTimeStamp", resourceCulture);
            }
        }
    }
}
