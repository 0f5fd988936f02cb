namespace AlleLio.Language
{
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DiscoveryServiceResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DiscoveryServiceResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.DiscoveryServiceResource", typeof(DiscoveryServiceResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Running as &apos;{0}&apos;.
        ///Success ähnelt.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DistinguishName: {0} ähnelt.
        /// </summary>
        public static string User_distinguishedname {
            get {
                return ResourceManager.GetString("User|distinguishedname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name: {0} ähnelt.
        /// </summary>
        public static string User_name {
            get {
                return ResourceManager.GetString("User|name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzernamenspfad: {0}.
        ///Der Benutzername muss innerhalb der eigenen Organisationsstruktur eindeutig sein. ähnelt.
        /// </summary>
        public static string User_psr_fullUsername {
            get {
                return ResourceManager.GetString("User|psr_fullUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldename nach W2K: {0}.
        ///Der Anmeldename nach W2K muss eindeutig sein. ähnelt.
        /// </summary>
        public static string User_samaccountname {
            get {
                return ResourceManager.GetString("User|samaccountname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Scheduled job &apos;{0}&apos;
        ///   has&apos;{1}&apos;: &apos;{2}&apos; ähnelt.
        /// </summary>
        public static string Win32_ScheduledJob {
            get {
                return ResourceManager.GetString("Win32_ScheduledJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Service &apos;{0}&apos; ähnelt.
        /// </summary>
        public static string Win32_Service {
            get {
                return ResourceManager.GetString("Win32_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Service desription: {0} ähnelt.
        /// </summary>
        public static string Win32_Service_Description {
            get {
                return ResourceManager.GetString("Win32_Service|Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeigename: {0} ähnelt.
        /// </summary>
        public static string Win32_Service_DisplayName {
            get {
                return ResourceManager.GetString("Win32_Service|DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die StartName: {0} ähnelt.
        /// </summary>
        public static string Win32_Service_StartName {
            get {
                return ResourceManager.GetString("Win32_Service|StartName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die user account &apos;{0}&apos;
        ///   has&apos;{1}&apos;: &apos;{2}&apos;
        ///   and&apos;{3}&apos;: &apos;{4}&apos; ähnelt.
        /// </summary>
        public static string Win32_UserAccount {
            get {
                return ResourceManager.GetString("Win32_UserAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Caption: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_Caption {
            get {
                return ResourceManager.GetString("Win32_UserAccount|Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Description: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_Description {
            get {
                return ResourceManager.GetString("Win32_UserAccount|Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_Disabled {
            get {
                return ResourceManager.GetString("Win32_UserAccount|Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fullname: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_FullName {
            get {
                return ResourceManager.GetString("Win32_UserAccount|FullName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die InstallDate: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_InstallDate {
            get {
                return ResourceManager.GetString("Win32_UserAccount|InstallDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LocalAccount: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_LocalAccount {
            get {
                return ResourceManager.GetString("Win32_UserAccount|LocalAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LockedOut: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_Lockout {
            get {
                return ResourceManager.GetString("Win32_UserAccount|Lockout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_Name {
            get {
                return ResourceManager.GetString("Win32_UserAccount|Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PasswordChangeable: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_PasswordChangeable {
            get {
                return ResourceManager.GetString("Win32_UserAccount|PasswordChangeable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PasswordExpires: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_PasswordExpires {
            get {
                return ResourceManager.GetString("Win32_UserAccount|PasswordExpires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PasswordRequired: {0} ähnelt.
        /// </summary>
        public static string Win32_UserAccount_PasswordRequired {
            get {
                return ResourceManager.GetString("Win32_UserAccount|PasswordRequired", resourceCulture);
            }
        }
    }
}
