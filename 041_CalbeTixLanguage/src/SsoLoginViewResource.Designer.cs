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
    public class SsoLoginViewResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SsoLoginViewResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalbeTix.Language.SsoLoginViewResource", typeof(SsoLoginViewResource).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktionen ähnelt.
        /// </summary>
        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anwendung wird beendet. ähnelt.
        /// </summary>
        public static string ApplicationShutdown {
            get {
                return ResourceManager.GetString("ApplicationShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RSA-Anmeldung (Wird verwendet, falls der SSO-Dienst meldet, dass ein neuer PIN benötigt wird) ähnelt.
        /// </summary>
        public static string AuthenticatorNewPin {
            get {
                return ResourceManager.GetString("AuthenticatorNewPin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RSA-Anmeldung (Wird verwendet, falls der SSO-Dienst meldet, dass ein neuer Code benötigt wird) ähnelt.
        /// </summary>
        public static string AuthenticatorNextTokenCode {
            get {
                return ResourceManager.GetString("AuthenticatorNextTokenCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RSA-Anmeldung (Wird verwendet, falls kein fester RSA-Anmeldungs-PIN verwendet wird) ähnelt.
        /// </summary>
        public static string AuthenticatorPin {
            get {
                return ResourceManager.GetString("AuthenticatorPin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RSA-Anmeldung (Wird verwendet, falls ein fester RSA-Anmeldungs-PIN verwendet wird) ähnelt.
        /// </summary>
        public static string AuthenticatorTokenPassword {
            get {
                return ResourceManager.GetString("AuthenticatorTokenPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nein ähnelt.
        /// </summary>
        public static string ButtonNo {
            get {
                return ResourceManager.GetString("ButtonNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ja ähnelt.
        /// </summary>
        public static string ButtonYes {
            get {
                return ResourceManager.GetString("ButtonYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung abbrechen ähnelt.
        /// </summary>
        public static string CancelAuth {
            get {
                return ResourceManager.GetString("CancelAuth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arretierung der Großbuchstaben ist aktiviert ähnelt.
        /// </summary>
        public static string CapsLockActivated {
            get {
                return ResourceManager.GetString("CapsLockActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Passwörter der hinterlegten Zertifikate werden benötigt, um sie zu verwenden. ähnelt.
        /// </summary>
        public static string CertificateDialogDesc {
            get {
                return ResourceManager.GetString("CertificateDialogDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie das Passwort für ein im Browser hinterlegtes Zertifikat ein. ähnelt.
        /// </summary>
        public static string CertificateDialogTitle {
            get {
                return ResourceManager.GetString("CertificateDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schließen ähnelt.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zu einer Offline-Datenbank verbinden ähnelt.
        /// </summary>
        public static string ConnectToOffline {
            get {
                return ResourceManager.GetString("ConnectToOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie zu einer Offline-Datenbank verbinden? ähnelt.
        /// </summary>
        public static string ConnectToOfflineDatabaseQuestion {
            get {
                return ResourceManager.GetString("ConnectToOfflineDatabaseQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eine Datenbankverbindung ist bereits hergestellt. ähnelt.
        /// </summary>
        public static string DatabaseAlreadyConnected {
            get {
                return ResourceManager.GetString("DatabaseAlreadyConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank Profil ähnelt.
        /// </summary>
        public static string DatabaseProfile {
            get {
                return ResourceManager.GetString("DatabaseProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank Profil löschen ähnelt.
        /// </summary>
        public static string DatabaseProfileDelete {
            get {
                return ResourceManager.GetString("DatabaseProfileDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie das Datenbank Profil wirklich löschen? ähnelt.
        /// </summary>
        public static string DatabaseProfileDeleteMessage {
            get {
                return ResourceManager.GetString("DatabaseProfileDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank Profil löschen ähnelt.
        /// </summary>
        public static string DatabaseProfileDeleteTitle {
            get {
                return ResourceManager.GetString("DatabaseProfileDeleteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank Profil bearbeiten ähnelt.
        /// </summary>
        public static string DatabaseProfileEdit {
            get {
                return ResourceManager.GetString("DatabaseProfileEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank Profil hinzufügen ähnelt.
        /// </summary>
        public static string DatabaseProfileNew {
            get {
                return ResourceManager.GetString("DatabaseProfileNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Debug ähnelt.
        /// </summary>
        public static string Debug {
            get {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeigen der Debug-Protokolldatei ähnelt.
        /// </summary>
        public static string DebugLog {
            get {
                return ResourceManager.GetString("DebugLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht erneut nachfragen ähnelt.
        /// </summary>
        public static string DoNotAskAgain {
            get {
                return ResourceManager.GetString("DoNotAskAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bearbeiten ähnelt.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domäne + Benutzer: ähnelt.
        /// </summary>
        public static string FillDomainUser {
            get {
                return ResourceManager.GetString("FillDomainUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allgemein ähnelt.
        /// </summary>
        public static string GeneralSettings {
            get {
                return ResourceManager.GetString("GeneralSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;span Data-i18n=&quot;[html]button.generate_new_secret&quot;&gt;Neues Secret generieren&lt;/span&gt; ähnelt.
        /// </summary>
        public static string GenerateNewSecret {
            get {
                return ResourceManager.GetString("GenerateNewSecret", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der SSO Client dient einer einmalige Anmeldungen von verschiedenen Anwendungen ür den Benutzer. ähnelt.
        /// </summary>
        public static string InfoText {
            get {
                return ResourceManager.GetString("InfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmelden ähnelt.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzername oder Passwort sind ungültig, versuchen Sie es erneut. ähnelt.
        /// </summary>
        public static string LoginCheckYouData {
            get {
                return ResourceManager.GetString("LoginCheckYouData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldedaten werden an den Server gesendet ähnelt.
        /// </summary>
        public static string LoginWaitingText {
            get {
                return ResourceManager.GetString("LoginWaitingText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neu ähnelt.
        /// </summary>
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Benutzeranmeldedaten wurden nicht mehr akzeptiert. ähnelt.
        /// </summary>
        public static string NotificationDisconnectedCredentialsBecameInvalid {
            get {
                return ResourceManager.GetString("NotificationDisconnectedCredentialsBecameInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Sitzung ist abgelaufen bzw. der SSO-Dienst wurde neugestartet. ähnelt.
        /// </summary>
        public static string NotificationDisconnectedSessionExpired {
            get {
                return ResourceManager.GetString("NotificationDisconnectedSessionExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die SSO Clientapplication hat die Verbindung zur Offline-Datenbank erfolgreich hergestellt und eine Auftragsdatenbank verwendet. ähnelt.
        /// </summary>
        public static string OfflineDatabaseConnected {
            get {
                return ResourceManager.GetString("OfflineDatabaseConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die SSO Clientapplication hat die Verbindung zur Online-Datenbank erfolgreich hergestellt und verwendet die Produktionsdatenbank. ähnelt.
        /// </summary>
        public static string OnlineDatabaseConnected {
            get {
                return ResourceManager.GetString("OnlineDatabaseConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingabe über Bildschirm öffnen ähnelt.
        /// </summary>
        public static string OpenOnScreenKeyboard {
            get {
                return ResourceManager.GetString("OpenOnScreenKeyboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Passwort ist abgelaufen und muss geändert werden. ähnelt.
        /// </summary>
        public static string PasswordNeedsToBeChanged {
            get {
                return ResourceManager.GetString("PasswordNeedsToBeChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zertifikat anzeigen ähnelt.
        /// </summary>
        public static string PkiCertificate {
            get {
                return ResourceManager.GetString("PkiCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RSA-Anmeldung ähnelt.
        /// </summary>
        public static string RsaUserName {
            get {
                return ResourceManager.GetString("RsaUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OTP-Anmeldung ähnelt.
        /// </summary>
        public static string SafeNetUserName {
            get {
                return ResourceManager.GetString("SafeNetUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der SSO-Service ist nicht verfügbar. ähnelt.
        /// </summary>
        public static string ServerNotAvailable {
            get {
                return ResourceManager.GetString("ServerNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehlerhafter Anmeldungsstatus (Server-Client-Uhrzeit) ähnelt.
        /// </summary>
        public static string ServerTokenTimeDifference {
            get {
                return ResourceManager.GetString("ServerTokenTimeDifference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der RSA-SSO-Client kann den Benutzer wegen eines Komunikationsfehlers nicht anmelden. Überprüfen Sie die Synchronisation der System-Uhrzeit des Servers und der Benutzermachine! ähnelt.
        /// </summary>
        public static string ServerTokenTimeDifferenceText {
            get {
                return ResourceManager.GetString("ServerTokenTimeDifferenceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die verwendete Offline-Datenbank ist veraltet und muss aktualisiert werden. ähnelt.
        /// </summary>
        public static string SsoServiceOffline {
            get {
                return ResourceManager.GetString("SsoServiceOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start ähnelt.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string UnsecuredConnectionWarningCancelLogin {
            get {
                return ResourceManager.GetString("UnsecuredConnectionWarningCancelLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier klicken um fortzufahren. ähnelt.
        /// </summary>
        public static string UnsecuredConnectionWarningDoLogin {
            get {
                return ResourceManager.GetString("UnsecuredConnectionWarningDoLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindung ist nicht sicher. Bitte informieren Sie ihren Systemadministrator. ähnelt.
        /// </summary>
        public static string UnsecuredConnectionWarningMsg {
            get {
                return ResourceManager.GetString("UnsecuredConnectionWarningMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Login gesperrt ähnelt.
        /// </summary>
        public static string UnsecuredConnectionWarningTitle {
            get {
                return ResourceManager.GetString("UnsecuredConnectionWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl der Sekunden, bis der Benutzer wieder verwendet werden kann. ähnelt.
        /// </summary>
        public static string UserLockedForSeconds {
            get {
                return ResourceManager.GetString("UserLockedForSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeitpunkt, bis der Benutzer wieder verwendet werden kann. ähnelt.
        /// </summary>
        public static string UserLockedUntil {
            get {
                return ResourceManager.GetString("UserLockedUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung ähnelt.
        /// </summary>
        public static string UserLogin {
            get {
                return ResourceManager.GetString("UserLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzername ähnelt.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passwort ähnelt.
        /// </summary>
        public static string UserPassword {
            get {
                return ResourceManager.GetString("UserPassword", resourceCulture);
            }
        }
    }
}
