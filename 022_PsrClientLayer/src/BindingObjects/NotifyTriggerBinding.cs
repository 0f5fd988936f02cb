/*
 * View-model for one notification trigger that keeps its activation state, rights check, trigger
 * type and allow/deny filter entries. It tracks edits against baselines captured in the
 * constructor through the IsTriggerSetChanged, IsTriggerTypeChanged and IsTriggerFilterChanged
 * flags. Filter entries come from the config's filter objects, split by their Include flag.
 * Display names for those entries are filled later by LoadConfigFilterObjectInfos, using the
 * session's role list and organisation unit cache. IsFiltered is recomputed only when
 * RefreshFilterProperty runs.
 */
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PsrClientLayer.BindingObjects
{
    public class NotifyTriggerBinding : PsrBindableBase
    {
        /// <summary>
        /// Baseline for IsTriggerSet; it is not readonly because clearing IsTriggerSetChanged moves
        /// the baseline to the current value.
        /// </summary>
        private bool? _originalIsTriggerSetValue;
        private readonly bool _originalCheckRightsValue;
        /// <summary>
        /// Compared on every read of IsTriggerTypeChanged, so a type change becomes visible without
        /// any stored flag.
        /// </summary>
        private readonly JalrotorNotifyTriggerType _originalTriggerTypeValue;

        #region private fields

        private bool _checkRights;
        private bool _isFiltered;
        private bool? _isTriggerSet;
        private string _isTriggerSetDisplayText;
        private string _triggerTypeDisplayText;
        private JalrotorNotifyTriggerType _triggerType;
        /// <summary>
        /// Starts out false even though the IsTriggerSet setter may have raised it during
        /// construction.
        /// </summary>
        private bool _isTriggerSetChanged;
        /// <summary>
        /// Only the CheckRights setter raises or clears this flag in this class, so edits to the
        /// filter lists do not affect it.
        /// </summary>
        private bool _isTriggerFilterChanged;

        #endregion

        /// <summary>
        /// Initialisiert die Bindableklasse
        /// </summary>
        /// <param name="reason">ID des AuditReasons</param>
        /// <param name="triggerDisplayName">Anzuzeigender Name</param>
        /// <param name="isTriggerSet">Status, ob Trigger aktiviert ist</param>
        /// <param name="triggerType">Art es Triggers (Information,Warnung Fehler)</param>
        /// <param name="triggerObjectType">Objekt auf das sich der Trigger bezieht</param>
        /// <param name="notifyTriggerTriggerConfig">zugehörige Konfiguration</param>
        public NotifyTriggerBinding(NotifyTriggerReasons reason, string triggerDisplayName, bool? isTriggerSet, JalrotorNotifyTriggerType triggerType, JalrotorEntityObjectType triggerObjectType, JalrotorNotifyTriggerConfig notifyTriggerTriggerConfig)
        {
            ConfigFilterObjectsAllow = new AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding>();
            ConfigFilterObjectsDeny = new AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding>();

            Reason = reason;
            TriggerDisplayName = triggerDisplayName;
            // Runs while the baseline field is still null, so a non-null value raises
            // IsTriggerSetChanged here. The direct field write below undoes that. A null argument
            // leaves the field unchanged, so no activation display text is set.
            IsTriggerSet = isTriggerSet;
            // Plain property, collapsing null to false; this class does not update it when
            // IsTriggerSet changes later.
            IsTriggerSetValue = isTriggerSet ?? false;
            // The setter picks the display text even when the value does not differ from the field
            // default, so every Info, Warning or Error argument gets its text here.
            TriggerType = triggerType;
            TriggerObjectType = triggerObjectType;
            _checkRights = notifyTriggerTriggerConfig?.CheckRights ?? false;

            _originalIsTriggerSetValue = isTriggerSet;
            _originalCheckRightsValue = _checkRights;
            _originalTriggerTypeValue = triggerType;
            _isTriggerSetChanged = false;

            // A null config yields null here, leaving both lists empty; IsFiltered is still
            // computed by the finally block.
            InitializeConfigFilterObjects(notifyTriggerTriggerConfig?.ConfigFilterObjects);
        }

        /// <summary>
        /// ID des zugehörigem NotifyTriggerReasons-Element
        /// </summary>
        public NotifyTriggerReasons Reason { get; }

        /// <summary>
        /// Status, ob Rechte geprüft werden sollen
        /// </summary>
        public bool CheckRights
        {
            get => _checkRights;
            set
            {
                if (SetProperty(ref _checkRights, value))
                {
                    // Compared against the constructor value, so toggling back to the original
                    // clears the flag, e.g. original false, set true then false.
                    IsTriggerFilterChanged = !(_originalCheckRightsValue == value);
                }
            }
        }


        /// <summary>
        /// gibt an, ob der Trigger gefiltert ist
        /// </summary>
        public bool IsFiltered
        {
            get => _isFiltered;
            private set => SetProperty(ref _isFiltered, value);
        }
        /// <summary>
        /// Liste mit der Filterkonfiguration- zu filtern
        /// </summary>
        public AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding> ConfigFilterObjectsAllow { get; }
        /// <summary>
        /// Liste mit der Filterkonfiguration- zu filtern
        /// </summary>
        public AddRangeObservableCollection<NotifyTriggerConfigFilterObjectBinding> ConfigFilterObjectsDeny { get; }

        /// <summary>
        /// Name des Triggers zur Anzeige
        /// </summary>
        public string TriggerDisplayName { get; }

        /// <summary>
        /// Flag, ob ein Trigger aktiviert ist
        /// </summary>
        public bool? IsTriggerSet
        {
            get => _isTriggerSet;
            set
            {
                var valueChanged = SetProperty(ref _isTriggerSet, value);

                if (valueChanged)
                {
                    // A null value counts as deactivated for the display text.
                    IsTriggerSetDisplayText = (value ?? false) ? NotifyTriggerConfigViewResource.Activated : NotifyTriggerConfigViewResource.Deactivated;
                    // Example: baseline true, set false gives true; set true again gives false,
                    // and that false assignment also resets the baseline to the current value.
                    IsTriggerSetChanged = value != _originalIsTriggerSetValue;
                }
            }
        }

        /// <summary>
        /// Anzeigemeldung Trigger-Aktivierung
        /// </summary>
        public string IsTriggerSetDisplayText
        {
            get => _isTriggerSetDisplayText;
            set => SetProperty(ref _isTriggerSetDisplayText, value);
        }

        /// <summary>
        /// Anzeigemeldung Trigger-Type
        /// </summary>
        public string TriggerTypeDisplayText
        {
            get => _triggerTypeDisplayText;
            set => SetProperty(ref _triggerTypeDisplayText, value);
        }

        /// <summary>
        /// aktueller Triggertyp
        /// </summary>
        public JalrotorNotifyTriggerType TriggerType
        {
            get => _triggerType;
            set
            {
                if (SetProperty(ref _triggerType, value))
                {
                    // Raised only on an actual change, since the getter is computed and has no
                    // setter of its own to notify.
                    OnPropertyChanged(nameof(IsTriggerTypeChanged));
                }

                if (value == JalrotorNotifyTriggerType.Info)
                {
                    TriggerTypeDisplayText = NotifyTriggerConfigViewResource.NotifyTriggerTypeInfo;
                }

                if (value == JalrotorNotifyTriggerType.Warning)
                {
                    TriggerTypeDisplayText = NotifyTriggerConfigViewResource.NotifyTriggerTypeWarning;
                }

                if (value == JalrotorNotifyTriggerType.Error)
                {
                    TriggerTypeDisplayText = NotifyTriggerConfigViewResource.NotifyTriggerTypeError;
                }
            }
        }
        /// <summary>
        /// Wertes des Triggers
        /// </summary>
        public bool IsTriggerSetValue { get; set; }
        /// <summary>
        /// Objekttyp auf das sich der Trigger bezieht
        /// </summary>
        public JalrotorEntityObjectType TriggerObjectType { get; }

        /// <summary>
        /// gibt an ob Aktivierungsstatus geändert wurde
        /// </summary>
        public bool IsTriggerSetChanged
        {
            get => _isTriggerSetChanged;
            set
            {
                // Clearing the flag, as loading does, makes the current value the new baseline.
                if (!value) _originalIsTriggerSetValue = _isTriggerSet;
                // When the flag is set to true the baseline stays as it was.
                SetProperty(ref _isTriggerSetChanged, value);
            }
        }

        /// <summary>
        /// gibt an ob Type geändert wurde
        /// </summary>
        public bool IsTriggerTypeChanged => _originalTriggerTypeValue != TriggerType;

        /// <summary>
        /// gibt an ob Filter geändert wurde
        /// </summary>
        public bool IsTriggerFilterChanged
        {
            get => _isTriggerFilterChanged;
            set => SetProperty(ref _isTriggerFilterChanged, value);
        }

        #region Methods

        /// <summary>
        /// Füllung der Liste ConfigFilterObjects
        /// </summary>
        /// <param name="configFilterObjects">BusinessObjects die im liste gefüllt werden sollen</param>
        private void InitializeConfigFilterObjects(ICollection<NotifyTriggerConfigFilterObject> configFilterObjects)
        {
            try
            {
                // Null and empty input return early; the finally block still refreshes IsFiltered,
                // which then depends on CheckRights alone.
                if (configFilterObjects == null || configFilterObjects.Count == 0)
                {
                    return;
                }

                // Each filter object becomes exactly one binding: Include true goes to the allow
                // list, false to the deny list.
                var listAllow = configFilterObjects.Where(c => c.Include).Select(c => new NotifyTriggerConfigFilterObjectBinding(c)).ToList();
                ConfigFilterObjectsAllow.SetRange(listAllow);

                var listDeny = configFilterObjects.Where(c => !c.Include).Select(c => new NotifyTriggerConfigFilterObjectBinding(c)).ToList();
                ConfigFilterObjectsDeny.SetRange(listDeny);
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and not rethrown. If the deny step fails, the
                // allow list already holds its entries.
                PsrTrace.ReportMessage(null, nameof(InitializeConfigFilterObjects), e,
                    PsrTraceCategories.Data,
                    EscalationLevels.WarningMessage);
            }
            finally
            {
                // Runs on every path, including the early return and the exception, so IsFiltered
                // always matches the lists after construction.
                RefreshFilterProperty();
            }
        }

        /// <summary>
        /// beim Notifytrigger-Hinzufügen eines Filters wird die IsFiltered-Eigenschaft gesetzt
        /// </summary>
        public void RefreshFilterProperty()
        {
            // Any single source is enough, e.g. CheckRights false with one deny entry and no allow
            // entries gives true.
            IsFiltered = CheckRights || ConfigFilterObjectsAllow.Count > 0 || ConfigFilterObjectsDeny.Count > 0;
        }

        /// <summary>
        /// lädt den Namen des Objekts
        /// </summary>
        public void LoadConfigFilterObjectInfos()
        {
            try
            {
                // SessionId comes from the base class and selects both the role list and the
                // organisation unit cache used below.
                var rolesList = SingletonRolesList.GetInstance(SessionId);

                // Iterates a copied list of allow entries followed by deny entries.
                foreach (var item in ConfigFilterObjectsAllow.Concat(ConfigFilterObjectsDeny).ToList())
                {
                    // The resource key is the enum member name of the object type.
                    item.TypeName = LanguageHelper.GetStringResourceByName(item.ConfigFilterObject.ObjectType.ToString(), typeof(NotificationEditViewResource));

                    switch (item.ConfigFilterObject.ObjectType)
                    {
                        case JalrotorEntityObjectType.EntityObjectTypeRole:
                            var role = rolesList.GetRoleById(item.ConfigFilterObject.ObjectId);
                            // An id missing from the role list gives a null ObjectName instead of
                            // an exception.
                            item.ObjectName = role?.DataName();
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeUser:
                        case JalrotorEntityObjectType.EntityObjectTypeGroup:
                            item.ObjectName = OrganisationUnitHelper.GetCachedOrganisationUnitName(SessionId,
                                item.ConfigFilterObject.ObjectId);
                            break;
                        default:
                            // Any other object type throws. The catch below then ends the loop, so
                            // later entries keep their earlier names.
                            throw new ArgumentOutOfRangeException(nameof(item.ConfigFilterObject.ObjectType));
                    }
                }
            }
            catch (Exception e)
            {
                // Logged as a warning and not rethrown; names already assigned before the failure
                // stay set.
                PsrTrace.ReportMessage(null, nameof(LoadConfigFilterObjectInfos), e,
                    PsrTraceCategories.Data,
                    EscalationLevels.WarningMessage);
            }
        }

#endregion
    }
}
