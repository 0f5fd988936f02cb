using PsrClientLayer;
using PsrLicenseLib;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// The licence modules of the logged-in session that the views ask for; each is read from the
    /// licence on every call, and is false when not logged in.
    /// </summary>
    public static class LicenseWpfHelper
    {
        public static bool ModuleSeal => CurrentSession.HasLicenseModule(Modules.Seal);

        public static bool ModuleOfflineMode => CurrentSession.HasLicenseModule(Modules.OfflineMode);

        public static bool ModuleAuditingAndReports => CurrentSession.HasLicenseModule(Modules.ReportQuery);

        /// <summary>
        /// The credential check: its options (CredentialCheckRefreshTime) carry the PasswordReset module.
        /// </summary>
        public static bool ModuleSystemScanForPasswordReset => CurrentSession.HasLicenseModule(Modules.PasswordReset);

        /// <summary>
        /// The modules below are those the user rights name: ModulNotification (W2),
        /// CanShowApplicationRecord (W12) and every SystemTask right (W17).
        /// </summary>
        public static bool ModuleNotificationSystem => CurrentSession.HasLicenseModule(Modules.W2);

        public static bool ModuleSessionRecording => CurrentSession.HasLicenseModule(Modules.W12);

        public static bool ModuleTaskSystem => CurrentSession.HasLicenseModule(Modules.W17);
    }
}
