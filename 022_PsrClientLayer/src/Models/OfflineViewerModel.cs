namespace PsrClientLayer.Models
{
    using System;
    using System.Linq;
    using TorsaRo;
    using TorsaRo.PreviousEncryption;
    using JalrotorExceptionLib;
    using AlleRo;
    using MtoSerializationLib;
    using JalrotorStringLib;
    using Newtonsoft.Json;
    using PsrClientLayer.Base;
    using PsrClientLayer.Enums;
    using PsrClientLayer.Extensions;
    using PsrClientLayer.Handler;
    using PsrClientLayer.Singletons;
    using PsrClientLayer.Utils;
    using PsrClientLib;
    using PrisaRio;
    using AlleLio.Language;
    using QuaveVia.PsrService;
    using JsonSerializer = MtoSerializationLib.JsonSerializer;

    /// <summary>
    /// Contains data for the offline viewer export
    /// </summary>
    public class OfflineViewerModel : PsrModelBase
    {
        /// <summary>
        /// Values used for the tag (html-file) export
        /// </summary>
        private readonly OfflineViewerOptions options;

        /// <summary>
        /// Captures output write requests
        /// </summary>
        private Action<string> writeErrorMsg;

        /// <summary>
        /// Flag to indicate if the current user has the master key
        /// </summary>
        private bool? isCurrentUserMasterKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflineViewerModel"/> class
        /// </summary>
        public OfflineViewerModel()
            : base()
        {
            this.options = new OfflineViewerOptions();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfflineViewerModel"/> class
        /// </summary>
        /// <param name="offlineViewOptions">The serialized options from previous exports to be deserialized</param>
        public OfflineViewerModel(string offlineViewOptions)
            : this()
        {
            try
            {
                // Settings are read from the last saved export; a stored count of 0 is replaced
                // with 20 rows per page.
                this.options = JsonSerializer.DeserializeObject<OfflineViewerOptions>(offlineViewOptions);
                if (this.options.DisplayedDataCount == 0)
                {
                    this.options.DisplayedDataCount = 20;
                }
            }
            catch (JsonSerializationException jsonException)
            {
                // Only JSON serialisation errors fall back to default options; note this uses
                // Session, which must be set when the model is built.
                PsrTrace.ReportMessage(this.Session.Connection.DatabaseName, "Loading offlineviewer-settings from previous session", jsonException, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                this.options = new OfflineViewerOptions();
            }
        }

        /// <summary>
        /// Event raised when an error occured inside the threaded routine to create the file.
        /// </summary>
        public static event EventHandler<ExceptionEventArgs> ExportError;

        /// <summary>
        /// Gets or sets the inactive logout time in seconds
        /// </summary>
        public int InactiveLogoutSeconds
        {
            get => this.options.InactiveLogoutSeconds;
            set => this.SetProperty(ref this.options.InactiveLogoutSeconds, value);
        }

        /// <summary>
        /// Gets or sets the name of the exported file
        /// </summary>
        public string Name
        {
            get => this.options.Name;
            set => this.SetProperty(ref this.options.Name, value);
        }

        /// <summary>
        /// Gets or sets the path for the exported file
        /// </summary>
        public string Path
        {
            get => this.options.Path;
            set => this.SetProperty(ref this.options.Path, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exported file is following the old format
        /// </summary>
        public bool IsOldExport
        {
            get => this.options.IsOldExport;
            set => this.SetProperty(ref this.options.IsOldExport, value);
        }

        /// <summary>
        /// Gets or sets the password for the exported file
        /// </summary>
        public string Password
        {
            get => this.options.Password;
            set => this.SetProperty(ref this.options.Password, value);
        }

        /// <summary>
        /// Gets or sets the used list filter with the user selection
        /// </summary>
        public ContainerListFilter UsedFilter
        {
            get => this.options.UsedFilter;
            set => this.SetProperty(ref this.options.UsedFilter, value);
        }

        /// <summary>
        /// Checks if the current user has the master key and can export.
        /// </summary>
        public bool IsCurrentUserMasterKey
        {
            get
            {
                // The master-key check runs once per instance and the result is cached for later
                // reads.
                return this.isCurrentUserMasterKey ?? (this.isCurrentUserMasterKey = this.Session.OrganisationUnitHandler.HasUserMasterKeyMode(CurrentSession.User.Id)).Value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of datasets displaed on one html-page
        /// </summary>
        public int DisplayedDataCount
        {
            get => this.options.DisplayedDataCount;
            set => this.SetProperty(ref this.options.DisplayedDataCount, value);
        }

        /// <summary>
        /// This method is used for filling the templateFile.
        /// </summary>
        /// <param name="info">The actual ProgressBarText</param>
        /// <param name="e">The ProgressEventArgs</param>
        /// <returns>The new Progress text</returns>
        private static string ProgressInfoSelector(string info, ProgressTaskEventArgs e)
        {
            return info;
        }

        /// <summary>
        /// Datatask error event handler
        /// </summary>
        /// <param name="args">The argument sent by datatask</param>
        private void OnProgressException(ProgressExceptionEventArgs args)
        {
            string message = "WebViewer OnProgressException: " + args.TokenErrorArgs.Message;
            this.writeErrorMsg?.Invoke(message);
            PsrTrace.ReportMessage(CurrentSession.DatabaseName, message, EscalationLevels.NormalMessage, PsrTraceCategories.Data);
        }

        /// <summary>
        /// Saves the generated file after the progress is finished
        /// </summary>
        /// <param name="args">Arguments of the completed progress</param>
        private void OnProgressFinished(ProgressTaskEventArgs args)
        {
            // Add the token result to the file.
            string htmlString = this.Session.WebViewerHandler.GetFullWebViewer(args.TokenArgs.TokenIdentity);
            if (string.IsNullOrWhiteSpace(htmlString))
            {
                return;
            }

            // A missing directory throws after the HTML is already built; an empty result just
            // returns without writing a file.
            if (!System.IO.Directory.Exists(this.options.Path))
            {
                throw new NotSupportedException("The specified path does not exists!");
            }

            // Strips any ".html" from the name and appends one, so "a.html" and "a" both give
            // "a.html"; an existing file is overwritten.
            using (var sw = new System.IO.StreamWriter(System.IO.Path.Combine(this.options.Path, this.options.Name.Replace(".html", string.Empty) + ".html")))
            {
                sw.Write(htmlString);
                sw.Close();
            }
        }

        /// <summary>
        /// Initiates the export process using a progress task
        /// </summary>
        /// <param name="options">The offline viewer options to use for the export</param>
        private void DoExport(OfflineViewerOptions options)
        {
            byte[] encryptedOrganisationUnitPrivateKey = null;
            byte[] encryptedPassword = null;
            // Only old-format exports encrypt the user's private key and the export password with
            // the server public key; for the new format both stay null.
            if (options.IsOldExport)
            {
                byte[] serverPublicKey = this.Session.RightHandler.GetServerPublicKey();
                encryptedOrganisationUnitPrivateKey = JalrotorEncryption.EncryptWithPublicKey(serverPublicKey, this.Session.CurrentUserKey.GetRsa().PrivateKey);
                encryptedPassword = JalrotorEncryption.EncryptWithPublicKey(serverPublicKey, JalrotorStringFunc.GetBytes(options.Password));
            }

            this.RunProgressTask(
                OfflineViewerResource.OfflineViewerExportTaskName,
                PsrAction.OfflineViewerExport,
                PsrActionType.None,
                task =>
                {
                    task.SetProgressInfo(OfflineViewerResource.OfflineViewerExportTaskName);
                    task.DoServerProgressAction(
                        PsrAction.ConvertDiscoveryServiceEntries,
                        PsrActionType.None,
                        this.Session.SessionId,
                        (tokenId) => this.Session.WebViewerHandler.StartWebViewerExport(this.UsedFilter, options.InactiveLogoutSeconds, tokenId, options.IsOldExport, options.DisplayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword),
                        true,
                        this.OnProgressFinished,
                        this.OnProgressException,
                        ProgressInfoSelector);
                },
                new ProgressBehaviour());
        }

        /// <summary>
        /// Saves the provided settings to the options.
        /// </summary>
        /// <param name="session">The session in which the settings are to be saved</param>
        /// <param name="options">The options to save</param>
        private static void SaveSettings(HandlerSession session, OfflineViewerOptions options)
        {
            // no saving of passwords
            string password = options.Password;
            // The password is blanked only while serialising, so it is never stored in the saved
            // configuration, and then restored on the caller's copy.
            options.Password = string.Empty;
            session.OptionHandler.LastOfflineViewerExportConfiguration = JsonSerializer.SerializeObject(options);
            options.Password = password;
        }

        /// <summary>
        /// Matches the current user filter with the used list Filter from offline viewer container
        /// </summary>
        public void MatchListFilter()
        {
            this.UsedFilter = this.Session?.ListFilterHandler.MatchListFilter(this.UsedFilter, JalrotorEntityObjectType.EntityObjectTypePassword) as ContainerListFilter;
        }

        /// <summary>
        /// Exports container(s) to file for offline viewing.
        /// </summary>
        public void StartExport(Action<string> writeErrorMsg)
        {
            // Separate deep copies are used for saving and exporting, so blanking the password
            // while saving cannot affect the export options.
            OfflineViewerOptions saveOptions = this.options.DeepClone();
            var saveSession = this.Session;
            OfflineViewerOptions exportOptions = this.options.DeepClone();

            this.writeErrorMsg = writeErrorMsg;

            SaveSettings(saveSession, saveOptions);
            this.DoExport(exportOptions);
        }

        /// <summary>
        /// Requests a new ContainerListFilter based on the specified containerType
        /// </summary>
        /// <param name="containerType">The type of container the filter will be based on</param>
        /// <param name="defaultFilter">Flag indicating whether this filter is the default</param>
        /// <returns>A new ContainerListFilter</returns>
        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter)
        {
            return this.Session.ListFilterHandler.GetContainerListFilter(containerType, defaultFilter);
        }

        /// <summary>
        /// Gets the password container count by a custom filter
        /// </summary>
        /// <returns>The amount of containers</returns>
        public int GetContainerCountByFilter()
        {
            // remove the rights filter from offlineviewer (this is only for offlineviewer handling)
            var specialFilters = this.UsedFilter.FilterGroups.Where(x => x is ListFilterGroupRight).Cast<ListFilterGroupRight>().ToList();
            if (specialFilters.Any())
            {
                this.UsedFilter.FilterGroups.RemoveAll(x => x is ListFilterGroupRight);
            }

            // modify the user filter to include read right only
            ListFilterHelper.ModifyFilterWithRight(this.UsedFilter, this.Session.CurrentUserId, Rights.RightRead, false);
            int count = this.Session.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerPassword, this.UsedFilter);

            // remove again and readd the rights filter
            this.UsedFilter.FilterGroups.RemoveAll(x => x is ListFilterGroupRight);
            if (specialFilters.Any())
            {
                this.UsedFilter.FilterGroups.AddRange(specialFilters);
            }

            // return count
            return count;
        }

        /// <summary>
        /// Contains a set of options used when exporting html files
        /// </summary>
        public class OfflineViewerOptions
        {
            /// <summary>
            /// Decryption container used for this export
            /// </summary>
            [JsonIgnore]
            public readonly JalrotorPreviousAes Aes;

            /// <summary>
            /// Logoutdelay of exported file in seconds
            /// </summary>
            public int InactiveLogoutSeconds = 60;

            /// <summary>
            /// Determines if the file is old
            /// </summary>
            public bool IsOldExport;

            /// <summary>
            /// Name of exported file
            /// </summary>
            public string Name = null;

            /// <summary>
            /// Password of exported file
            /// </summary>
            public string Password = null;

            /// <summary>
            /// Path of exported file
            /// </summary>
            public string Path = null;

            /// <summary>
            /// Filter that was used for the export
            /// </summary>
            public ContainerListFilter UsedFilter = null;

            /// <summary>
            /// The amount of datasets displayed on one html-page
            /// </summary>
            public int DisplayedDataCount = 20;

            /// <summary>
            /// Initializes a new instance of the <see cref="OfflineViewerOptions"/> class.
            /// </summary>
            public OfflineViewerOptions()
            {
                // Every new options object gets its own AES instance, which is left out of JSON
                // serialisation.
                this.Aes = new JalrotorPreviousAes();
            }
        }
    }
}
