/*
 * Holds one list filter and mirrors each of its filter groups as a binding object in
 * FilterGroupBindings, which the view shows and edits. Setting Filter rebuilds all bindings
 * through GetGroupBinding, while AddListFilterGroup creates a default group and appends it both to
 * Filter.FilterGroups and to the bindings. The remove and move methods also update both lists.
 * ApplyFilter hands the filter, the ids of its active organisation unit selections and the
 * open-in-tab flag to the delegate given to the constructor. Session aggregator events for form
 * containers, tags, discover-service system tasks and data right changes patch the matching group
 * bindings, queuing collection edits to the UI thread, and a few methods read or write per-user
 * options through the session's option handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PrisaRio;
using AlleRo;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Edit state lives in two parallel structures: Filter.FilterGroups holds the model groups, and
    /// FilterGroupBindings holds one binding per group for the view. The methods here that add,
    /// remove or reorder groups update both, and the Filter setter rebuilds the bindings from
    /// scratch, so code that edits only one of the two leaves them out of step.
    /// </summary>
    public class ListFilterModel : PsrModelBase
    {
        #region Attributes

        /// <summary>
        /// Receives the filter being applied, the ids of its active organisation unit selections
        /// and the open-in-tab flag; it is set once by the constructor and invoked only from
        /// ApplyFilter.
        /// </summary>
        private readonly Action<ListFilter, IList<Guid>, bool>
            _filterChanged; //delegate, actionFilte

        /// <summary>
        /// Created in the constructor; within this class the only other use is in DisposeModel,
        /// which disposes it.
        /// </summary>
        private readonly TagListModel _tagListModel;
        /// <summary>
        /// Re-entrancy guard for ApplyFilter: while the delegate runs this is true, so a nested
        /// ApplyFilter call made from inside the delegate returns without doing anything. The
        /// finally block clears it even when the delegate throws.
        /// </summary>
        private bool _onApplyingFilter;
        private ListFilter _filter;
        /// <summary>
        /// Starts true, so editing is off until SwitchEditMode flips it; it gates the move and
        /// add-item checks and the removal of single filter entries.
        /// </summary>
        private bool _isReadonly = true;
        private bool _showOpenInTab = true;
        private bool _showApplyFilter = true;
        /// <summary>
        /// Consumed by one ApplyFilter call: its value is passed to the delegate and then reset to
        /// false in the finally block.
        /// </summary>
        private bool _openInTabChecked;
        /// <summary>
        /// Starts true and changes only through the public IsLoading setter.
        /// </summary>
        private bool _isLoading = true;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Wires the model to session-wide events: form container add, edit and remove, data right
        /// changes, tag changes and system task changes. Because each call uses ?., a session
        /// without aggregators gets no subscriptions, and the model then changes only through its
        /// own public members. SystemTaskBase and SystemTaskDiscoverService events share the same
        /// three handlers, which drop any task whose SystemTaskType is not
        /// SystemTaskDiscoverService.
        /// </summary>
        public ListFilterModel(Action<ListFilter, IList<Guid>, bool> filterChanged)
        {
            _tagListModel = new TagListModel();
            this._filterChanged = filterChanged;

            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorContainer>(OnContainerAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightChanged);

            // Any tag add, edit or remove rebuilds every tag group from the last-used tag list.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorTag>(ReloadTagFilterGroup);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorTag>(ReloadTagFilterGroup);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorTag>(ReloadTagFilterGroup);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskBase>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskBase>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskBase>(OnSystemTaskRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskDiscoverService>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskDiscoverService>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskDiscoverService>(OnSystemTaskRemoved);

            // The Filter setter and every event handler enumerate this collection, so it has to
            // exist before either can run. It stays the only instance for the model's lifetime
            // because the property has no setter.
            FilterGroupBindings = new ObservableCollection<ListFilterGroupBinding>();
        }

        /// <summary>
        /// Releases the TagListModel created in the constructor.
        /// </summary>
        protected override void DisposeModel()
        {
            _tagListModel.Dispose();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Applies customListFilter when one is given, otherwise the current Filter. If both are
        /// null, or while an apply is already running, it returns at once and OpenInTabChecked
        /// keeps its value. The selected organisation unit ids are read from the filter actually
        /// applied, which need not be Filter.
        /// </summary>
        public void ApplyFilter(ListFilter customListFilter = null)
        {
            var filter = customListFilter ?? Filter;
            if (_onApplyingFilter || filter == null) return;

            try
            {
                _onApplyingFilter = true;

                // Debug output always describes the Filter property, even when a different
                // customListFilter is being applied.
                if (CurrentSession.Debug)
                {
                    CreateDebugFilterMessage();
                }
                // Example: a filter with two organisation unit groups, one active with unit A
                // selected and one inactive with unit B, yields the list [A].
                var selectedOrganisationUnitIds = GetSelectedOrganisationUnitIdsOfFilterGroups(filter);
                _filterChanged.Invoke(filter, selectedOrganisationUnitIds, OpenInTabChecked);
            }
            finally
            {
                // Both resets run even if the delegate throws, and the exception still reaches the
                // caller. OpenInTabChecked is reset through its property setter, which goes
                // through SetProperty like the other bound properties here, rather than through
                // the field.
                _onApplyingFilter = false;
                OpenInTabChecked = false;
            }
        }

        /// <summary>
        /// Appends an active organisation unit group selecting parentId to the given filter,
        /// creating the filter and its group list when they are null, and returns that same filter
        /// object. Existing organisation unit groups are not looked at, so two calls give two
        /// groups, and GetSelectedOrganisationUnitIdsOfFilterGroups then reports both ids.
        /// </summary>
        public static ListFilter AddParentToFilter(ListFilter filter, Guid parentId, bool includeSubOrganisationUnit = false)
        {
            if (filter == null)
                filter = new ListFilter();

            if (filter.FilterGroups == null)
                filter.FilterGroups = new List<ListFilterGroup>();

            var organisationUnitGroup = new ListFilterGroupOrganisationUnit
            {
                OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                {
                    SelectedOrganisationUnitId = parentId,
                    IncludeSubOrganisationUnit = includeSubOrganisationUnit,
                    FilterActive = true
                }
            };

            filter.FilterGroups.Add(organisationUnitGroup);

            return filter;
        }

        /// <summary>
        /// Fetches the stored filter for the current FilterType from the session's
        /// ListFilterHandler. defaultFilter is forwarded to every getter except the data-rights
        /// one, which takes no argument. Returns null when FilterType is unset or Session is null,
        /// and throws ArgumentOutOfRangeException for a ListFilterType value that has no case here.
        /// </summary>
        public ListFilter GetFilterByType(bool defaultFilter = false)
        {
            if (FilterType == null) return null;

            switch (FilterType)
            {
                // The three container filter types share one handler method and differ only in the
                // JalrotorContainerType they pass.
                case ListFilterType.ListFilterTypeContainerPassword:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerPassword, defaultFilter);

                case ListFilterType.ListFilterTypeContainerDocument:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerDocument, defaultFilter);

                case ListFilterType.ListFilterTypeContainerFormular:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerFormular, defaultFilter);

                case ListFilterType.ListFilterTypeRole:
                    return Session?.ListFilterHandler.GetRoleListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeOrganiastionUnit:
                    return Session?.ListFilterHandler.GetOrganisationUnitListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeNotification:
                    return Session?.ListFilterHandler.GetTriggerListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeDataRights:
                    return Session?.ListFilterHandler.GetDataRightsFilter();

                case ListFilterType.ListFilterTypeLogbook:
                    return Session?.ListFilterHandler.GetLogbookListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeApplication:
                    return Session?.ListFilterHandler.GetApplicationListFilter(defaultFilter);

                case ListFilterType.ListFilterTypePasswordReset:
                    return Session?.ListFilterHandler.GetPasswordResetListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeSealTemplate:
                    return Session?.ListFilterHandler.GetSealTemplateListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeTags:
                    return Session?.ListFilterHandler.GetTagListFilter(defaultFilter);

                case ListFilterType.ListFilterTypeDiscoveryService:
                    return Session?.ListFilterHandler.GetDiscoveryServiceListFilter(defaultFilter);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds a new group of the requested type to Filter and to FilterGroupBindings and returns
        /// true. If a group of that type is already in Filter, it returns false instead, and the
        /// check has set that existing group to Expanded. Filter and Filter.FilterGroups must be
        /// non-null: the check treats a null list as no match, but the final Add dereferences both.
        /// New groups start Expanded, mostly with inactive entries, so adding a group does not
        /// narrow the result until the user ticks something; TriggerRead is the exception.
        /// </summary>
        public bool AddListFilterGroup(ListFilterGroupType listFilterGroupType)
        {
            if (IsGroupAlreadyExistingInFilter(Filter, listFilterGroupType))
                return false;

            ListFilterGroupBinding filterGroupBinding;
            switch (listFilterGroupType)
            {
                // Starts with one empty, inactive search entry for the user to fill;
                // AddItemToListFilterGroup adds more.
                case ListFilterGroupType.ListFilterGroupContent:
                    ListFilterGroupContent contentGroup = new ListFilterGroupContent
                    {
                        Expanded = true,
                        SearchList = new List<ListFilterObjectContent> { new ListFilterObjectContent { FilterActive = false } }
                    };
                    filterGroupBinding = new ListFilterGroupContentBinding(contentGroup);
                    break;
                // Entries are built in this order and handed to the binding as they are; all of
                // them start inactive.
                case ListFilterGroupType.ListFilterGroupDataObject:
                    ListFilterGroupDataObject dataGroup = new ListFilterGroupDataObject
                    {
                        Expanded = true,
                        DataObjectFilters = new List<ListFilterObjectDataObject>
                        {
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypePassword
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                 DataObject = JalrotorEntityObjectType.EntityObjectTypePassword
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeDocument
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeUser
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeGroup
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeFormular
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeRole
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTriggerAlert
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTriggerAlert
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeRole
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTriggerAlert
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectLogbookEntry
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeGroup
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeSystemTask,
                            },
                            new ListFilterObjectDataObject
                            {
                                FilterActive = false,
                                DataObject = JalrotorEntityObjectType.EntityObjectTypeSealTemplate,
                            },
                        }
                    };
                    filterGroupBinding = new ListFilterGroupDataObjectBinding(dataGroup);
                    break;
                case ListFilterGroupType.ListFilterGroupDocumentExtension:
                    ListFilterGroupDocumentExtension documentExtensionGroup = new ListFilterGroupDocumentExtension
                    {
                        Expanded = true,
                        SearchList = new List<ListFilterObjectDocumentExtension> { new ListFilterObjectDocumentExtension { FilterActive = false } }
                    };
                    filterGroupBinding = new ListFilterGroupDocumentExtensionBinding(documentExtensionGroup);
                    break;

                // The form entries come from a synchronous container query with an empty
                // ContainerListFilter, so this case needs a non-null Session and waits for the
                // call to return. After that, OnContainerAdded, OnContainerChanged,
                // OnContainerRemoved and OnDataRightChanged keep the group in step with container
                // events.
                case ListFilterGroupType.ListFilterGroupForm:
                    ListFilterGroupForm group = new ListFilterGroupForm
                    {
                        Expanded = true,
                        FormFilters = new List<ListFilterObjectForm>()
                    };
                    foreach (var container in Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter(), null))
                    {
                        group.FormFilters.Add(new ListFilterObjectForm
                        {
                            FilterActive = false,
                            Form = container
                        });
                    }

                    filterGroupBinding = new ListFilterGroupFormBinding(group);
                    break;


                // Each event entry is added in sequence and starts inactive; the binding receives
                // them in this order.
                case ListFilterGroupType.ListFilterGroupLogbookEvent:
                    ListFilterGroupLogbookEvent logbookGroup = new ListFilterGroupLogbookEvent
                    {
                        Expanded = true,
                        EventFilters = new List<ListFilterObjectLogbookEvent>()
                    };

                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealReaction
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventDelete
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventNew
                    });

                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealReaction
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventRights
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealReaction
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealReaction
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealRequest
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealRequest
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealRequest
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventSealRequest
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventExecute
                    });

                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventNew
                    });
                    logbookGroup.EventFilters.Add(new ListFilterObjectLogbookEvent
                    {
                        FilterActive = false,
                        LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventExport
                    });

                    filterGroupBinding = new ListFilterGroupLogbookEventBinding(logbookGroup);
                    break;
                // The organisation unit filter starts inactive with no selected unit. Until the
                // user picks and activates one, the group adds nothing to the ids that ApplyFilter
                // passes on.
                case ListFilterGroupType.ListFilterGroupOrganisationUnit:
                    ListFilterGroupOrganisationUnit organisationUnitGroup = new ListFilterGroupOrganisationUnit
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                        {
                            FilterActive = false
                        },
                        Expanded = true
                    };
                    filterGroupBinding = new ListFilterGroupOrganisationUnitBinding(organisationUnitGroup);
                    break;
                // Entries end up in the order group, light user (only when the license allows it),
                // user.
                case ListFilterGroupType.ListFilterGroupOrganisationUnitType:
                    ListFilterGroupOrganisationUnitType organisationUnitTypeGroup = new ListFilterGroupOrganisationUnitType
                    {
                        Expanded = true,
                        TypeFilters = new List<ListFilterObjectOrganisationUnitType>()
                    };
                    organisationUnitTypeGroup.TypeFilters.Add(new ListFilterObjectOrganisationUnitType
                    {
                        FilterActive = false,
                        OrganisationUnitType = FilterOrganisationUnitType.FilterOrganisationUnitTypeGroup
                    });
                    // A failure while checking the license is traced and swallowed, so the group
                    // is still created, just without the light-user entry.
                    try
                    {
                        if (Session.OrganisationUnitHandler.LicenseAllowsLightClientUsers())
                        {
                            organisationUnitTypeGroup.TypeFilters.Add(new ListFilterObjectOrganisationUnitType
                            {
                                FilterActive = false,
                                OrganisationUnitType = FilterOrganisationUnitType.FilterOrganisationUnitTypeLightUser
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        PsrTrace.ReportMessage(CurrentSession.DatabaseName, "Error adding ListFilter group", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                    }

                    organisationUnitTypeGroup.TypeFilters.Add(new ListFilterObjectOrganisationUnitType
                    {
                        FilterActive = false,
                        OrganisationUnitType = FilterOrganisationUnitType.FilterOrganisationUnitTypeUser
                    });
                    filterGroupBinding = new ListFilterGroupOrganisationUnitTypeBinding(organisationUnitTypeGroup);
                    break;
                // Starts with one inactive entry for read right with OwnerRight off;
                // AddItemToListFilterGroup can add more.
                case ListFilterGroupType.ListFilterGroupRight:
                    ListFilterGroupRight rightGroup = new ListFilterGroupRight
                    {
                        Expanded = true,
                        RightFilters = new List<ListFilterObjectRight>
                        {
                            new ListFilterObjectRight
                            {
                                FilterActive = false,
                                Right = Rights.RightRead,
                                OwnerRight = false
                            }
                        }
                    };
                    filterGroupBinding = new ListFilterGroupRightBinding(rightGroup);
                    break;
                // Seeds one inactive entry for each last-used filter tag, then one extra entry
                // with no Tag set. ReloadTagFilterGroup later keeps the number of these tag-less
                // entries but places them in front of the tagged ones.
                case ListFilterGroupType.ListFilterGroupTag:
                    ListFilterGroupTag tagGroup = new ListFilterGroupTag
                    {
                        Expanded = true,
                        TagList = new List<ListFilterObjectTag>()
                    };

                    foreach (var tag in SingletonTagsList.GetInstance(SessionId).GetLastUsedFilterTags)
                    {
                        tagGroup.TagList.Add(new ListFilterObjectTag()
                        {
                            FilterActive = false,
                            Tag = tag.Tag,
                        });
                    }
                    tagGroup.TagList.Add(new ListFilterObjectTag()
                    {
                        FilterActive = false,
                    });


                    filterGroupBinding = new ListFilterGroupTagBinding(tagGroup);
                    break;
                case ListFilterGroupType.ListFilterGroupLogbook:
                    ListFilterGroupLogbook logbook = new ListFilterGroupLogbook
                    {
                        Expanded = true,
                        LogbookList = new List<ListFilterObjectLogbook>
                        {
                            new ListFilterObjectLogbook
                            {
                                FilterActive = false,
                                LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                            }
                        }
                    };
                    filterGroupBinding = new ListFilterGroupLogbookBinding(logbook);
                    break;
                // One inactive entry per NotifyTriggerReasons value, in the order Enum.GetValues
                // returns them, which is ascending by underlying value.
                case ListFilterGroupType.ListFilterGroupTrigger:
                    ListFilterGroupTrigger triggerGroup = new ListFilterGroupTrigger
                    {
                        Expanded = true,
                        TriggerFilters = new List<ListFilterObjectTrigger>()
                    };
                    foreach (NotifyTriggerReasons value in Enum.GetValues(typeof(NotifyTriggerReasons)))
                    {
                        triggerGroup.TriggerFilters.Add(new ListFilterObjectTrigger
                        {
                            FilterActive = false,
                            Trigger = value
                        });
                    }

                    filterGroupBinding = new ListFilterGroupTriggerBinding(triggerGroup);
                    break;
                // Unlike the other groups, its only entry starts active with NotReadYet, so the
                // group takes effect on the next apply without the user ticking anything.
                case ListFilterGroupType.ListFilterGroupTriggerRead:
                    ListFilterGroupTriggerRead triggerReadGroup = new ListFilterGroupTriggerRead
                    {
                        Expanded = true,
                        TriggerRead = new List<ListFilterObjectTriggerRead>()
                    };
                    triggerReadGroup.TriggerRead.Add(new ListFilterObjectTriggerRead
                    {
                        FilterActive = true,
                        ReadType = ListFilterObjectTriggerReadType.NotReadYet
                    });
                    filterGroupBinding = new ListFilterGroupTriggerReadBinding(triggerReadGroup);
                    break;
                // Three inactive entries, for the Content, OrganisationUnit and Application
                // trigger types.
                case ListFilterGroupType.ListFilterGroupTriggerType:
                    ListFilterGroupTriggerType triggerTypeGroup = new ListFilterGroupTriggerType
                    {
                        Expanded = true,
                        TriggerTypeFilters = new List<ListFilterObjectTriggerType>()
                    };
                    triggerTypeGroup.TriggerTypeFilters.Add(new ListFilterObjectTriggerType
                    {
                        FilterActive = false,
                        TriggerType = JalrotorNotifyTriggerType.Content
                    });
                    triggerTypeGroup.TriggerTypeFilters.Add(new ListFilterObjectTriggerType
                    {
                        FilterActive = false,
                        TriggerType = JalrotorNotifyTriggerType.OrganisationUnit
                    });
                    triggerTypeGroup.TriggerTypeFilters.Add(new ListFilterObjectTriggerType
                    {
                        FilterActive = false,
                        TriggerType = JalrotorNotifyTriggerType.Application
                    });
                    filterGroupBinding =
                        new ListFilterGroupTriggerTypeBinding(triggerTypeGroup);
                    break;
                // Five inactive entries, one for each listed application type.
                case ListFilterGroupType.ListFilterGroupApplicationType:
                    ListFilterGroupApplicationType applicationTypeGroup = new ListFilterGroupApplicationType
                    {
                        Expanded = true,
                        ApplicationTypeFilters = new List<ListFilterObjectApplicationType>()
                    };
                    applicationTypeGroup.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType
                    {
                        FilterActive = false,
                        ApplicationType = JalrotorApplicationType.MtoApplicationSso
                    });
                    applicationTypeGroup.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType
                    {
                        FilterActive = false,
                        ApplicationType = JalrotorApplicationType.MtoApplicationWeb
                    });
                    applicationTypeGroup.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType
                    {
                        FilterActive = false,
                        ApplicationType = JalrotorApplicationType.MtoApplicationRdp
                    });
                    applicationTypeGroup.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType
                    {
                        FilterActive = false,
                        ApplicationType = JalrotorApplicationType.MtoApplicationSsh
                    });
                    applicationTypeGroup.ApplicationTypeFilters.Add(new ListFilterObjectApplicationType
                    {
                        FilterActive = false,
                        ApplicationType = JalrotorApplicationType.MtoApplicationSaml
                    });

                    filterGroupBinding =
                        new ListFilterGroupApplicationTypeBinding(applicationTypeGroup);
                    break;
                // One inactive seal entry, with its other values left at their defaults.
                case ListFilterGroupType.ListFilterGroupSealType:
                    ListFilterGroupSeal sealGroup = new ListFilterGroupSeal
                    {
                        Expanded = true,
                        SealFilters = new List<ListFilterObjectSeal>
                        {
                            new ListFilterObjectSeal
                            {
                                FilterActive = false
                            }
                        }
                    };
                    filterGroupBinding =
                        new ListFilterGroupSealBinding(sealGroup);
                    break;
                // The Favourite, Deactivated, HasTag and HasLock groups each hold one inactive
                // boolean entry. The entry's value is true for favourite, deactivated and
                // has-lock, and false for has-tag.
                case ListFilterGroupType.ListFilterGroupFavourite:
                    ListFilterGroupFavourite favouriteGroup = new ListFilterGroupFavourite
                    {
                        Expanded = true,
                        FavouriteList = new List<ListFilterObjectFavourite>()
                    };
                    favouriteGroup.FavouriteList.Add(new ListFilterObjectFavourite()
                    {
                        FilterActive = false,
                        Favourite = true
                    });
                    filterGroupBinding =
                        new ListFilterGroupFavouriteBinding(favouriteGroup);
                    break;
                case ListFilterGroupType.ListFilterGroupDeactivated:
                    ListFilterGroupDeactivated deactivatedGroup = new ListFilterGroupDeactivated
                    {
                        Expanded = true,
                        DeactivatedList = new List<ListFilterObjectDeactivated>()
                    };
                    deactivatedGroup.DeactivatedList.Add(new ListFilterObjectDeactivated()
                    {
                        FilterActive = false,
                        IsDeactivated = true
                    });
                    filterGroupBinding =
                        new ListFilterGroupDeactivatedBinding(deactivatedGroup);
                    break;
                case ListFilterGroupType.ListFilterGroupHasTag:
                    ListFilterGroupHasTag hasTagGroup = new ListFilterGroupHasTag
                    {
                        Expanded = true,
                        HasTagItems = new List<ListFilterObjectHasTag>()
                    };
                    hasTagGroup.HasTagItems.Add(new ListFilterObjectHasTag()
                    {
                        FilterActive = false,
                        HasTag = false
                    });

                    filterGroupBinding = new ListFilterGroupHasTagBinding(hasTagGroup);
                    break;
                // Starts with an empty right list. The binding gets the current FilterType, the
                // same value GetGroupBinding passes when it rebuilds this group from a stored
                // filter.
                case ListFilterGroupType.ListFilterGroupRightTemplate:
                    ListFilterGroupRightTemplate rightTemplateGroup = new ListFilterGroupRightTemplate
                    {
                        Expanded = true,
                        RightFilters = new List<ListFilterObjectRight>()
                    };
                    filterGroupBinding = new ListFilterGroupRightTemplateBinding(rightTemplateGroup)
                    {
                        ListFilterType = FilterType
                    };

                    break;
                case ListFilterGroupType.ListFilterGroupHasLock:

                    ListFilterGroupHasLock hasLockGroup = new ListFilterGroupHasLock
                    {
                        Expanded = true,
                        HasLockList = new List<ListFilterObjectHasLock>()
                    };
                    hasLockGroup.HasLockList.Add(new ListFilterObjectHasLock()
                    {
                        FilterActive = false,
                        HasLock = true
                    });
                    filterGroupBinding = new ListFilterGroupHasLockBinding(hasLockGroup);


                    break;
                // Three inactive entries, for the ActiveDirectory, AzureGraphAPI and SSO source
                // types, built by projecting the type list.
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTypes:
                    ListFilterGroupDiscoveredAccountSourceTypes discoveredAccountSourceTypes = new ListFilterGroupDiscoveredAccountSourceTypes()
                    {
                        Expanded = true,
                        DiscoveredTypeFilters = new List<ListFilterObjectDiscoveredAccountSourceTypes>(new List<JalrotorDiscoveredAccountSourceType>() { JalrotorDiscoveredAccountSourceType.ActiveDirectory, JalrotorDiscoveredAccountSourceType.AzureGraphAPI, JalrotorDiscoveredAccountSourceType.SSO }.Select(x => new ListFilterObjectDiscoveredAccountSourceTypes { DiscoveredType = x, FilterActive = false }))
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceTypesBinding(discoveredAccountSourceTypes);
                    break;
                // One inactive entry per ResetImportance value, in Enum.GetValues order; the
                // CredentialCheckResult and ValidState cases below follow the same pattern with
                // their own enums.
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetImportance:
                    ListFilterGroupDiscoveredAccountSourceResetImportance discoveredAccountSourceResetImportance = new ListFilterGroupDiscoveredAccountSourceResetImportance()
                    {
                        Expanded = true,
                        ResetImportanceFilters = new List<ListFilterObjectDiscoveredAccountSourceResetImportance>(Enum.GetValues(typeof(ResetImportance)).Cast<ResetImportance>().Select(x => new ListFilterObjectDiscoveredAccountSourceResetImportance { ResetImportance = x, FilterActive = false }))
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceResetImportanceBinding(discoveredAccountSourceResetImportance);
                    break;
                // The TransferedToContainer, TransferedToPasswordReset and Resetable groups each
                // start with a single inactive entry whose flag is true.
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToContainer:
                    ListFilterGroupDiscoveredAccountSourceTransferedToContainer discoveredAccountSourceTransferedToContainer = new ListFilterGroupDiscoveredAccountSourceTransferedToContainer()
                    {
                        Expanded = true,
                        TransferedToContainerFilters = new List<ListFilterObjectDiscoveredAccountSourceTransferedToContainer> { new ListFilterObjectDiscoveredAccountSourceTransferedToContainer { TransferedToContainer = true, FilterActive = false } }
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding(discoveredAccountSourceTransferedToContainer);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset:
                    ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset discoveredAccountSourceTransferedToPasswordReset = new ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset()
                    {
                        Expanded = true,
                        TransferedToPasswordResetFilters = new List<ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset> { new ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset { TransferedToPasswordReset = true, FilterActive = false } }
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding(discoveredAccountSourceTransferedToPasswordReset);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetable:
                    ListFilterGroupDiscoveredAccountSourceResetable discoveredAccountSourceResetable = new ListFilterGroupDiscoveredAccountSourceResetable()
                    {
                        Expanded = true,
                        ResetableFilters = new List<ListFilterObjectDiscoveredAccountSourceResetable> { new ListFilterObjectDiscoveredAccountSourceResetable { Resetable = true, FilterActive = false } }
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceResetableBinding(discoveredAccountSourceResetable);
                    break;
                // One inactive entry per task returned by GetAllSystemTasks. No task type filter
                // is applied here, whereas OnSystemTaskAdded adds entries only for
                // SystemTaskDiscoverService tasks.
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTask:
                    List<JalrotorSystemTask> jalrotorSystemTaskList = SingletonSystemTaskList.GetInstance(SessionId).GetAllSystemTasks();
                    List<ListFilterObjectDiscoveredAccountSourceTask> discoveredTasks = new List<ListFilterObjectDiscoveredAccountSourceTask>();
                    foreach (var jalrotorSystemTask in jalrotorSystemTaskList)
                    {
                        discoveredTasks.Add(new ListFilterObjectDiscoveredAccountSourceTask { TaskId = jalrotorSystemTask.Id, FilterActive = false });
                    }

                    ListFilterGroupDiscoveredAccountSourceTask discoveredAccountSourceTask = new ListFilterGroupDiscoveredAccountSourceTask()
                    {
                        Expanded = true,
                        TaskFilter = discoveredTasks
                    };
                    filterGroupBinding = new ListFilterGroupDiscoveredAccountSourceTaskBinding(discoveredAccountSourceTask);
                    break;
                case ListFilterGroupType.ListFilterGroupCredentialCheckResult:
                    ListFilterGroupCredentialCheckResult credentialCheckResult = new ListFilterGroupCredentialCheckResult()
                    {
                        Expanded = true,
                        CredentialCheckResults = new List<ListFilterObjectCredentialCheckResult>(Enum.GetValues(typeof(CredentialCheckResult)).Cast<CredentialCheckResult>().ToList().Select(x => new ListFilterObjectCredentialCheckResult { Result = x, FilterActive = false }))
                    };
                    filterGroupBinding = new ListFilterGroupCredentialCheckResultBinding(credentialCheckResult);
                    break;
                case ListFilterGroupType.ListFilterGroupValidState:
                    ListFilterGroupValidState validState = new ListFilterGroupValidState()
                    {
                        Expanded = true,
                        ValidStateFilters = new List<ListFilterObjectValidState>(Enum.GetValues(typeof(ValidState)).Cast<ValidState>().Select(x => new ListFilterObjectValidState { State = x, FilterActive = false }))
                    };
                    filterGroupBinding = new ListFilterGroupValidStateBinding(validState);
                    break;
                // A group type without a case throws before either list is touched, so Filter and
                // FilterGroupBindings stay in step.
                default:
                    throw new ArgumentOutOfRangeException(listFilterGroupType.ToString());
            }

            // The group is added through binding.FilterGroup, the same reference
            // RemoveListFilterGroup later uses to take it out of Filter.
            Filter.FilterGroups.Add(filterGroupBinding.FilterGroup);
            FilterGroupBindings.Add(filterGroupBinding);
            return true;
        }

        /// <summary>
        /// Reports whether the filter already holds a group of the given kind, and expands the
        /// first one found so the view shows it. The kind is mapped to a model class and compared
        /// with GetType(), an exact match, so an instance of a derived class would not count.
        /// Returns false for a null filter or group list, and throws for an unmapped kind.
        /// </summary>
        private bool IsGroupAlreadyExistingInFilter(ListFilter filter, ListFilterGroupType groupType)
        {
            if (filter?.FilterGroups == null) return false;

            Type searchType;
            switch (groupType)
            {
                case ListFilterGroupType.ListFilterGroupContent:
                    searchType = typeof(ListFilterGroupContent);
                    break;
                case ListFilterGroupType.ListFilterGroupDataObject:
                    searchType = typeof(ListFilterGroupDataObject);
                    break;
                case ListFilterGroupType.ListFilterGroupDocumentExtension:
                    searchType = typeof(ListFilterGroupDocumentExtension);
                    break;
                case ListFilterGroupType.ListFilterGroupForm:
                    searchType = typeof(ListFilterGroupForm);
                    break;
                case ListFilterGroupType.ListFilterGroupLogbookEvent:
                    searchType = typeof(ListFilterGroupLogbookEvent);
                    break;
                case ListFilterGroupType.ListFilterGroupOrganisationUnit:
                    searchType = typeof(ListFilterGroupOrganisationUnit);
                    break;
                case ListFilterGroupType.ListFilterGroupOrganisationUnitType:
                    searchType = typeof(ListFilterGroupOrganisationUnitType);
                    break;
                case ListFilterGroupType.ListFilterGroupRight:
                    searchType = typeof(ListFilterGroupRight);
                    break;
                case ListFilterGroupType.ListFilterGroupTag:
                    searchType = typeof(ListFilterGroupTag);
                    break;
                case ListFilterGroupType.ListFilterGroupLogbook:
                    searchType = typeof(ListFilterGroupLogbook);
                    break;
                case ListFilterGroupType.ListFilterGroupTrigger:
                    searchType = typeof(ListFilterGroupTrigger);
                    break;
                case ListFilterGroupType.ListFilterGroupTriggerRead:
                    searchType = typeof(ListFilterGroupTriggerRead);
                    break;
                case ListFilterGroupType.ListFilterGroupTriggerType:
                    searchType = typeof(ListFilterGroupTriggerType);
                    break;
                case ListFilterGroupType.ListFilterGroupApplicationType:
                    searchType = typeof(ListFilterGroupApplicationType);
                    break;
                // The SealType kind maps to the ListFilterGroupSeal class; here the enum member
                // name and the class name differ.
                case ListFilterGroupType.ListFilterGroupSealType:
                    searchType = typeof(ListFilterGroupSeal);
                    break;
                case ListFilterGroupType.ListFilterGroupFavourite:
                    searchType = typeof(ListFilterGroupFavourite);
                    break;

                case ListFilterGroupType.ListFilterGroupDeactivated:
                    searchType = typeof(ListFilterGroupDeactivated);
                    break;

                case ListFilterGroupType.ListFilterGroupHasTag:
                    searchType = typeof(ListFilterGroupHasTag);
                    break;
                case ListFilterGroupType.ListFilterGroupRightTemplate:
                    searchType = typeof(ListFilterGroupRightTemplate);
                    break;
                case ListFilterGroupType.ListFilterGroupHasLock:
                    searchType = typeof(ListFilterGroupHasLock);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTypes:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceTypes);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetImportance:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceResetImportance);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToContainer:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceTransferedToContainer);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset);
                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetable:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceResetable);

                    break;
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTask:
                    searchType = typeof(ListFilterGroupDiscoveredAccountSourceTask);
                    break;
                case ListFilterGroupType.ListFilterGroupCredentialCheckResult:
                    searchType = typeof(ListFilterGroupCredentialCheckResult);
                    break;
                case ListFilterGroupType.ListFilterGroupValidState:
                    searchType = typeof(ListFilterGroupValidState);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupType), groupType, null);
            }

            // If several groups of that class exist, only the first one is expanded.
            var foundGroup = filter.FilterGroups.FirstOrDefault(g => g.GetType() == searchType);
            if (foundGroup == null) return false;

            foundGroup.Expanded = true;
            return true;
        }

        /// <summary>
        /// Removes the binding from the view collection and its FilterGroup from Filter, each step
        /// guarded, so a binding present in only one of them is still dropped from that one. A null
        /// binding is ignored, and IsReadonly is not consulted here.
        /// </summary>
        public void RemoveListFilterGroup(ListFilterGroupBinding listFilterGroupBinding)
        {
            if(listFilterGroupBinding == null)
                return;

            if (FilterGroupBindings.Contains(listFilterGroupBinding))
            {
                FilterGroupBindings.Remove(listFilterGroupBinding);
            }

            if (Filter?.FilterGroups != null && Filter.FilterGroups.Contains(listFilterGroupBinding.FilterGroup))
            {
                Filter.FilterGroups.Remove(listFilterGroupBinding.FilterGroup);
            }
        }

        /// <summary>
        /// Moves a binding one place up, then rebuilds Filter.FilterGroups in binding order so the
        /// applied filter uses the same order. Example: with bindings [A, B, C], moving C turns
        /// index 2 into 1; removing C gives [A, B], and inserting at 1 gives [A, C, B].
        /// </summary>
        public void MoveListFilterGroupUp(ListFilterGroupBinding listFilterGroupBinding)
        {
            if(listFilterGroupBinding == null)
                return;

            var index = FilterGroupBindings.IndexOf(listFilterGroupBinding);
            // An index of -1 (not in the collection) and an index of 0 (already first) both stop
            // here; IsMovingFilterGroupUpAllowed uses the same bound.
            if (index < 1) return;

            index--;

            if (index >= 0 && index < FilterGroupBindings.Count)
            {
                FilterGroupBindings.Remove(listFilterGroupBinding);
                FilterGroupBindings.Insert(index, listFilterGroupBinding);

                // Replacing the whole group list makes Filter.FilterGroups a new List instance,
                // and any group in Filter that has no binding is dropped from it.
                if (Filter?.FilterGroups != null)
                    Filter.FilterGroups = FilterGroupBindings.Select(b => b.FilterGroup).ToList();
            }
        }

        /// <summary>
        /// Moves a binding one place down, using a target index computed before the removal.
        /// Example: with [A, B, C], moving A turns index 0 into 1; removing A gives [B, C], and
        /// inserting at 1 gives [B, A, C]. For the last binding the target equals Count, so nothing
        /// moves.
        /// </summary>
        public void MoveListFilterGroupDown(ListFilterGroupBinding listFilterGroupBinding)
        {
            if(listFilterGroupBinding == null)
                return;

            var index = FilterGroupBindings.IndexOf(listFilterGroupBinding);
            if (index < 0) return;

            index++;

            if (index >= 0 && index < FilterGroupBindings.Count)
            {
                FilterGroupBindings.Remove(listFilterGroupBinding);
                FilterGroupBindings.Insert(index, listFilterGroupBinding);

                if (Filter?.FilterGroups != null)
                    Filter.FilterGroups = FilterGroupBindings.Select(b => b.FilterGroup).ToList();
            }
        }

        /// <summary>
        /// Adds one new inactive entry to a content, document-extension, logbook or right group
        /// binding; logbook entries default to the show event and right entries to read right.
        /// Bindings of any other type are left unchanged.
        /// </summary>
        public void AddItemToListFilterGroup(ListFilterGroupBinding listFilterGroupBinding)
        {
            //switch for every implemented case of ListFilterObjects,because
            //listFilterGroupBinding not contains links to particular children

            if (listFilterGroupBinding is ListFilterGroupContentBinding contentGroup)
            {
                ListFilterObjectContent contentFilter = new ListFilterObjectContent { FilterActive = false };

                contentGroup.ContentBindings.Add(new ListFilterObjectContentBinding(contentFilter));
            }
            else if (listFilterGroupBinding is ListFilterGroupDocumentExtensionBinding documentExtensionGroup)
            {
                ListFilterObjectDocumentExtension contentFilter = new ListFilterObjectDocumentExtension { FilterActive = false };

                documentExtensionGroup.ExtensionBindings.Add(
                    new ListFilterObjectDocumentExtensionBinding(contentFilter));
            }
            else if (listFilterGroupBinding is ListFilterGroupLogbookBinding logbookGroup)
            {
                ListFilterObjectLogbook logbookFilter = new ListFilterObjectLogbook
                {
                    FilterActive = false,
                    LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow
                };

                logbookGroup.LogbookBindings.Add(new ListFilterObjectLogbookBinding(logbookFilter));
            }
            else if (listFilterGroupBinding is ListFilterGroupRightBinding rightGroup)
            {
                ListFilterObjectRight rightFilter = new ListFilterObjectRight
                {
                    FilterActive = false,
                    Right = Rights.RightRead
                };

                rightGroup.RightBindings.Add(new ListFilterObjectRightBinding(rightFilter));
            }
        }

        /// <summary>
        /// Removes one content entry from whichever content group holds it and returns that group,
        /// or null when nothing was removed; a null argument throws. Because &amp;&amp; binds
        /// tighter than ||, the guard reads (not forced and read-only) or no filter object. So in
        /// read-only mode only entries whose ForceShowRemoveButton is not false can be removed, and
        /// an entry without a ListFilterObject is never removed. Groups are searched by reference
        /// equality.
        /// </summary>
        public ListFilterGroupBinding RemoveItemFromContentGroup(ListFilterObjectContentBinding listFilterObjectContentBinding)
        {
            if (listFilterObjectContentBinding == null)
                throw new ArgumentNullException(nameof(listFilterObjectContentBinding));

            if (listFilterObjectContentBinding.ForceShowRemoveButton == false && IsReadonly || listFilterObjectContentBinding.ListFilterObject == null)
                return null;

            var group = FilterGroupBindings.OfType<ListFilterGroupContentBinding>().FirstOrDefault(l => l.ContentBindings.Any(c => c == listFilterObjectContentBinding));
            if (group != null)
            {
                group.ContentBindings.Remove(listFilterObjectContentBinding);
                return group;
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as RemoveItemFromContentGroup, applied to document-extension
        /// entries and their groups.
        /// </summary>
        public ListFilterGroupDocumentExtensionBinding RemoveItemFromDocumentExtensionGroup(ListFilterObjectDocumentExtensionBinding listFilterObjectDocumentExtensionBinding)
        {
            if (listFilterObjectDocumentExtensionBinding == null)
                throw new ArgumentNullException(nameof(listFilterObjectDocumentExtensionBinding));

            if (listFilterObjectDocumentExtensionBinding.ForceShowRemoveButton == false && IsReadonly || listFilterObjectDocumentExtensionBinding.ListFilterObject == null)
                return null;

            var group = FilterGroupBindings.OfType<ListFilterGroupDocumentExtensionBinding>().FirstOrDefault(l => l.ExtensionBindings.Any(c => c == listFilterObjectDocumentExtensionBinding));
            if (group != null)
            {
                group.ExtensionBindings.Remove(listFilterObjectDocumentExtensionBinding);
                return group;
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as RemoveItemFromContentGroup, applied to logbook entries and
        /// their groups.
        /// </summary>
        public ListFilterGroupLogbookBinding RemoveItemFromLogbookGroup(ListFilterObjectLogbookBinding listFilterObjectLogbookBinding)
        {
            if (listFilterObjectLogbookBinding == null)
                throw new ArgumentNullException(nameof(listFilterObjectLogbookBinding));

            if (listFilterObjectLogbookBinding.ForceShowRemoveButton == false && IsReadonly || listFilterObjectLogbookBinding.ListFilterObject == null)
                return null;

            var group = FilterGroupBindings.OfType<ListFilterGroupLogbookBinding>().FirstOrDefault(l => l.LogbookBindings.Any(c => c == listFilterObjectLogbookBinding));
            if (group != null)
            {
                group.LogbookBindings.Remove(listFilterObjectLogbookBinding);
                return group;
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as RemoveItemFromContentGroup, applied to right entries and their
        /// groups.
        /// </summary>
        public ListFilterGroupRightBinding RemoveItemFromRightGroup(ListFilterObjectRightBinding listFilterObjectRightBinding)
        {
            if (listFilterObjectRightBinding == null)
                throw new ArgumentNullException(nameof(listFilterObjectRightBinding));

            if (listFilterObjectRightBinding.ForceShowRemoveButton == false && IsReadonly || listFilterObjectRightBinding.ListFilterObject == null)
                return null;

            var group = FilterGroupBindings.OfType<ListFilterGroupRightBinding>().FirstOrDefault(l => l.RightBindings.Any(c => c == listFilterObjectRightBinding));
            if (group != null)
            {
                group.RightBindings.Remove(listFilterObjectRightBinding);
                return group;
            }

            return null;
        }

        /// <summary>
        /// True only when editing is on and the binding sits at index 1 or higher, the same
        /// condition MoveListFilterGroupUp requires; a binding not in the collection gives -1 and
        /// so false.
        /// </summary>
        public bool IsMovingFilterGroupUpAllowed(ListFilterGroupBinding listFilterGroupBinding)
        {
            if (IsReadonly || listFilterGroupBinding == null) return false;

            int index = FilterGroupBindings.IndexOf(listFilterGroupBinding);

            return index >= 1 && index < FilterGroupBindings.Count;
        }

        /// <summary>
        /// Adds one to the index and accepts the result if it is a valid position. Example with
        /// three bindings: index 1 gives 2, which is allowed; the last binding at index 2 gives 3,
        /// which is refused.
        /// </summary>
        public bool IsMovingFilterGroupDownAllowed(ListFilterGroupBinding listFilterGroupBinding)
        {
            if (IsReadonly || listFilterGroupBinding == null) return false;

            int index = FilterGroupBindings.IndexOf(listFilterGroupBinding) + 1;

            return index >= 0 && index < FilterGroupBindings.Count;
        }

        /// <summary>
        /// Tag groups are excluded even when the binding allows changes; AddItemToListFilterGroup
        /// has no branch for them either.
        /// </summary>
        public bool IsAddingItemToListFilterGroupAllowed(ListFilterGroupBinding listFilterGroupBinding)
        {
            if (IsReadonly || listFilterGroupBinding == null) return false;

            return listFilterGroupBinding.AllowChangeAndLinkedGroup && !(listFilterGroupBinding is ListFilterGroupTagBinding);
        }

        /// <summary>
        /// IsReadonly has a private setter, so this toggle is the only way outside code can turn
        /// editing on or off.
        /// </summary>
        public void SwitchEditMode()
        {
            IsReadonly = !IsReadonly;
        }

        /// <summary>
        /// Calls Clear on each binding and keeps the groups themselves in place; what a cleared
        /// binding resets is up to the binding classes. An empty collection is a no-op.
        /// </summary>
        public void ClearFilter()
        {
            if (FilterGroupBindings == null || FilterGroupBindings.Count == 0)
                return;

            foreach (var listFilterGroupBinding in FilterGroupBindings)
            {
                listFilterGroupBinding.Clear();
            }
        }

        /// <summary>
        /// Lets the session's ListFilterHandler match the incoming filter against the given entity
        /// type, then installs the result as Filter, which rebuilds every group binding. A null
        /// newFilter is ignored and the current filter stays.
        /// </summary>
        public void UpdateCurrentFilter(ListFilter newFilter, JalrotorEntityObjectType type)
        {
            if (newFilter == null) return;

            var matchedFilter = Handler.HandlerManager.GetSession(SessionId).ListFilterHandler
                .MatchListFilter(newFilter, type);

            Filter = matchedFilter;
            Filter.SaveFilter = true;
        }

        public List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter)
        {
            return Session.ContainerHandler.GetContainerList(containerType, filter, null);
        }

        /// <summary>
        /// Reads the user's last structure organisation unit for a module from a string option and
        /// parses it as a Guid. Returns null when the option is missing or is not a
        /// JalrotorOptionString. A stored value that is not a Guid makes the Guid constructor throw
        /// FormatException.
        /// </summary>
        public Guid? GetPreselectedStructureOuId(ModuleType moduleType)
        {
            var lastOuOptionname = LastSelectedStructureOuOptionName(moduleType);
            var option = Handler.HandlerManager.GetSession(SessionId).OptionHandler.GetOption(lastOuOptionname, CurrentSession.User, false, false) as JalrotorOptionString;
            if (option != null)
            {
                return new Guid(option.ValueString);
            }

            return null;
        }

        /// <summary>
        /// Stores ouId with Guid.ToString(), whose default format is what
        /// GetPreselectedStructureOuId parses back, under the current user's id.
        /// </summary>
        public void UpdateSelectedStructureOu(ModuleType moduleType, Guid ouId)
        {
            var lastOuOptionname = LastSelectedStructureOuOptionName(moduleType);

            Handler.HandlerManager.GetSession(SessionId).OptionHandler.UpdateOption(typeof(JalrotorOptionString), lastOuOptionname, null, JalrotorOptionGroup.OptionGroupUserRights, ouId.ToString(), CurrentSession.User.Id);
        }

        /// <summary>
        /// Builds the option key from the enum member's name, so a ModuleType member named X gives
        /// LastXSelectedStructureOu. Renaming a member therefore changes the key, and values stored
        /// under the old key are no longer found.
        /// </summary>
        private string LastSelectedStructureOuOptionName(ModuleType moduleType)
        {
            return "Last" + moduleType + "SelectedStructureOu";
        }

        /// <summary>
        /// Maps a stored model group to its binding class by runtime type, and each branch wraps
        /// the given group. The right-template test sits before the plain right test; since `is`
        /// also matches derived types, the first test that matches decides, and reordering the
        /// tests could change the binding a group receives. A group of any unlisted type throws
        /// ArgumentOutOfRangeException, which aborts the Filter setter's rebuild.
        /// </summary>
        private static ListFilterGroupBinding GetGroupBinding(ListFilterGroup listFilterGroup, ListFilterType? filterType)
        {
            if (listFilterGroup is ListFilterGroupContent contentGroup)
            {
                return new ListFilterGroupContentBinding(contentGroup);
            }

            if (listFilterGroup is ListFilterGroupDataObject dataGroup)
            {
                return new ListFilterGroupDataObjectBinding(dataGroup);
            }

            if (listFilterGroup is ListFilterGroupDocumentExtension documentExtensionGroup)
            {
                return new ListFilterGroupDocumentExtensionBinding(documentExtensionGroup);
            }

            if (listFilterGroup is ListFilterGroupForm formGroup)
            {
                return new ListFilterGroupFormBinding(formGroup);
            }

            if (listFilterGroup is ListFilterGroupLogbookEvent logbookEventGroup)
            {
                return new ListFilterGroupLogbookEventBinding(logbookEventGroup);
            }

            if (listFilterGroup is ListFilterGroupOrganisationUnit organisationUnitGroup)
            {
                return new ListFilterGroupOrganisationUnitBinding(organisationUnitGroup);
            }

            if (listFilterGroup is ListFilterGroupOrganisationUnitType organisationUnitTypeGroup)
            {
                return new ListFilterGroupOrganisationUnitTypeBinding(organisationUnitTypeGroup);
            }

            if (listFilterGroup is ListFilterGroupRightTemplate rightTemplateGroup)
            {
                // IsActive is read before the binding is built and written back after Initialize,
                // so whatever the constructor or Initialize do to it, the stored activation state
                // survives the rebuild.
                var isActive = rightTemplateGroup.IsActive;
                var rightTemplateBinding = new ListFilterGroupRightTemplateBinding(rightTemplateGroup)
                {
                    ListFilterType = filterType
                };
                rightTemplateBinding.Initialize();
                rightTemplateBinding.IsActive = isActive;
                return rightTemplateBinding;
            }

            if (listFilterGroup is ListFilterGroupRight rightGroup)
            {
                // Like right-template bindings, right bindings get Initialize after construction;
                // the other branches do not call it.
                var rightBinding = new ListFilterGroupRightBinding(rightGroup);
                rightBinding.Initialize();
                return rightBinding;
            }

            if (listFilterGroup is ListFilterGroupTag tagGroup)
            {
                return new ListFilterGroupTagBinding(tagGroup);
            }

            if (listFilterGroup is ListFilterGroupLogbook logbookGroup)
            {
                return new ListFilterGroupLogbookBinding(logbookGroup);
            }

            if (listFilterGroup is ListFilterGroupTrigger triggerGroup)
            {
                return new ListFilterGroupTriggerBinding(triggerGroup);
            }

            if (listFilterGroup is ListFilterGroupTriggerRead triggerReadGroup)
            {
                return new ListFilterGroupTriggerReadBinding(triggerReadGroup);
            }

            if (listFilterGroup is ListFilterGroupTriggerType triggerTypeGroup)
            {
                return new ListFilterGroupTriggerTypeBinding(triggerTypeGroup);
            }

            if (listFilterGroup is ListFilterGroupApplicationType applicationTypeGroup)
            {
                return new ListFilterGroupApplicationTypeBinding(applicationTypeGroup);
            }

            if (listFilterGroup is ListFilterGroupSeal sealGroup)
            {
                return new ListFilterGroupSealBinding(sealGroup);
            }

            if (listFilterGroup is ListFilterGroupFavourite favouriteGroup)
            {
                return new ListFilterGroupFavouriteBinding(favouriteGroup);
            }

            if (listFilterGroup is ListFilterGroupDeactivated deactivatedGroup)
            {
                return new ListFilterGroupDeactivatedBinding(deactivatedGroup);
            }

            if (listFilterGroup is ListFilterGroupHasTag hasTagGroup)
            {
                return new ListFilterGroupHasTagBinding(hasTagGroup);
            }

            if (listFilterGroup is ListFilterGroupHasLock hasLockGroup)
            {
                return new ListFilterGroupHasLockBinding(hasLockGroup);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceTypes discoveredAccountSourceTypes)
            {
                return new ListFilterGroupDiscoveredAccountSourceTypesBinding(discoveredAccountSourceTypes);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceResetImportance discoveredAccountSourceResetImportance)
            {
                return new ListFilterGroupDiscoveredAccountSourceResetImportanceBinding(discoveredAccountSourceResetImportance);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceTransferedToContainer discoveredAccountSourceTransferedToContainer)
            {
                return new ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding(discoveredAccountSourceTransferedToContainer);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset discoveredAccountSourceTransferedToPasswordReset)
            {
                return new ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding(discoveredAccountSourceTransferedToPasswordReset);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceResetable discoveredAccountSourceResetable)
            {
                return new ListFilterGroupDiscoveredAccountSourceResetableBinding(discoveredAccountSourceResetable);
            }

            if (listFilterGroup is ListFilterGroupDiscoveredAccountSourceTask discoveredAccountSourceTask)
            {
                return new ListFilterGroupDiscoveredAccountSourceTaskBinding(discoveredAccountSourceTask);
            }

            if (listFilterGroup is ListFilterGroupCredentialCheckResult credentialCheckResult)
            {
                return new ListFilterGroupCredentialCheckResultBinding(credentialCheckResult);
            }
            if (listFilterGroup is ListFilterGroupValidState validState)
            {
                return new ListFilterGroupValidStateBinding(validState);
            }

            throw new ArgumentOutOfRangeException($"The FilterGroup '{listFilterGroup}' is not implemented!");
        }

        /// <summary>
        /// Collects the selected unit ids of all organisation unit groups whose filter is active.
        /// Inactive groups and groups with no selected unit are skipped, and a null filter or group
        /// list gives an empty list rather than null. Each such group's OrganisationUnitFilter must
        /// be non-null, since it is dereferenced without a check.
        /// </summary>
        private IList<Guid> GetSelectedOrganisationUnitIdsOfFilterGroups(ListFilter filter)
        {
            var list = new List<Guid>();

            if (filter?.FilterGroups == null) return list;

            foreach (var organisationUnitFilter in filter.FilterGroups.OfType<ListFilterGroupOrganisationUnit>()
                .Where(f => f.OrganisationUnitFilter.FilterActive == true))
            {
                var selectedOuId = organisationUnitFilter.OrganisationUnitFilter.SelectedOrganisationUnitId;
                if (selectedOuId != null)
                    list.Add(selectedOuId.Value);
            }

            return list;
        }

        /// <summary>
        /// Writes four trace messages describing Filter's first organisation unit, form, content
        /// and tag groups. Aggregate starts from a label, so a group with no active entries still
        /// yields the bare label, while a missing group yields an empty string; all four messages
        /// are reported either way. Example: two active forms named F1 and F2 give "FormFilter:
        /// ActiveForms: F1 F2 ".
        /// </summary>
        private void CreateDebugFilterMessage()
        {
            if (Filter?.FilterGroups == null) return;

            var ouFilter = Filter.FilterGroups.FirstOrDefault(ou => ou is ListFilterGroupOrganisationUnit) as
                ListFilterGroupOrganisationUnit;
            string ouMessage = "";
            if (ouFilter?.OrganisationUnitFilter != null)
                ouMessage =
                    "OrganisationUnitFilter: Active: " + ouFilter.OrganisationUnitFilter.FilterActive +
                    "\nSelectedOuId: " + ouFilter.OrganisationUnitFilter.SelectedOrganisationUnitId +
                    "\nIncludeSub: " + ouFilter.OrganisationUnitFilter.IncludeSubOrganisationUnit;

            var formFilter = Filter.FilterGroups.FirstOrDefault(form => form is ListFilterGroupForm) as
                ListFilterGroupForm;
            string formMessage = "";
            if (formFilter != null)
                formMessage = formFilter.FormFilters.Where(f => f.FilterActive == true)
                    .Aggregate("FormFilter: ActiveForms: ",
                        (current, form) => current + form.Form.Name + " ");

            var contentFilter = Filter.FilterGroups.FirstOrDefault(content => content is ListFilterGroupContent) as
                ListFilterGroupContent;
            string contentMessage = "";
            if (contentFilter != null)
                contentMessage = contentFilter.SearchList.Where(s => s.FilterActive == true)
                    .Aggregate("ContentFilter: ActiveSearch: ",
                        (current, content) => current + content.Search + " ");

            var tagFilter = Filter.FilterGroups.FirstOrDefault(tags => tags is ListFilterGroupTag) as
                ListFilterGroupTag;
            string tagMessage = "";
            // Tag entries without a Tag are skipped, so Tag.Name is never read on null.
            if (tagFilter != null)
                tagMessage = tagFilter.TagList.Where(t => t.Tag != null && t.FilterActive == true)
                    .Aggregate("TagFilter: ActiveSearch: ",
                        (current, content) => current + content.Tag.Name + " ");




            PsrTrace.ReportMessage(null, ouMessage, EscalationLevels.NormalMessage, PsrTraceCategories.Data);
            PsrTrace.ReportMessage(null, formMessage, EscalationLevels.NormalMessage, PsrTraceCategories.Data);
            PsrTrace.ReportMessage(null, contentMessage, EscalationLevels.NormalMessage, PsrTraceCategories.Data);
            PsrTrace.ReportMessage(null, tagMessage, EscalationLevels.NormalMessage, PsrTraceCategories.Data);
        }

        /// <summary>
        /// Rebuilds each tag group's entries. First comes one fresh inactive tag-less entry for
        /// every tag-less entry the group had, then one entry per current last-used tag, keeping
        /// the FilterActive value of an existing entry for the same tag id. Tags no longer in the
        /// last-used list disappear. Example: entries [T1 inactive, T2 active, tag-less] with
        /// last-used [T3, T2] become [tag-less, T3 inactive, T2 active].
        /// </summary>
        private void ReloadTagFilterGroup(JalrotorTag jalrotorTag)
        {
            // ToList snapshots the groups, so collection changes made while the loop runs do not
            // affect it.
            foreach (var listFilterGroupTagBinding in FilterGroupBindings.OfType<ListFilterGroupTagBinding>().ToList())
            {
                List<ListFilterObjectTagBinding> filterObjectTags = new List<ListFilterObjectTagBinding>();

                for (int i = listFilterGroupTagBinding.TagBindings.Count(t => t.ListFilterObject.Tag == null); i > 0; i--)
                {
                    // These adds rely on the implicit conversion from ListFilterObjectTag to
                    // ListFilterObjectTagBinding on those types.
                    filterObjectTags.Add(new ListFilterObjectTag()
                    {
                        FilterActive = false,
                    });
                }

                // The new list is built on the calling thread; only the swap of the bound
                // collection is queued to the UI thread.
                foreach (var tag in SingletonTagsList.GetInstance(SessionId).GetLastUsedFilterTags.ToList())
                {

                    ListFilterObjectTag filterObjectTag = new ListFilterObjectTag()
                    {
                        Tag = tag.Tag,
                        FilterActive = false
                    };
                    // Matching is by tag Id rather than by reference, so a tag object replaced by
                    // an edit event still keeps its active state.
                    var tagToFindBinding = listFilterGroupTagBinding.TagBindings.FirstOrDefault(t => t.ListFilterObject.Tag != null && t.ListFilterObject.Tag.Id == tag.Tag.Id);
                    if (tagToFindBinding != null)
                    {
                        filterObjectTag.FilterActive = tagToFindBinding.ListFilterObject.FilterActive;
                    }

                    filterObjectTags.Add(filterObjectTag);
                }

                // Clear and refill run in a single UI-thread action, which keeps both collection
                // changes together on the thread that owns the bound collection.
                PsrBindableBase.RunOnUiThread(() =>
                {
                    listFilterGroupTagBinding.TagBindings.Clear();
                    listFilterGroupTagBinding.TagBindings.AddRange(filterObjectTags);
                });
            }
        }

        /// <summary>
        /// Stores the allow-negation flag as a per-user boolean option. Nothing is written when
        /// DoNotUpdateOption is true or Session is null.
        /// </summary>
        public void UpdateListFilterAllowNegationOption(bool allowNegation)
        {
            if (DoNotUpdateOption)
                return;

            Session?.OptionHandler.UpdateOption(typeof(MtoOptionBoolean), "ListFilterAllowNegation",
                    null, JalrotorOptionGroup.OptionGroupUserRights, allowNegation, CurrentSession.User.Id);
        }

        /// <summary>
        /// Stores whether filter mode is selected as a per-user boolean option. The write is
        /// skipped when DoNotUpdateOption is true, when there is no current user, or when Session
        /// is null.
        /// </summary>
        public void SaveIsFilterModeSelected(bool isFilterModeSelected)
        {
            if (DoNotUpdateOption)
                return;

            var userId = CurrentSession.User?.Id;
            if (userId == null)
                return;

            Session?.OptionHandler.UpdateOption(typeof(MtoOptionBoolean), "IsFilterModeSelected",
                    null, JalrotorOptionGroup.OptionGroupUserRights, isFilterModeSelected, userId);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Setting the filter marks it SaveFilter before storing it, then discards all bindings and
        /// builds one per group. The rebuild also runs when the same instance is assigned again,
        /// which throws away state held only in the bindings. Set FilterType first, because
        /// right-template bindings read it at rebuild time. A null filter leaves the binding list
        /// empty.
        /// </summary>
        public ListFilter Filter
        {
            get => _filter;
            set
            {
                if (value != null)
                    value.SaveFilter = true;

                SetProperty(ref _filter, value);
                FilterGroupBindings.Clear();

                if (value?.FilterGroups == null) return;

                // GetGroupBinding reads FilterType at this point, once for every group.
                foreach (var filterGroupBinding in value.FilterGroups.Select(
                    g => GetGroupBinding(g, FilterType)))
                {
                    if (filterGroupBinding != null)
                        FilterGroupBindings.Add(filterGroupBinding);
                }
            }
        }

        public ListFilter StructureListFilter { get; set; }

        public bool IsReadonly
        {
            get => _isReadonly;
            private set => SetProperty(ref _isReadonly, value);
        }

        /// <summary>
        /// One collection for the model's lifetime: the Filter setter replaces its content, and the
        /// group and event methods edit it, so views can bind to it once.
        /// </summary>
        public ObservableCollection<ListFilterGroupBinding> FilterGroupBindings { get; }

        public bool ShowOpenInTab
        {
            get => _showOpenInTab;
            set => SetProperty(ref _showOpenInTab, value);
        }

        public bool ShowApplyFilter
        {
            get => _showApplyFilter;
            set => SetProperty(ref _showApplyFilter, value);
        }

        public bool OpenInTabChecked
        {
            get => _openInTabChecked;
            set => SetProperty(ref _openInTabChecked, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Read by GetFilterByType, by newly added right-template groups, and by the Filter setter
        /// when it builds right-template bindings.
        /// </summary>
        public ListFilterType? FilterType
        {
            get => _filterType;
            set => SetProperty(ref _filterType, value);
        }
        private ListFilterType? _filterType;

        /// <summary>
        /// When true, UpdateListFilterAllowNegationOption and SaveIsFilterModeSelected return
        /// without writing options.
        /// </summary>
        public bool DoNotUpdateOption { get; set; }



        /// <summary>
        /// For a discover-service task, appends an inactive entry to every task group that does not
        /// yet list its id. One ListFilterObject instance is shared by the new bindings of all
        /// groups. The presence check runs on the calling thread, while the add is queued to the UI
        /// thread.
        /// </summary>
        private void OnSystemTaskAdded(SystemTaskBase systemTask)
        {
            if (systemTask == null || systemTask.SystemTaskType != JalrotorSystemTaskType.SystemTaskDiscoverService)
                return;

            var filterObjectTask = new ListFilterObjectDiscoveredAccountSourceTask { TaskId = systemTask.Id, FilterActive = false };

            foreach (var taskGroup in FilterGroupBindings.OfType<ListFilterGroupDiscoveredAccountSourceTaskBinding>())
            {
                if (!taskGroup.TaskBindings.Any(t => t.ListFilterObject.TaskId == systemTask.Id))
                {
                    PsrBindableBase.RunOnUiThread(() =>
                  taskGroup.TaskBindings.Add(new ListFilterObjectDiscoveredAccountSourceTaskBinding(filterObjectTask, systemTask)));
                }
            }
        }

        /// <summary>
        /// Replaces each entry for the changed task with a new binding built from the updated task,
        /// in the same position. The replacement starts inactive whatever the old entry's state
        /// was, and the same binding instance is inserted for every match in every group.
        /// </summary>
        private void OnSystemTaskChanged(SystemTaskBase systemTask)
        {
            if (systemTask == null || systemTask.SystemTaskType != JalrotorSystemTaskType.SystemTaskDiscoverService)
                return;

            var filterObjectTask = new ListFilterObjectDiscoveredAccountSourceTask { TaskId = systemTask.Id, FilterActive = false };
            var filterObjectTaskBinding = new ListFilterObjectDiscoveredAccountSourceTaskBinding(filterObjectTask, systemTask);
            foreach (var taskGroup in FilterGroupBindings.OfType<ListFilterGroupDiscoveredAccountSourceTaskBinding>())
            {
                var taskBindings = taskGroup.TaskBindings.Where(t => t.ListFilterObject.TaskId == systemTask.Id).ToList();

                if (taskBindings.Count == 0) continue;
                foreach (var taskBinding in taskBindings)
                {
                    // The index is captured before queuing, so the queued remove and insert put
                    // the new binding back where the old one was when the event arrived.
                    var index = taskGroup.TaskBindings.IndexOf(taskBinding);

                    if (index < 0) continue;

                    try
                    {
                        PsrBindableBase.RunOnUiThread(() =>
                        {
                            taskGroup.TaskBindings.Remove(taskBinding);
                            taskGroup.TaskBindings.Insert(index, filterObjectTaskBinding);
                        });
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        PsrTrace.ReportMessage(null, "OnSystemTaskChanged: The index was out of range, maybe multiple threads hav manipulated the collection!", e, PsrTraceCategories.Wcf, EscalationLevels.WarningMessage);
                    }
                }
            }
        }

        private void OnSystemTaskRemoved(SystemTaskBase systemTask)
        {
            if (systemTask == null || systemTask.SystemTaskType != JalrotorSystemTaskType.SystemTaskDiscoverService)
                return;

            RemoveSystemTaskById(systemTask.Id);
        }
        /// <summary>
        /// Removes every entry with the given task id from every task group. Matches are collected
        /// with ToList first, and the removals for one group run as a single UI-thread action.
        /// </summary>
        private void RemoveSystemTaskById(Guid systemTaskId)
        {
            foreach (var taskGroup in FilterGroupBindings.OfType<ListFilterGroupDiscoveredAccountSourceTaskBinding>())
            {
                var taskBindings = taskGroup.TaskBindings.Where(t => t.ListFilterObject.TaskId == systemTaskId).ToList();

                if (taskBindings.Count == 0) continue;

                PsrBindableBase.RunOnUiThread(() =>
                {
                    foreach (var taskBinding in taskBindings)
                    {
                        taskGroup.TaskBindings.Remove(taskBinding);
                    }
                });
            }
        }

        /// <summary>
        /// For a form container, appends an inactive entry for it to every form group. One
        /// ListFilterObjectForm is shared by all the new bindings.
        /// </summary>
        private void OnContainerAdded(JalrotorContainer newContainer)
        {
            if (newContainer == null || newContainer.ContainerType != JalrotorContainerType.ContainerFormular)
                return;

            var filterObjectForm = new ListFilterObjectForm { Form = newContainer, FilterActive = false };

            foreach (var formBinding in FilterGroupBindings.OfType<ListFilterGroupFormBinding>())
            {

                PsrBindableBase.RunOnUiThread(() => formBinding.ObjectFormBindings.Add(new ListFilterObjectFormBinding(filterObjectForm)));
            }
        }

        /// <summary>
        /// For a form container, finds its entry in each form group by container id, removes it,
        /// points its ListFilterObject at the new container object and inserts the same binding
        /// again at its old index. Reusing the binding keeps the entry's FilterActive value, and
        /// the remove and insert make the observable collection raise change notifications for that
        /// entry.
        /// </summary>
        private void OnContainerChanged(JalrotorContainer changedContainer)
        {
            if (changedContainer == null || changedContainer.ContainerType != JalrotorContainerType.ContainerFormular)
                return;

            foreach (var filterGroupFormBinding in FilterGroupBindings.OfType<ListFilterGroupFormBinding>())
            {
                var objectFormBinding = filterGroupFormBinding.ObjectFormBindings.FirstOrDefault(f => f.ListFilterObject.Form.Id == changedContainer.Id);

                if (objectFormBinding != null)
                {

                    var index =
                        filterGroupFormBinding.ObjectFormBindings.IndexOf(
                            objectFormBinding);
                    if (index < 0) continue;

                    // The remove and the insert are queued as two separate UI-thread actions, in
                    // that order.
                    PsrBindableBase.RunOnUiThread(() =>
                    {
                        filterGroupFormBinding.ObjectFormBindings.Remove(objectFormBinding);

                        objectFormBinding.ListFilterObject.Form = changedContainer;
                    });

                    try
                    {
                        PsrBindableBase.RunOnUiThread(() =>
                        {
                            filterGroupFormBinding.ObjectFormBindings.Insert(
                                index, objectFormBinding);
                        });
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        PsrTrace.ReportMessage(null, "OnContainerChanged: The index was out of range, maybe multiple threads have manipulated the collection!", e, PsrTraceCategories.Wcf, EscalationLevels.WarningMessage);
                    }
                }
            }
        }

        private void OnContainerRemoved(JalrotorContainer removedContainer)
        {
            if (removedContainer == null || removedContainer.ContainerType != JalrotorContainerType.ContainerFormular)
                return;

            RemoveContainerById(removedContainer.Id);
        }

        /// <summary>
        /// Removes the first entry with the given container id from each form group, on the UI
        /// thread.
        /// </summary>
        private void RemoveContainerById(Guid containerId)
        {
            foreach (var formBinding in FilterGroupBindings.OfType<ListFilterGroupFormBinding>())
            {
                var objectFormBinding = formBinding.ObjectFormBindings.FirstOrDefault(f => f.ListFilterObject.Form.Id == containerId);

                if (objectFormBinding != null)
                {
                    PsrBindableBase.RunOnUiThread(() => formBinding.ObjectFormBindings.Remove(objectFormBinding));
                }
            }
        }

        /// <summary>
        /// Reacts to a data right change for a form container or a system task by updating the
        /// matching groups. Events with an empty DataId, and events for other entity types, are
        /// ignored.
        /// </summary>
        private void OnDataRightChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject == null || rightBindingObject.DataId == Guid.Empty)
                return;

            if (rightBindingObject.EntityObjectType == JalrotorEntityObjectType.EntityObjectTypeFormular)
            {
                // This OfType query is lazy and is enumerated only in the continuation, so it sees
                // the group bindings as they are when the fetch completes.
                var filterGroupFormBindings = FilterGroupBindings.OfType<ListFilterGroupFormBinding>();
#pragma warning disable 4014
                // The container is fetched on a thread pool thread, and the continuation runs on
                // the synchronization context that is current at this call.
                // TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
                // when there is none, so this must run on a thread that has one. The task is not
                // awaited, so the handler returns before the fetch ends, and task.Result rethrows
                // if the fetch failed.
                System.Threading.Tasks.Task.Run(() => Session.ContainerHandler.GetContainer(rightBindingObject.DataId, null))
#pragma warning restore 4014
                    .ContinueWith(task =>
                    {
                        foreach (var filterGroupFormBinding in filterGroupFormBindings)
                        {
                            // A null result means the container could not be fetched, and groups
                            // that list it drop it. For a non-null result, groups that list it get
                            // the new container object, and groups that do not list it get it
                            // added.
                            if (filterGroupFormBinding.ObjectFormBindings.Any(
                                f => f.ListFilterObject.Form.Id == rightBindingObject.DataId))
                            {
                                //remove current, exist objects
                                if (task.Result == null)
                                {
                                    RemoveContainerById(rightBindingObject.DataId);
                                    continue;
                                }

                                OnContainerChanged(task.Result);
                            }
                            else if (task.Result != null)
                            {
                                //check for new object
                                OnContainerAdded(task.Result);
                            }
                        }


                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
                return;
            }
            else if (rightBindingObject.EntityObjectType == JalrotorEntityObjectType.EntityObjectTypeSystemTask)
            {
                // The task is looked up in SingletonSystemTaskList. If a group lists the id, the
                // entry is removed when the lookup finds nothing and replaced otherwise; if it
                // does not, a found task is added. Each helper called here walks all task groups
                // itself.
                foreach (var taskGroup in FilterGroupBindings.OfType<ListFilterGroupDiscoveredAccountSourceTaskBinding>())
                {
                    var systemTask = SingletonSystemTaskList.GetInstance(SessionId).GetSystemTaskById(rightBindingObject.DataId);


                    if (taskGroup.TaskBindings.Any(t => t.ListFilterObject.TaskId == rightBindingObject.DataId))
                    {
                        if (systemTask == null)
                        {
                            RemoveSystemTaskById(rightBindingObject.DataId);
                        }
                        else
                        {
                            OnSystemTaskChanged(systemTask);
                        }
                    }
                    else if (systemTask != null)
                    {
                        OnSystemTaskAdded(systemTask);
                    }
                }
            }
        }

        #endregion Properties
    }
}
