namespace CalbeTix.Language {
    
    
    /// <summary>
    ///   Ein stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder
    // -Klasse über ein Tool wie ResGen oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SsoBaseResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SsoBaseResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalbeTix.Language.SsoBaseResource", typeof(SsoBaseResource).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die PSR Client Agent ähnelt.
        /// </summary>
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatisches Ausfüllen auf {0} ähnelt.
        /// </summary>
        public static string AutofillReason {
            get {
                return ResourceManager.GetString("AutofillReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlage für {0} ähnelt.
        /// </summary>
        public static string TemplateReason {
            get {
                return ResourceManager.GetString("TemplateReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Single Sign-on für Anwendung {0} ähnelt.
        /// </summary>
        public static string SsoApplicationReason {
            get {
                return ResourceManager.GetString("SsoApplicationReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Port {0} für die Browsererweiterung ist bereits belegt. ähnelt.
        /// </summary>
        public static string ErrorWebsocketPort {
            get {
                return ResourceManager.GetString("ErrorWebsocketPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Browsererweiterung ist verbunden. ähnelt.
        /// </summary>
        public static string NotificationSocketConnected {
            get {
                return ResourceManager.GetString("NotificationSocketConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mindestens ein Passwortfeld ist versiegelt. ähnelt.
        /// </summary>
        public static string PasswordFieldSealed {
            get {
                return ResourceManager.GetString("PasswordFieldSealed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Feld ist versiegelt und kann nicht kopiert werden. ähnelt.
        /// </summary>
        public static string PasswordFieldSealedCopy {
            get {
                return ResourceManager.GetString("PasswordFieldSealedCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Feld ist geschützt und kann nicht kopiert werden. ähnelt.
        /// </summary>
        public static string PasswordFieldProtectedCopy {
            get {
                return ResourceManager.GetString("PasswordFieldProtectedCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die In die Zwischenablage kopiert ähnelt.
        /// </summary>
        public static string CopyClipboardReason {
            get {
                return ResourceManager.GetString("CopyClipboardReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {1} von {0} wurde für {2} Sekunden in die Zwischenablage kopiert. ähnelt.
        /// </summary>
        public static string CopyClipboardNotificationDuration {
            get {
                return ResourceManager.GetString("CopyClipboardNotificationDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {1} von {0} wurde in die Zwischenablage kopiert. ähnelt.
        /// </summary>
        public static string CopyToClipboardNotification {
            get {
                return ResourceManager.GetString("CopyToClipboardNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die https://www.sso-portal.example/addon/edge ähnelt.
        /// </summary>
        public static string EdgeAddonUrl {
            get {
                return ResourceManager.GetString("EdgeAddonUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die https://www.sso-portal.example/addon/firefox ähnelt.
        /// </summary>
        public static string FirefoxAddonUrl {
            get {
                return ResourceManager.GetString("FirefoxAddonUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die https://www.sso-portal.example/addon/chrome ähnelt.
        /// </summary>
        public static string ChromeAddonUrl {
            get {
                return ResourceManager.GetString("ChromeAddonUrl", resourceCulture);
            }
        }
    }
}
