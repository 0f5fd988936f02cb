namespace PsrClientLayer.Models
{
    using PsrClientLayer.Base;
    using PsrClientLayer.Handler;
    using PsrClientLayer.Interfaces;

    /// <summary>
    /// Contains information about offlineMode synchronization
    /// </summary>
    public class OfflineModeSyncModel : PsrModelBase
    {
        /// <summary>
        /// Password for the current session, decrypted with the masterkey
        /// </summary>
        private readonly byte[] encryptedUserpassword;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflineModeSyncModel"/> class.
        /// </summary>
        /// <param name="sessionId">Identifies the session</param>
        /// <param name="encryptedUserpassword">Password for the current session, decrypted with the masterkey</param>
        public OfflineModeSyncModel(SessionId sessionId, byte[] encryptedUserpassword)
            : base(sessionId)
        {
            this.encryptedUserpassword = encryptedUserpassword;
        }

        /// <summary>
        /// Gets a value indicating whether Checks if OfflineMode is disabled.
        /// </summary>
        public bool IsOfflineModeForDatabaseDisabled => this.Session?.MaintenanceHandler.IsOfflineModeDisabled() ?? true;

        /// <summary>
        /// Gets a value indicating whether OfflineMode user settings is disabled.
        /// </summary>
        public bool IsOfflineModeForUserDisabled => !this.Session?.OptionHandler.GetBoolOption("OfflineModeEnabled") ?? true;

        /// <summary>
        /// Gets a value indicating whether whatever the offlineMode synchronization is enabled or not
        /// </summary>
        public bool IsOfflineModeSyncEnabled => this.Session?.OfflineModeHandler.IsOfflineModeSyncEnabled ?? false;
        
        /// <summary>
        /// Gets the Offlinemode operations.
        /// </summary>
        public IOfflineModeEvents OfflineModeOperations => this.Session?.OfflineModeHandler.OfflineModeOperations;

        /// <summary>
        /// Initialize offlineMode synchronization
        /// </summary>
        /// <param name="operations">The between azman and offlineMode provides messages</param>
        public void Initialize(IOfflineModeOperations operations)
        {
            // Without a session nothing is initialised, so a later StartOfflineModeSyncThreaded
            // call fails.
            if (this.Session == null)
            {
                return;
            }

            // compatibility tests
            if (this.Session.MaintenanceHandler.IsOfflineModeDisabled())
            {
                PrisaRio.PsrTrace.ReportMessage(this.Session.Connection.DatabaseName, "Offlinemode deactivated for database.", PrisaRio.EscalationLevels.WarningMessage, PrisaRio.PsrTraceCategories.ClientOfflineMode);
                return;
            }

            if (!this.Session.OptionHandler.GetBoolOption("OfflineModeEnabled"))
            {
                PrisaRio.PsrTrace.ReportMessage(this.Session.Connection.DatabaseName, "Offlinemode deactivated for user.", PrisaRio.EscalationLevels.WarningMessage, PrisaRio.PsrTraceCategories.ClientOfflineMode);
                return;
            }

            // The handler receives the encrypted user password only after both checks pass.
            this.Session.OfflineModeHandler.Initialize(operations, this.encryptedUserpassword);
        }

        /// <summary>
        /// Starts OfflineMode synchronization
        /// </summary>
        public void StartOfflineModeSyncThreaded()
        {
            // Throws unless Initialize has enabled sync, and, unlike the other members, it does
            // not check for a null session.
            if (this.Session.OfflineModeHandler.IsOfflineModeSyncEnabled)
            {
                this.Session.OfflineModeHandler.QueueOfflineModeSync();
                return;
            }

            throw new System.InvalidOperationException("OfflineMode disabled! (Debug: Initialize was not yet called)");
        }
    }
}
