/*
 * Drives the edit view for one application record, either a new one of a chosen type or an
 * existing one fetched by id. Initialize and DiscardChanges run Load. Load wraps the record in an
 * ApplicationEditBindingObject, builds the settings binding that matches its type, works out the
 * edit right and the parent unit, and records that parent as the starting point. Property changes
 * on the record and on the settings bindings are forwarded as ApplicationSettingChanged.
 * SaveApplication copies the type's settings back into the record, adds or updates it on the
 * server, then reloads it, while Plausi and CheckPlausi report validation errors. A data-right
 * change event can take away write access at any time and switch the model to read-only.
 */
using DevExpress.Mvvm.Native;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PrisaRio;
using QuaveVia;
using QuaveVia.PsrService;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Most members read Application, which stays null until Initialize has loaded a record.
    /// ApplicationName dereferences it without a null check.
    /// </summary>
    public class ApplicationEditModel : PsrEditModelBase
    {
        #region Private members
        /// <summary>
        /// Guid.Empty for a new application. Load then grants edit rights without asking the
        /// server.
        /// </summary>
        private readonly Guid _applicationId;
        private readonly JalrotorApplicationType _newApplicationType;
        /// <summary>
        /// Ids queued by AddContainerId. After a new application has been added, each one is linked
        /// to it through the password handler.
        /// </summary>
        private readonly List<Guid> _containerIds;
        /// <summary>
        /// Parent unit recorded by Load. It is compared with ParentOrganisationUnitId to detect a
        /// move and to decide whether SaveApplication calls MoveData.
        /// </summary>
        private Guid _initialParentId;
        private Guid _parentOrganisationUnitId;
        private bool _userCanEdit;
        private bool _isNewApplication;
        private long _loadingTime;
        private ApplicationSsoSettingsBinding _ssoSettings;
        private ApplicationRdpSettingsBinding _rdpSettings;
        private ApplicationSshSettingsBinding _sshSettings;
        private ApplicationEditBindingObject _application;
        private ApplicationWebSettingsBinding _webSettings;
        private ApplicationSamlSettingsBinding _samlSettings;
        private bool _isSamlConfiguredAutomatically;
        private bool _footerAllowVerticalSizing;
        private bool _isReadonly;
        #endregion

        #region Constructors

        /// <summary>
        /// Both public constructors chain here, so every instance listens for data-right changes
        /// from the start. When CurrentSession.Aggregators is null, no subscription is made and
        /// rights are never rechecked.
        /// </summary>
        private ApplicationEditModel()
        {
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationEditModel"/> class.
        /// </summary>
        /// <param name="newApplicationType">New type of the application.</param>
        public ApplicationEditModel(JalrotorApplicationType newApplicationType) : this()
        {
            // New-application constructor: empty id and an editable view. The blank record of
            // newApplicationType is only created when Initialize runs Load.
            _containerIds = new List<Guid>();
            _applicationId = Guid.Empty;
            _newApplicationType = newApplicationType;
            IsReadonly = false;
            IsNewApplication = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationEditModel"/> class.
        /// </summary>
        /// <param name="applicationId">The application unique identifier.</param>
        /// <param name="isReadonly">Defines the usage of the view.</param>
        public ApplicationEditModel(Guid applicationId, bool isReadonly = true) : this()
        {
            // Existing-application constructor: opens read-only unless told otherwise, and Load
            // fetches the record by this id.
            _containerIds = new List<Guid>();
            _applicationId = applicationId;
            IsReadonly = isReadonly;
            IsNewApplication = false;
        }

        #endregion
        #region Base Properties

        /// <summary>
        /// Bridges the base class to the wrapped record's data tags. Reads give null and writes are
        /// ignored while no Application is loaded.
        /// </summary>
        internal override List<JalrotorDataTag> BaseMtoDataTags
        {
            get => Application?.Application?.DataTags;
            set
            {
                if (Application != null)
                {
                    Application.Application.DataTags = value;
                }
            }
        }

        /// <summary>
        /// Replaces the wrapped record. The as cast stores null when the value is not a
        /// JalrotorApplication.
        /// </summary>
        internal override JalrotorData BaseData
        {
            get => Application?.Application;
            set
            {
                if (Application != null)
                {
                    Application.Application = value as JalrotorApplication;
                }
            }
        }

        internal override bool IsNewData
        {
            get => IsNewApplication;
            set => IsNewApplication = value;
        }

        /// <summary>
        /// The base class receives the currently selected parent unit, not the one recorded at load
        /// time.
        /// </summary>
        internal override Guid BaseParentId()
        {
            return ParentOrganisationUnitId;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [application setting changed].
        /// </summary>
        public event ApplicationSettingChangedEventHandler ApplicationSettingChanged;

        /// <summary>
        /// Raised for every property change of the record or of a subscribed settings binding, and
        /// whenever the SAML mode is set.
        /// </summary>
        private void OnApplicationSettingChanged()
        {
            ApplicationSettingChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public bool Initialize()
        {
            // Returns false when no record could be created or fetched. An exception while
            // building the bindings is only logged, so the result can be true even when the
            // settings failed to load.
            return Load();
        }

        /// <summary>
        /// Discards the changes.
        /// </summary>
        public void DiscardChanges()
        {
            // Rebuilds the model from the server, or from a fresh blank record for a new
            // application, which drops unsaved edits. The result of Load is ignored, so a failed
            // fetch leaves the current state in place.
            Load();
        }

        /// <summary>
        /// Checks if should be possible to put this container to another ou.
        /// </summary>
        /// <returns></returns>
        public bool CheckIfParentUnitCanMove()
        {
            // A new application may always pick its parent. An existing one needs an editable view
            // and the move right on the record. IsOrganisationUnitEnabled exposes this result.
            return IsNewApplication || (!IsReadonly && Application?.Application?.CheckRights(SessionId, Rights.RightMove) == true);
        }

        /// <summary>
        /// Checks if [parent unit has changed].
        /// </summary>
        public bool CheckIfParentUnitHasChanged()
        {
            // For a new application the first Load sets the parent to the current user but leaves
            // _initialParentId at Guid.Empty, so this reports true right after loading.
            return _initialParentId != ParentOrganisationUnitId;
        }

        /// <summary>
        /// Indicates if user has right to make a child-object in specific organisation-unit
        /// </summary>
        /// <param name="organisationUnitId"></param>
        /// <returns></returns>
        public bool HasAppendRight(Guid organisationUnitId)
        {
            // Looks the unit up in the session's cached unit list. An unknown id gives false, a
            // user unit always allows appending, and any other unit needs the append right.
            var ou = SingletonOrganisationUnitNodesList.GetInstance(SessionId).GetOrganisationUnitById(organisationUnitId);
            if (ou == null)
            {
                return false;
            }

            //If org is user-org -> return true
            if (ou is JalrotorOrganisationUnitUser)
            {
                return true;
            }

            return ou.CheckRights(SessionId, Rights.RightAppend);
        }

        /// <summary>
        /// Saves the application.
        /// </summary>
        public void SaveApplication(Action<Exception> inheritanceExceptionOccurred = null)
        {
            // Nothing is saved while no record is loaded.
            if (Application?.Application == null)
            {
                return;
            }

            // Example: a 256-character name throws here, while exactly 255 passes. An empty name
            // skips the check.
            if (!string.IsNullOrEmpty(Application.Name) && ApplicationName.Length > 255)
            {
                throw new JalrotorExceptionPlausibility("The container name must not exceed the length of 255 characters.", JalrotorExceptionCode.ApplicationNameTooLong);
            }

            // Only one SAML mode is persisted. Automatic mode keeps the metadata content and
            // blanks entity id, ACS URL and certificate. Manual mode blanks the metadata content.
            if (SelectedApplicationType == JalrotorApplicationType.MtoApplicationSaml)
            {
                if (IsSamlConfiguredAutomatically)
                {
                    SamlSettings.EntityId = string.Empty;
                    SamlSettings.AcsUrl = string.Empty;
                    SamlSettings.CertificatePem = string.Empty;
                }
                else
                {
                    SamlSettings.ConfigContent = string.Empty;
                }
            }

            // Writes the edited settings of the record's own type back into the record. This
            // relies on the binding that LoadApplicationSettings created for that same type.
            switch (SelectedApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationSso:
                    Application.Application.SetSettings(SsoSettings.SsoSettings);
                    break;
                case JalrotorApplicationType.MtoApplicationRdp:
                    Application.Application.SetSettings(RdpSettings.RdpSettings);
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    Application.Application.SetSettings(SshSettings.SshSettings);
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    Application.Application.SetSettings(WebSettings.WebSettings);
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    Application.Application.SetSettings(SamlSettings.SamlSettings);
                    break;
            }


            if (IsNewApplication)
            {
                // Data rights for the new record come from the templates currently chosen in the
                // base model.
                var dataRights = CurrentDataRightTemplates.Select(d => d.DataRightTemplate).ToList();

                // A null result, or a null session, leaves the model in new mode, so the next save
                // again takes the add path.
                var newApplication = Session?.ApplicationHandler.AddApplication(Application.Application, ParentOrganisationUnitId, dataRights, SelectedTemplateGroup?.Id, inheritanceExceptionOccurred);
                if (newApplication != null)
                {
                    // Switched before the reload so that later saves take the update path.
                    IsNewApplication = false;
                    CurrentSession.Aggregators?.PublishAddEvent(SessionId, newApplication);

                    // Reloads from the server so the binding reflects the stored record with its
                    // assigned id. The Application setter reruns CheckPlausi.
                    Application = new ApplicationEditBindingObject(Session?.ApplicationHandler.GetApplication(newApplication.Id));

                    // Queued containers are linked only now, because the new application id is
                    // needed.
                    foreach (var t in _containerIds)
                        Session.PasswordHandler.AddApplicationLink(t, newApplication.Id);
                }
            }
            else
            {
                // Copy of the parent recorded by Load, used below to decide on a move.
                var previousParentId = _initialParentId;

                // update Application
                Session?.ApplicationHandler.UpdateApplication(Application.Application);

                //publish edit event 
                CurrentSession.Aggregators?.PublishEditEvent(SessionId, Application.Application);

                //get new application data
                Application = new ApplicationEditBindingObject(Session?.ApplicationHandler.GetApplication(Application.Application.Id));

                //moving Container
                if (previousParentId != ParentOrganisationUnitId && ParentOrganisationUnitId != Guid.Empty)
                {
                    // Moves only when the chosen parent differs from the loaded one and is not
                    // Guid.Empty. This runs after the update, the edit event and the reload, using
                    // the reloaded record's id.
                    Session?.DataHandler.MoveData(Application.Application.Id, ParentOrganisationUnitId);
                }
            }

            // Raised again so views reread the mode after a save.
            OnPropertyChanged(nameof(IsNewApplication));
        }

        /// <summary>
        /// Checks if a new Organisation Unit is selected.
        /// </summary>
        /// <returns></returns>
        public bool CheckIfSelectedParentUnitNotEmpty()
        {
            // Guid.Empty means that no unit has been chosen.
            return ParentOrganisationUnitId != Guid.Empty;
        }

        /// <summary>
        /// Sets the sso configuration.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <exception cref="InvalidOperationException">
        /// Application null or invalid Application type
        /// </exception>
        public void SetSsoConfig(SsoConfig config)
        {
            // Only valid for SSO applications. Replacing the binding raises changes for
            // SsoSettings and HasSsoConfig.
            if (Application == null || Application.ApplicationType != JalrotorApplicationType.MtoApplicationSso)
            {
                throw new InvalidOperationException("Application null or invalid Application type");
            }

            SsoSettings = new ApplicationSsoSettingsBinding(config);
            OnPropertyChanged(nameof(HasSsoConfig));
        }

        /// <summary>
        /// Adds the container identifier.
        /// </summary>
        /// <param name="containerId">The container identifier.</param>
        public void AddContainerId(Guid containerId)
        {
            // Duplicates and Guid.Empty are ignored.
            if (!_containerIds.Contains(containerId) && containerId != Guid.Empty)
            {
                _containerIds.Add(containerId);
            }
        }

        /// <summary>
        /// Indicates if user has rights to show session-records
        /// </summary>
        /// <returns></returns>
        public bool HasSessionRecordingRight()
        {
            // Unlike UserCanAddTag, an exception from the option lookup is not caught here.
            return Session.OptionHandler.GetBoolOption("UserRightOptionCanShowApplicationRecord", false, false, false);
        }

        /// <summary>
        /// Validation of the model properties
        /// </summary>
        public bool Plausi(ref List<string> errors)
        {
            // A null list is replaced and handed back to the caller through ref. Only RDP and SAML
            // records have checks; other types always pass. Example: a SAML record in manual mode
            // with an empty ACS URL adds one error and returns false.
            errors ??= new List<string>();

            switch (SelectedApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationRdp:
                    GetRdpErrors(ref errors);
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    GetSamlErrors(ref errors);
                    break;
            }

            return !errors.Any();
        }

        /// <summary>
        /// Indicates if the current user is allowed to add a tag
        /// </summary>
        /// <returns></returns>
        public bool UserCanAddTag()
        {
            try
            {
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (Exception ex)
            {
                // Any failure of the option lookup is logged and treated as no right.
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        #endregion

        #region Private methods 

        /// <summary>
        /// Gets RDP plausibility errors.
        /// </summary>
        /// <param name="errors">The errors.</param>
        private void GetRdpErrors(ref List<string> errors)
        {
            // Adds at most one error: the message for an invalid RDP IP address, if there is one.
            errors ??= new List<string>();

            var ipAddressError = GetErrrorForInvalidIpAddress(RdpSettings.IpAddress);

            if (!string.IsNullOrWhiteSpace(ipAddressError))
            {
                errors.Add(ipAddressError);
            }
        }

        /// <summary>
        /// Gets SAML plausibility errors.
        /// </summary>
        /// <param name="errors">The errors.</param>
        private void GetSamlErrors(ref List<string> errors)
        {
            errors ??= new List<string>();

            // Automatic mode requires metadata content. Manual mode requires entity id and ACS
            // URL, each adding its own error; the certificate is not checked.
            if (IsSamlConfiguredAutomatically)
            {
                var metadataError = GetErrorForNullOrWhitespace(SamlSettings.ConfigContent);

                if (!string.IsNullOrWhiteSpace(metadataError))
                {
                    errors.Add(metadataError);
                }
            }
            else
            {
                var entityIdError = GetErrorForNullOrWhitespace(SamlSettings.EntityId);

                if (!string.IsNullOrWhiteSpace(entityIdError))
                {
                    errors.Add(entityIdError);
                }

                var acsUrlError = GetErrorForNullOrWhitespace(SamlSettings.AcsUrl);

                if (!string.IsNullOrWhiteSpace(acsUrlError))
                {
                    errors.Add(acsUrlError);
                }
            }
        }

        /// <summary>
        /// Gets the parent unique identifier.
        /// </summary>
        /// <returns></returns>
        private Guid GetParentId()
        {
            // With no record loaded there is no parent.
            if (Application?.Application == null)
            {
                return Guid.Empty;
            }

            // A new record reports the current user as its parent. An existing one takes the first
            // data binding whose parent is a user or group, or Guid.Empty when there is none or
            // the lookup gives null.
            if (IsNewApplication)
            {
                // return current user id as parent
                return CurrentSession.User.Id;
            }

            var bindings = Session?.DataBindingHandler.GetDataBindingByData(Application.Application.Id);

            return bindings?.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser || b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup)?.ParentDataId ?? Guid.Empty;
        }

        /// <summary>
        /// Gets the application configuration.
        /// </summary>
        private bool Load()
        {
            // Times fetching and wrapping the record; the milliseconds go to LoadingTime.
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            JalrotorApplication application;

            // A new record is created locally with the requested type, with no server call.
            if (IsNewApplication)
            {
                application = new JalrotorApplication
                {
                    ApplicationType = _newApplicationType,
                };
            }
            else
            {
                application = Session?.ApplicationHandler.GetApplication(_applicationId);
            }

            // Nothing in the model is changed when the record cannot be obtained.
            if (application == null)
            {
                return false;
            }

            // Errors from wrapping the record or deserializing its settings are logged and
            // swallowed, so loading continues with whatever settings bindings exist.
            try
            {
                Application = new ApplicationEditBindingObject(application);
                LoadApplicationSettings();
                OnPropertyChanged(nameof(ApplicationName));
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on Deserialize Application Settings", ex, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
            }

            // Each Load subscribes to the new binding object, so edits to the record raise
            // ApplicationSettingChanged.
            Application.PropertyChanged += SettingsPropertyChanged;

            stopWatch.Stop();
            LoadingTime = stopWatch.ElapsedMilliseconds;

            // Check if current user has edit rights
            UserCanEdit = _applicationId == Guid.Empty || application.CheckRights(SessionId, Rights.RightWrite);

            // Worked cases. A first load of a new record, with no parent yet, sets the parent to
            // the current user and leaves _initialParentId at Guid.Empty. A reload of a new record
            // whose parent is already set takes the else branch, where GetParentId also returns
            // the current user and records it as the initial parent. An existing record takes its
            // user or group binding parent.
            if (IsNewApplication && ParentOrganisationUnitId == Guid.Empty)
            {
                ParentOrganisationUnitId = CurrentSession.User.Id;
            }
            else
            {
                ParentOrganisationUnitId = GetParentId();
                _initialParentId = ParentOrganisationUnitId;
            }

            return true;
        }



        /// <summary>
        /// Loads the application settings.
        /// </summary>
        private void LoadApplicationSettings()
        {
            // Skips when no record is loaded, or when an existing record has no id. New records
            // get default settings objects; existing ones deserialize theirs with GetSettings.
            if (Application?.Application == null || (IsNewApplication == false && Application.Application.Id == Guid.Empty))
            {
                return;
            }

            switch (Application.ApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationRdp:
                    RdpSettings = new ApplicationRdpSettingsBinding(IsNewApplication ? new MtoRdpSettings() : Application.Application.GetSettings<MtoRdpSettings>());
                    RdpSettings.PropertyChanged += SettingsPropertyChanged;
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    SshSettings = new ApplicationSshSettingsBinding(IsNewApplication ? new MtoSshSettings() : Application.Application.GetSettings<MtoSshSettings>());
                    SshSettings.PropertyChanged += SettingsPropertyChanged;
                    break;
                case JalrotorApplicationType.MtoApplicationSso:
                    SsoSettings = new ApplicationSsoSettingsBinding(IsNewApplication ? new SsoConfig() : Application.Application.GetSettings<SsoConfig>());
                    SsoSettings.PropertyChanged += SettingsPropertyChanged;
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    FillScript fillScript;
                    if (IsNewApplication)
                    {
                        // A new web record starts with an empty URL rather than a default
                        // FillScript.
                        fillScript = new FillScript { Url = string.Empty };
                    }
                    else
                    {
                        fillScript = Application.Application.GetSettings<FillScript>();
                    }

                    WebSettings = new ApplicationWebSettingsBinding(fillScript);
                    WebSettings.PropertyChanged += SettingsPropertyChanged;
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    SamlSettings = new ApplicationSamlSettingsBinding(IsNewApplication ? new MtoSamlSettings() : Application.Application.GetSettings<MtoSamlSettings>());
                    // Stored metadata content switches the view to automatic mode. This method
                    // only ever sets the flag to true.
                    if (!string.IsNullOrEmpty(SamlSettings.ConfigContent))
                    {
                        IsSamlConfiguredAutomatically = true;
                    }

                    SamlSettings.PropertyChanged += SettingsPropertyChanged;
                    break;
            }
        }

        /// <summary>
        /// Called when [settings changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void SettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores which property changed; any change raises the same event.
            OnApplicationSettingChanged();
        }

        /// <summary>
        /// Called when [data rights changed].
        /// </summary>
        /// <param name="rightBinding">The right binding.</param>
        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            // Ignores events for other records.
            if (Application?.Application == null || rightBinding.DataId != Application.Application.Id)
            {
                return;
            }

            // Write access is rechecked on each event. Losing it forces read-only and invokes
            // DataRightWriteLost, while regaining it does not clear IsReadonly.
            UserCanEdit = Application.Application.CheckRights(SessionId, Rights.RightWrite);
            OnPropertyChanged(nameof(IsOrganisationUnitEnabled));

            if (!UserCanEdit)
            {
                IsReadonly = true;
                DataRightWriteLost?.Invoke();
            }
        }

        #endregion

        #region CheckPlausi

        private void CheckPlausi()
        {
            // Clears every property error first, so only the name-length error from this pass
            // remains. It runs from the Application and ApplicationName setters.
            ClearErrorsForAllProperties();
            AddError(GetErrorForValueIsTooLong(ApplicationName, 255), nameof(ApplicationName));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the parent organisation unit identifier.
        /// </summary>
        public Guid ParentOrganisationUnitId
        {
            get => _parentOrganisationUnitId;
            set
            {
                // Raises a change on every set, even when the value is unchanged.
                _parentOrganisationUnitId = value;
                OnPropertyChanged(nameof(ParentOrganisationUnitId));
            }
        }


        /// <summary>
        /// Gets if user can edit data, depends on rights.
        /// </summary>
        public bool UserCanEdit
        {
            get => _userCanEdit;
            set
            {
                _userCanEdit = value;
                OnPropertyChanged(nameof(UserCanEdit));
            }
        }

        /// <summary>
        /// Gets the loading time in milliseconds.
        /// </summary>
        public long LoadingTime
        {
            get => _loadingTime;
            set
            {
                _loadingTime = value;
                OnPropertyChanged(nameof(LoadingTime));
            }
        }

        /// <summary>
        /// Gets or sets the sso settings.
        /// </summary>
        public ApplicationSsoSettingsBinding SsoSettings
        {
            get => _ssoSettings;
            set
            {
                _ssoSettings = value;
                OnPropertyChanged(nameof(SsoSettings));
            }
        }

        /// <summary>
        /// Gets or sets the RDP settings.
        /// </summary>
        public ApplicationRdpSettingsBinding RdpSettings
        {
            get => _rdpSettings;
            set
            {
                _rdpSettings = value;
                OnPropertyChanged(nameof(RdpSettings));
            }
        }

        /// <summary>
        /// Gets or sets the SSH settings.
        /// </summary>
        public ApplicationSshSettingsBinding SshSettings
        {
            get => _sshSettings;
            set
            {
                _sshSettings = value;
                OnPropertyChanged(nameof(SshSettings));
            }
        }

        /// <summary>
        /// Gets or sets the application.
        /// </summary>
        public ApplicationEditBindingObject Application
        {
            get => _application;
            set
            {
                // The setter reruns CheckPlausi, which reads ApplicationName, so the value must
                // not be null.
                _application = value;
                CheckPlausi();
                OnPropertyChanged(nameof(Application));
            }
        }

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        public string ApplicationName
        {
            // Reads and writes go straight to the binding object. A write revalidates the length
            // but raises no change for ApplicationName itself.
            get => Application.Name;
            set
            {
                Application.Name = value;
                CheckPlausi();
            }
        }

        /// <summary>
        /// Gets or sets the web settings.
        /// </summary>
        public ApplicationWebSettingsBinding WebSettings
        {
            get => _webSettings;
            set => SetProperty(ref _webSettings, value);
        }

        /// <summary>
        /// Gets or sets the SAML settings.
        /// </summary>
        public ApplicationSamlSettingsBinding SamlSettings
        {
            get => _samlSettings;
            set => SetProperty(ref _samlSettings, value);
        }

        /// <summary>
        /// Gets or sets the value which determines if SAML will be configured automatically or manually
        /// </summary>
        public bool IsSamlConfiguredAutomatically
        {
            get { return _isSamlConfiguredAutomatically; }
            set
            {
                // A mode switch counts as a settings change, so ApplicationSettingChanged is
                // raised after the property notification.
                SetProperty(ref _isSamlConfiguredAutomatically, value);
                OnApplicationSettingChanged();
            }
        }

        /// <summary>
        /// Gets the type of the selected application.
        /// </summary>
        private JalrotorApplicationType SelectedApplicationType => Application?.ApplicationType ?? JalrotorApplicationType.MtoApplicationRdp;

        /// <summary>
        /// Gets or sets the footer allow vertical sizing.
        /// </summary>
        public bool FooterAllowVerticalSizing
        {
            get => _footerAllowVerticalSizing;
            set
            {
                _footerAllowVerticalSizing = value;
                OnPropertyChanged(nameof(FooterAllowVerticalSizing));
            }
        }

        /// <summary>
        /// Gets if the organisation unit combobox is enabled.
        /// </summary>
        public bool IsOrganisationUnitEnabled => CheckIfParentUnitCanMove();

        /// <summary>
        /// Gets if the view is readonly
        /// </summary>
        public bool IsReadonly
        {
            get { return _isReadonly; }
            set
            {
                _isReadonly = value;
                OnPropertyChanged(nameof(IsReadonly));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has sso configuration.
        /// </summary>
        public bool HasSsoConfig
        {
            get
            {
                if (Application == null || Application.ApplicationType != JalrotorApplicationType.MtoApplicationSso)
                {
                    return false;
                }

                // True only for an SSO record whose settings contain at least one item.
                return SsoSettings?.SsoSettings?.Items != null && SsoSettings.SsoSettings.Items.Count > 0;
            }
        }

        /// <summary>
        /// Return the width if label depends on Application type
        /// </summary>
        public double ItemLabelWidth
        {
            get
            {
                // All five known types give 205 and any other value gives NaN. With no Application
                // the RDP fallback of SelectedApplicationType applies, giving 205.
                switch (SelectedApplicationType)
                {
                    case JalrotorApplicationType.MtoApplicationRdp:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSsh:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSso:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationWeb:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSaml:
                        return 205;
                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// Gets whether the footer is visible
        /// </summary>
        public bool IsFooterVisible { get; set; }

        /// <summary>
        /// Indicates if the current model is for a new application. 
        /// </summary>
        public bool IsNewApplication
        {
            get { return _isNewApplication; }
            // Changed by the constructors, by a successful add in SaveApplication, or by the base
            // class through IsNewData.
            private set => SetProperty(ref _isNewApplication, value);
        }
        #endregion

        #region Action
        /// <summary>
        /// Occurs when data right to write lost.
        /// </summary> 
        public Action DataRightWriteLost { get; set; }

        #endregion
        /// <summary>
        /// Same comparison as CheckIfParentUnitHasChanged, exposed as a property.
        /// </summary>
        public bool OuHasChanged => !_initialParentId.Equals(ParentOrganisationUnitId);

        #region DisposeModel
        /// <summary>
        /// Detaches the change forwarding from the record and from the RDP, SSH and SSO bindings.
        /// </summary>
        protected override void DisposeModel()
        {
            if (RdpSettings != null)
            {
                RdpSettings.PropertyChanged -= SettingsPropertyChanged;
            }

            if (SshSettings != null)
            {
                SshSettings.PropertyChanged -= SettingsPropertyChanged;
            }

            if (SsoSettings != null)
            {
                SsoSettings.PropertyChanged -= SettingsPropertyChanged;
            }

            if (Application != null)
            {
                Application.PropertyChanged -= SettingsPropertyChanged;
            }
        }
        #endregion
    }
}
