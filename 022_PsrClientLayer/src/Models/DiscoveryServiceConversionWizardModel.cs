/*
 * Backs a wizard that turns containers found by a discovery system task into server data. The user
 * picks a task, loads its discovered containers into DiscoveredItemInfos through
 * GetDiscoveredContainerInfos, and maps discovered properties to formular fields per source type
 * in MappingsByDiscoveredType and FormularByDiscoveredType. Every change to DiscoveredItemInfos
 * rebuilds ColumNamesByDiscoveredType and raises ColumNamesByDiscoveredTypeChanged so views can
 * refresh their column choices. Password reset options are gathered through checkbox and trigger
 * properties whose changes call RaiseConfigChanged. RunConversion packs all of this into one
 * ResetConfig, has the server create the data, applies the returned data rights and can then
 * execute the created resets.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Initialize must run before the UserCanAdd flags hold the session's rights; until then they
    /// are false, so CreatePasswordReset refuses true.
    /// </summary>
    public class DiscoveryServiceConversionWizardModel : ConversionWizardModelBase
    {
        #region Var

        private Guid _parentOrganisationUnitId;
        /// <summary>
        /// Key is the system task id sent as ResetConfig.TaskId and used to filter discovered
        /// containers; Value is its display text. Null means no task is chosen.
        /// </summary>
        private KeyValuePair<Guid, string>? _selectedDiscoveredContainerSystemTask;
        private bool _userCanAddTag;
        private bool _userCanAddPassword;
        private bool _userCanAddPasswordReset;
        private bool _userCanAddFormular;
        private bool _createPasswordReset;
        /// <summary>
        /// Set to true in the constructor, so created resets are executed unless the user clears
        /// it.
        /// </summary>
        private bool _executeResetsAfterCreation;
        private JalrotorOrganisationUnitUser _responsibleUser;
        private string _responsibleUserName;
        /// <summary>
        /// The three trigger dictionaries are filled on first read of their properties and then
        /// reused.
        /// </summary>
        private Dictionary<JalrotorPasswordResetTrigger, string> _afterRevealedTrigger;
        private JalrotorPasswordResetTrigger? _selectedAfterRevealedTrigger;
        private Dictionary<JalrotorPasswordResetTrigger, string> _afterChangedTrigger;
        private Dictionary<PasswordResetAfterExpiredTrigger, string> _afterExpiredTrigger;
        private JalrotorPasswordResetTrigger? _selectedAfterChangedTrigger;
        private PasswordResetAfterExpiredTrigger? _selectedAfterExpiredTrigger;
        private bool _afterExpiredChecked;
        private bool _triggerAfterRevealedChecked;
        private bool _triggerAfterChangedChecked;

        /// <summary>
        /// Marker compared with DiscoveredItemMapping.SpecialFieldIdentifier in RunConversion; a
        /// mapping carrying it supplies the reset name field instead of a formular field.
        /// </summary>
        public readonly string DiscoveredFieldNameForResetName = DynamicConversionWizardViewResource.PasswordReset;

        /// <summary>
        /// Raised after ColumNamesByDiscoveredType has been rebuilt from the current discovered
        /// items.
        /// </summary>
        public EventHandler ColumNamesByDiscoveredTypeChanged;

        private bool _isLoading;

        #endregion Var

        #region Constructor

        public DiscoveryServiceConversionWizardModel()
        {
            // All collections are created once here and exposed as get-only, so views can bind to
            // them for the model's lifetime.
            DiscoveredItemInfos = new AddRangeObservableCollection<DiscoveredContainerTreeBindingBase>();
            SelectedDiscoveredInfos = new AddRangeObservableCollection<DiscoveredContainerTreeBindingBase>();
            DiscoveredContainersSystemTasks = new AddRangeObservableCollection<KeyValuePair<Guid, string>>();
            ColumNamesByDiscoveredType = new Dictionary<JalrotorDiscoveredAccountSourceType, List<PropertyNameInfo>>();
            MappingsByDiscoveredType = new Dictionary<JalrotorDiscoveredAccountSourceType, List<DiscoveredItemMapping>>();
            FormularByDiscoveredType = new Dictionary<JalrotorDiscoveredAccountSourceType, JalrotorContainer>();
           _executeResetsAfterCreation = true;
            // Subscribing here keeps ColumNamesByDiscoveredType in step with DiscoveredItemInfos;
            // DisposeModel removes the handler.
            DiscoveredItemInfos.CollectionChanged += DiscoveredItemInfos_CollectionChanged;
        }
        #endregion Constructor

        #region Properties

        public override string TaskName => DynamicConversionWizardViewResource.DiscoveryServiceConversionTaskName;

        public override string ConversionErrorListTitle => DynamicConversionWizardViewResource.DiscoveryServiceConversionErrorTitle;

        public override bool ConfigureParentOrganisationUnitId => true;

        public override bool UseDataRightTemplates => true;

        public override Guid ParentOrganisationUnitId
        {
            get => _parentOrganisationUnitId;
            set => SetProperty(ref _parentOrganisationUnitId, value);
        }

        public AddRangeObservableCollection<KeyValuePair<Guid, string>> DiscoveredContainersSystemTasks { get; }

        public KeyValuePair<Guid, string>? SelectedDiscoveredContainerSystemTask
        {
            get => _selectedDiscoveredContainerSystemTask;
            set => SetProperty(ref _selectedDiscoveredContainerSystemTask, value);
        }

        public AddRangeObservableCollection<DiscoveredContainerTreeBindingBase> DiscoveredItemInfos { get; }

        public AddRangeObservableCollection<DiscoveredContainerTreeBindingBase> SelectedDiscoveredInfos { get; }

        public override bool UserCanAddTag => _userCanAddTag;

        public bool UserCanAddPassword => _userCanAddPassword;

        public bool UserCanAddPasswordReset => _userCanAddPasswordReset;

        public bool UserCanAddFormular => _userCanAddFormular;

        /// <summary>
        /// Turning resets on is ignored while the user lacks the reset right; turning them off is
        /// always accepted.
        /// </summary>
        public bool CreatePasswordReset
        {
            get => _createPasswordReset;
            set
            {
                if (!UserCanAddPasswordReset && value) return;
                // RaiseConfigChanged runs only when SetProperty reports a change, so setting the
                // same value twice notifies once.
                if (SetProperty(ref _createPasswordReset, value))
                    RaiseConfigChanged();
            }
        }

        public bool ExecuteResetsAfterCreation
        {
            get => _executeResetsAfterCreation;
            set
            {
                if (SetProperty(ref _executeResetsAfterCreation, value))
                    RaiseConfigChanged();
            }
        }

        public JalrotorOrganisationUnitUser ResponsibleUser
        {
            get => _responsibleUser;
            set
            {
                // Keeps ResponsibleUserName in step with the user: it becomes the user's DataName,
                // or null when the user is cleared.
                if (SetProperty(ref _responsibleUser, value)) 
                {
                    ResponsibleUserName = value?.DataName();
                    RaiseConfigChanged();
                }
            }
        }

        public string ResponsibleUserName
        {
            get => _responsibleUserName;
            private set => SetProperty(ref _responsibleUserName, value);
        }

        /// <summary>
        /// Holds only the JalrotorPasswordResetTrigger values whose enum name contains
        /// "AfterRevealed", each mapped to its localized text from PasswordResetEditViewResource.
        /// </summary>
        public Dictionary<JalrotorPasswordResetTrigger, string> AfterRevealedTrigger
        {
            get
            {
                if (_afterRevealedTrigger != null)
                    return _afterRevealedTrigger;

                _afterRevealedTrigger = new Dictionary<JalrotorPasswordResetTrigger, string>();
                foreach (JalrotorPasswordResetTrigger value in Enum.GetValues(typeof(JalrotorPasswordResetTrigger)))
                {
                    if (!value.ToString().Contains("AfterRevealed"))
                        continue;
                    _afterRevealedTrigger.Add(value, Utils.LanguageHelper.GetStringResourceByName(value.ToString(), typeof(PasswordResetEditViewResource)));
                }
                return _afterRevealedTrigger;
            }
        }

        public JalrotorPasswordResetTrigger? SelectedAfterRevealedTrigger
        {
            get => _selectedAfterRevealedTrigger;
            set
            {
                if (SetProperty(ref _selectedAfterRevealedTrigger, value))
                    RaiseConfigChanged();
            }
        }

        /// <summary>
        /// Same scheme as AfterRevealedTrigger, but selects the enum names that contain
        /// "AfterLastChanged".
        /// </summary>
        public Dictionary<JalrotorPasswordResetTrigger, string> AfterChangedTrigger
        {
            get
            {
                if (_afterChangedTrigger != null)
                    return _afterChangedTrigger;

                _afterChangedTrigger = new Dictionary<JalrotorPasswordResetTrigger, string>();
                foreach (JalrotorPasswordResetTrigger value in Enum.GetValues(typeof(JalrotorPasswordResetTrigger)))
                {
                    if (!value.ToString().Contains("AfterLastChanged"))
                        continue;
                    _afterChangedTrigger.Add(value, Utils.LanguageHelper.GetStringResourceByName(value.ToString(), typeof(PasswordResetEditViewResource)));
                }
                return _afterChangedTrigger;
            }
        }

        /// <summary>
        /// Unlike the two trigger lists above, takes every PasswordResetAfterExpiredTrigger value
        /// without filtering by name.
        /// </summary>
        public Dictionary<PasswordResetAfterExpiredTrigger, string> AfterExpiredTrigger
        {
            get
            {
                if (_afterExpiredTrigger != null)
                    return _afterExpiredTrigger;

                _afterExpiredTrigger = new Dictionary<PasswordResetAfterExpiredTrigger, string>();
                foreach (PasswordResetAfterExpiredTrigger value in Enum.GetValues(typeof(PasswordResetAfterExpiredTrigger)))
                    _afterExpiredTrigger.Add(value, Utils.LanguageHelper.GetStringResourceByName(value.ToString(), typeof(PasswordResetEditViewResource)));
                return _afterExpiredTrigger;
            }
        }

        public JalrotorPasswordResetTrigger? SelectedAfterChangedTrigger
        {
            get => _selectedAfterChangedTrigger;
            set
            {
                if (SetProperty(ref _selectedAfterChangedTrigger, value))
                    RaiseConfigChanged();
            }
        }

        public PasswordResetAfterExpiredTrigger? SelectedAfterExpiredTrigger
        {
            get => _selectedAfterExpiredTrigger;
            set
            {
                if (SetProperty(ref _selectedAfterExpiredTrigger, value))
                    RaiseConfigChanged();
            }
        }

        /// <summary>
        /// Checking selects the first trigger that AfterExpiredTrigger enumerates, unchecking
        /// clears the selection; if the list were empty, FirstOrDefault would give the enum's
        /// default value. The trigger setter then raises RaiseConfigChanged.
        /// </summary>
        public bool AfterExpiredChecked
        {
            get => _afterExpiredChecked;
            set
            {
                if (!SetProperty(ref _afterExpiredChecked, value))
                    return;
                if (!value)
                    SelectedAfterExpiredTrigger = null;
                else
                    SelectedAfterExpiredTrigger = AfterExpiredTrigger.FirstOrDefault().Key;
            }
        }

        /// <summary>
        /// Same pattern for the revealed trigger: checking picks the first entry of
        /// AfterRevealedTrigger, unchecking sets SelectedAfterRevealedTrigger to null.
        /// </summary>
        public bool TriggerAfterRevealedChecked
        {
            get => _triggerAfterRevealedChecked;
            set
            {
                if (!SetProperty(ref _triggerAfterRevealedChecked, value))
                    return;
                if (!value)
                    SelectedAfterRevealedTrigger = null;
                else
                    SelectedAfterRevealedTrigger = AfterRevealedTrigger.FirstOrDefault().Key;
            }
        }

        /// <summary>
        /// Same pattern for the last-changed trigger, using AfterChangedTrigger.
        /// </summary>
        public bool TriggerAfterChangedChecked
        {
            get => _triggerAfterChangedChecked;
            set
            {
                if (!SetProperty(ref _triggerAfterChangedChecked, value))
                    return;
                if (!value)
                    SelectedAfterChangedTrigger = null;
                else
                    SelectedAfterChangedTrigger = AfterChangedTrigger.FirstOrDefault().Key;
            }
        }

        private void RaiseColumNamesByDiscoveredTypeChanged() => ColumNamesByDiscoveredTypeChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Built from scratch in DiscoveredItemInfos_CollectionChanged; it holds one list of
        /// distinct property names per discovered source type.
        /// </summary>
        public Dictionary<JalrotorDiscoveredAccountSourceType, List<PropertyNameInfo>> ColumNamesByDiscoveredType { get; }

        public Dictionary<JalrotorDiscoveredAccountSourceType, List<DiscoveredItemMapping>> MappingsByDiscoveredType { get; }

        public Dictionary<JalrotorDiscoveredAccountSourceType, JalrotorContainer> FormularByDiscoveredType { get; }

        /// <summary>
        /// Unlike the other properties, the setter raises IsLoading even when the value is
        /// unchanged.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        #endregion Properties


        /// <summary>
        /// The options are read on the calling thread, and only the field updates and notifications
        /// run on the UI thread.
        /// </summary>
        public override void Initialize()
        {
            bool userCanAddTag = this.Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false) ?? false;
            bool canAddPassword = this.Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddPassword", false, true) ?? false;
            bool canAddPasswordReset = this.Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddPasswordReset", false, true) ?? false;
            bool canAddFormular = this.Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddFormular", false, true) ?? false;

            PsrBindableBase.RunOnUiThread(() =>
            {
                _userCanAddTag = userCanAddTag;
                OnPropertyChanged("UserCanAddTag");
                _userCanAddPassword = canAddPassword;
                OnPropertyChanged("UserCanAddPassword");
                _userCanAddPasswordReset = canAddPasswordReset;
                OnPropertyChanged("UserCanAddPasswordReset");
                _userCanAddFormular = canAddFormular;
                OnPropertyChanged("UserCanAddFormular");
                // Runs after _userCanAddPasswordReset has been set, so the guard in
                // CreatePasswordReset sees the new right; without that right the value is false
                // and resets stay off.
                CreatePasswordReset = canAddPasswordReset;
            });
        }

        #region Methods

        /// <summary>
        /// Reads the credential container id from the task settings and loads that container from
        /// the session that SessionId refers to.
        /// </summary>
        public JalrotorContainer GetCredentialContainerForDiscoveryTask(SystemTaskDiscoverService discoveryServiceTask)
        {
            Guid credentialContainerId = discoveryServiceTask.Settings.CredentialContainerId;
            return HandlerManager.GetSession(SessionId).ContainerHandler.GetContainer(credentialContainerId);
        }


        /// <summary>
        /// Returns one tuple per data right that failed: error text, data name and data id. Throws
        /// when no system task is chosen.
        /// </summary>
        public override List<Tuple<string, string, Guid>> RunConversion(IProgressHandle progressHandle)
        {
            if (!SelectedDiscoveredContainerSystemTask.HasValue)
                throw new JalrotorException("The system task Id must not be empty!");

            var discoveredDataAndAssignedContainers = new Dictionary<Guid, PasswordConnectInfo>();
            // Only root bindings connect a discovered container to a target container. Two roots
            // with the same discovered id would make Dictionary.Add throw.
            foreach (var info in DiscoveredItemInfos.OfType<DiscoveredContainerTreeBindingRoot>())
            {
                var pci = new PasswordConnectInfo() { ConnectedContainerId = info.ConnectedContainer.ContainerId };
                discoveredDataAndAssignedContainers.Add(info.DiscoveredContainer.Id, pci);
            }

            // FormMappings starts empty and is filled from MappingsByDiscoveredType below; TagIds
            // is null when Tags is null.
            ResetConfig resetConfig = new ResetConfig()
            {
                OrganisationUnitId = ParentOrganisationUnitId,
                TemplateGroupId = SelectedTemplateGroupId,
                PasswordConnections = discoveredDataAndAssignedContainers,
                FormMappings = new List<FormMapping>(),
                CreatePasswordResets = CreatePasswordReset,
                TagIds = Tags?.Select(t => t.Id).ToList(),
                TaskId = SelectedDiscoveredContainerSystemTask.Value.Key
            };

            
            bool createPasswordReset = (this.Session?.OptionHandler.GetBoolOption("UserRightOptionCanAddPasswordReset", true, true) ?? false);
            // Reset triggers are only filled in when the user asked for resets and the session
            // grants the reset right at conversion time.
            if (this.CreatePasswordReset && createPasswordReset)
            {
                resetConfig.ResetTrigger = default(JalrotorPasswordResetTrigger);
                resetConfig.ResetTriggerExpiredDays = PasswordResetEditModel.SetAfterExpiredTrigger(this.SelectedAfterExpiredTrigger.GetValueOrDefault()) ?? 0;
                // Triggers are combined as flags. With "changed" and "revealed" both checked,
                // ResetTrigger becomes the selected changed value OR the selected revealed value;
                // checking expired adds ResetTriggerExpired as well.
                if (TriggerAfterChangedChecked)
                    if (SelectedAfterChangedTrigger != null)
                        resetConfig.ResetTrigger |= (JalrotorPasswordResetTrigger)SelectedAfterChangedTrigger;
                if (TriggerAfterRevealedChecked)
                    if (SelectedAfterRevealedTrigger != null)
                        resetConfig.ResetTrigger |= (JalrotorPasswordResetTrigger)SelectedAfterRevealedTrigger;
                // The expired day count is taken from the selected expired trigger only when
                // expired is checked; otherwise it is forced to 0.
                if (AfterExpiredChecked)
                {
                    resetConfig.ResetTrigger |= JalrotorPasswordResetTrigger.ResetTriggerExpired;
                    resetConfig.ResetTriggerExpiredDays = PasswordResetEditModel.SetAfterExpiredTrigger(this.SelectedAfterExpiredTrigger.GetValueOrDefault()) ?? 0;
                    
                }
                else
                    resetConfig.ResetTriggerExpiredDays = 0;


                if(this.ResponsibleUser != null)
                    resetConfig.ResetUserId = this.ResponsibleUser.Id;
            }
            
            // Builds one FormMapping per discovered source type that has item mappings, with the
            // formular id attached when a formular was chosen for that type.
            foreach (var kvp in this.MappingsByDiscoveredType)
            {
                var mapping = new FormMapping
                {
                    DiscoveredType = kvp.Key,
                    FormFieldMapping = new List<FormFieldMapping>()
                };
                if (this.FormularByDiscoveredType.TryGetValue(kvp.Key, out var container))
                {
                    var formularId = container.Id;

                    // An empty Id means the chosen formular exists only on the client, so it is
                    // initialized and stored first; failing either step throws and the conversion
                    // stops.
                    if (container.Id == Guid.Empty)
                    {
                        // Formulare initialisieren im Client nachdem man die Items gemappt hat...
                        var newFormular = this.Session?.ContainerHandler.InitializeFormularContainerAndItems(container);
                        if (newFormular == null)
                            throw new JalrotorExceptionNull("Unable to initialize a formular");
                        var addedFormular = this.Session?.ContainerHandler.AddContainer(newFormular);
                        if (addedFormular == null)
                            throw new JalrotorExceptionNull("Unable to create a formular");
                        formularId = addedFormular.Id;

                        // falls die ContainerItems des Formulars neu angelegt werden, dann muss das ContainerItem im Mapping aktualisiert werden
                        foreach (var itemMapping in kvp.Value)
                            itemMapping.ContainerItem = addedFormular.Items?.FirstOrDefault(i => i.Name == itemMapping.ContainerItem?.Name);
                    }

                    mapping.FormularId = formularId;
                }
                // A mapping carrying the reset-name marker sets the reset name field and path;
                // every other mapping becomes a FormFieldMapping keyed by the id of its container
                // item.
                foreach (var itemMapping in kvp.Value)
                {
                    if (itemMapping.SpecialFieldIdentifier == DiscoveredFieldNameForResetName)
                    {
                        mapping.DiscoveredFieldNameForResetName = itemMapping.DiscoveredPropertyName;
                        mapping.DiscoveredFieldPathForResetName = itemMapping.DiscoveredPropertPrefix;
                    }
                    else
                    {
                        mapping.FormFieldMapping.Add(new FormFieldMapping
                        {
                            FieldName = itemMapping.DiscoveredPropertyName,
                            FormularFieldId = itemMapping.ContainerItem.Id,
                            FieldPath = itemMapping.DiscoveredPropertPrefix
                        });
                    }
                }
                resetConfig.FormMappings.Add(mapping);
            }

            var errors = new List<Tuple<string, string, Guid>>();

            // Filled with the token identity passed to the server action, then used below to fetch
            // the result. It stays 0 if the callback never runs.
            int tokenId = 0;

            progressHandle.SetProgressInfo(DynamicConversionWizardViewResource.ConversionDiscoveredItemsProgressInfoTextCreateDataOnServer);


            // The server creates all data from resetConfig in one tracked action. The last lambda
            // builds the progress text: "Creating" with field value "Host1" shows "Creating :
            // Host1", and an empty field value leaves "Creating" unchanged.
            progressHandle.DoServerProgressAction(PsrAction.ConvertDiscoveryServiceEntries, PsrActionType.None, SessionId, tokenIdentity =>
            {
                tokenId = tokenIdentity;
                this.Session?.DiscoveryHandler.CreateDataFromResetConfig(resetConfig, tokenIdentity);
            }, false, null, null, (info, args) =>
            {
                if (string.IsNullOrEmpty(args?.TokenArgs?.ProgressFieldValue))
                    return info;
                return info + " : " + args.TokenArgs.ProgressFieldValue;
            });

            // Without a session, or with no result for the token, the method skips rights and
            // resets and returns the empty error list.
            var creationResult = this.Session?.DiscoveryHandler.GetResetCreationResult(tokenId);
            if (creationResult != null)
            {
                if (creationResult.DataRightsToCreate != null)
                {
                    progressHandle.SetProgressInfo(DynamicConversionWizardViewResource.ConversionDiscoveredItemsProgressInfoTextCreateDataRights);

                    // Each data right is applied on its own, so one failure is recorded in errors
                    // and the remaining rights are still applied.
                    foreach (JalrotorDataRight dataRightUpdateConfigItem in creationResult.DataRightsToCreate)
                    {
                        try
                        {
                            // ExpandRights mode is passed, with a list holding only this right.
                            RightHelper.ApplyRightsForObject(SessionId, dataRightUpdateConfigItem.Data, new List<JalrotorDataRight>() { dataRightUpdateConfigItem }, ChangeRightsMode.ExpandRights);
                        }
                        catch (Exception ex)
                        {
                            errors.Add(new Tuple<string, string, Guid>(ExceptionHelper.GetExceptionText(ex), dataRightUpdateConfigItem.Data?.DataName(), dataRightUpdateConfigItem.DataId));
                        }
                    }
                }
                else
                    progressHandle.SetProgressInfo(string.Empty);

                // Resets are executed only if the server created some, the user wanted resets and
                // kept ExecuteResetsAfterCreation on; otherwise the progress text is cleared.
                if (creationResult.CreatedPasswordResetIds.Any() && CreatePasswordReset && ExecuteResetsAfterCreation)
                {
                    progressHandle.SetProgressInfo(DynamicConversionWizardViewResource.ConversionDiscoveredItemsProgressInfoTextExecutingPasswordResets);
                    this.Session?.PasswordResetHandler.ExecuteResets(creationResult.CreatedPasswordResetIds);
                }
                else
                    progressHandle.SetProgressInfo(string.Empty);
            }

            return errors;
        }

        /// <summary>
        /// Returns null when there is no session.
        /// </summary>
        public IList<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(List<Guid> discoveredItemIds)
        {
            return this.Session?.SystemTaskHandler.GetSystemTasksOfDiscoveredContainers(discoveredItemIds);
        }

        /// <summary>
        /// Passes the filter unchanged to GetSystemTaskList; returns null without a session.
        /// </summary>
        public IEnumerable<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(ListFilter filter)
        {
            return this.Session?.SystemTaskHandler.GetSystemTaskList(filter);
        }

        /// <summary>
        /// Without a chosen task this returns an empty list and does not query the server;
        /// otherwise the query is limited to the selected task id.
        /// </summary>
        public IList<DiscoveredContainerTreeBindingBase> GetDiscoveredContainerInfos(List<Guid> discoveredContainerIds)
        {
            if (!SelectedDiscoveredContainerSystemTask.HasValue)
                return new List<DiscoveredContainerTreeBindingBase>();

            var containerAndInfoItems = this.Session?.DiscoveryHandler.GetDiscoveredContainersAndConnectedData(discoveredContainerIds, SelectedDiscoveredContainerSystemTask.Value.Key);
            return GetTreeBindings(containerAndInfoItems);
        }

        public IList<DiscoveredContainerTreeBindingBase> GetDiscoveredContainerInfos(ListFilter filter)
        {
            if (!SelectedDiscoveredContainerSystemTask.HasValue)
                return new List<DiscoveredContainerTreeBindingBase>();

            // The selected task id is added to a filter built from the caller's filter before the
            // server query.
            var newFilter = ListFilterHelper.GetFilterWithTaskIdForDiscoveredContainers(filter, SelectedDiscoveredContainerSystemTask.Value.Key);

            var containerAndInfoItems = this.Session?.DiscoveryHandler.GetDiscoveredContainersAndConnectedData(newFilter);
            return GetTreeBindings(containerAndInfoItems);
        }

        /// <summary>
        /// Returns null without a session or when the list is null; otherwise keeps only formulars
        /// with at least one password item and at least one host name item.
        /// </summary>
        public IList<JalrotorContainer> GetValidFormulars(ContainerListFilter containerListFilter)
        {
            var formulars = this.Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, containerListFilter);
            if (formulars == null)
                return null;

            // nur passende Formulare liefern -> mind. 1 credential und 1 host data item vorhanden
            return formulars.Where(f => (f.Items?.Any(i => i.IsPasswordItem()) ?? false)
                                        && (f.Items?.Any(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemHostName) ?? false)).ToList();
        }

        /// <summary>
        /// Overwrites any formular already set for the type, so each source type has at most one
        /// formular.
        /// </summary>
        public void SetFormularByType(JalrotorContainer formular, JalrotorDiscoveredAccountSourceType discoveredType)
        {
            if (this.FormularByDiscoveredType.ContainsKey(discoveredType))
                this.FormularByDiscoveredType[discoveredType] = formular;
            else
                this.FormularByDiscoveredType.Add(discoveredType, formular);
        }

        /// <summary>
        /// Returns null when no formular has been set for the type.
        /// </summary>
        public JalrotorContainer GetFormularByType(JalrotorDiscoveredAccountSourceType discoveredType)
        {
            if (!this.FormularByDiscoveredType.ContainsKey(discoveredType))
                return null;
            return this.FormularByDiscoveredType[discoveredType];
        }

        /// <summary>
        /// Turns each discovered container and its extra info into a root tree binding that calls
        /// RaiseConfigChanged on edits and knows whether passwords may be added. A null or empty
        /// input gives an empty list.
        /// </summary>
        private IList<DiscoveredContainerTreeBindingBase> GetTreeBindings(Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> containerAndInfoItems)
        {
            var resultList = new List<DiscoveredContainerTreeBindingBase>();

            if (containerAndInfoItems == null || containerAndInfoItems.Count == 0)
                return resultList;

            foreach (var item in containerAndInfoItems)
            {
                var rootBinding = new DiscoveredContainerTreeBindingRoot(item, () => this.RaiseConfigChanged(), UserCanAddPassword);
                // Bindings whose container is a database server instance are built but not added;
                // entries with a null key are kept.
                if (item.Key == null || item.Key.DiscoveredType != JalrotorDiscoveredAccountSourceType.DatabaseServerInstance)//if discovered item is db server instance (suborganisations) skip it
                    resultList.Add(rootBinding);
            }
            return resultList;
        }

        /// <summary>
        /// Rebuilds the column names on every change to DiscoveredItemInfos by scanning all current
        /// root items, not just the added or removed ones.
        /// </summary>
        private void DiscoveredItemInfos_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var propertyNamesByType = new Dictionary<JalrotorDiscoveredAccountSourceType, Dictionary<string, PropertyNameInfo>>();
            foreach (var root in DiscoveredItemInfos.OfType<DiscoveredContainerTreeBindingRoot>())
            {
                var info = DiscoveryServiceListModel.GetAllPropertyNamesOfDiscoveredItem(root.DiscoveredContainer);

                Dictionary<string, PropertyNameInfo> propertyNames;
                if (propertyNamesByType.ContainsKey(root.DiscoveredContainer.DiscoveredType))
                    propertyNames = propertyNamesByType[root.DiscoveredContainer.DiscoveredType];
                else
                {
                    propertyNames = new Dictionary<string, PropertyNameInfo>();
                    propertyNamesByType.Add(root.DiscoveredContainer.DiscoveredType, propertyNames);
                }

                // When two items of a type share a property name, the first item scanned supplies
                // that name's PropertyNameInfo.
                foreach (var propertyName in info)
                {
                    if (!propertyNames.ContainsKey(propertyName.Key))
                        propertyNames.Add(propertyName.Key, propertyName.Value);
                }
            }

            // Cleared and refilled in place rather than replaced, because the property is get-only
            // and callers may hold the same dictionary.
            ColumNamesByDiscoveredType.Clear();

            foreach (var kvp in propertyNamesByType)
            {
                ColumNamesByDiscoveredType.Add(kvp.Key, kvp.Value.Values.ToList());
            }

            RaiseColumNamesByDiscoveredTypeChanged();
        }
        #endregion Methods

        /// <summary>
        /// Removes the constructor's handler so DiscoveredItemInfos no longer calls back into this
        /// model.
        /// </summary>
        protected override void DisposeModel()
        {
            DiscoveredItemInfos.CollectionChanged -= DiscoveredItemInfos_CollectionChanged;
        }
    }
}
