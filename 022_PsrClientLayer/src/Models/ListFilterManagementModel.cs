/*
 * Holds the saved list filters and the filter group choices for one module of the client, chosen
 * once by the module type given to the constructor. The constructor fixes the option collection
 * name under which filters are stored; a null module type leaves that name null, so saving,
 * loading and deleting do nothing or return null, while the group type list then offers every
 * ListFilterGroupType value. Saved filters pass through the Session option handler, keyed by
 * filter name inside that collection, and ListFilterNames is the in-memory list of names that
 * AddNewFilter and DeleteSelectedFilterName keep in step with the store. Server default filters
 * come from the Session list filter handler, chosen by entity object type. The group types are
 * built lazily on first read of ListFilterGroupTypes, each paired with a localized text and an
 * image, and sorted by that text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Every persistence call here goes through Session and CurrentSession from PsrModelBase, so a
    /// null Session turns saves and deletes into no-ops and reads into null results.
    /// </summary>
    public class ListFilterManagementModel : PsrModelBase
    {
        /// <summary>
        /// Kept only so ListFilterGroupTypes can build its list lazily for the same module the
        /// constructor saw; it never changes after construction.
        /// </summary>
        private readonly ModuleType? _moduleType;


        /// <summary>
        /// Backing field for the filter name currently chosen; null means nothing is selected, and
        /// the update and delete methods then return without doing anything.
        /// </summary>
        private ListFilterNameBinding _selectedListFilterName;

        /// <summary>
        /// The switch runs before any field is set, so an unknown enum value throws
        /// ArgumentOutOfRangeException and no half-built model exists. For example,
        /// ModuleType.Logbook gives the collection name user_logbookFilterCollection, while null
        /// gives a null name, which switches off every stored-filter operation below.
        /// </summary>
        public ListFilterManagementModel(ModuleType? moduleType)
        {
            switch (moduleType)
            {
                case null:
                    FilterCollectionName = null;
                    break;
                case ModuleType.Passwords:
                    FilterCollectionName = "user_passwordFilterCollection";
                    break;
                case ModuleType.Documents:
                    FilterCollectionName = "user_documentCollection";
                    break;
                case ModuleType.OrganisationUnits:
                    FilterCollectionName = "user_organisationUnitFilterCollection";
                    break;
                case ModuleType.Roles:
                    FilterCollectionName = "user_roleFilterCollection";
                    break;
                case ModuleType.Formulars:
                    FilterCollectionName = "user_formularCollection";
                    break;
                case ModuleType.Notifications:
                    FilterCollectionName = "user_notificationsFilterCollection";
                    break;
                case ModuleType.Logbook:
                    FilterCollectionName = "user_logbookFilterCollection";
                    break;
                case ModuleType.Applications:
                    FilterCollectionName = "user_applicationCollection";
                    break;
                case ModuleType.PasswordReset:
                    FilterCollectionName = "user_passwordResetFilterCollection";
                    break;
                case ModuleType.DiscoveryService:
                    FilterCollectionName = "user_discoveryServiceFilterCollection";
                    break;
                default:
                    // Reached for any ModuleType value that has no case above, so adding a module
                    // to the enum needs a new case here and in GetListFilterGroupTypes.
                    throw new ArgumentOutOfRangeException(nameof(moduleType), moduleType, null);
            }

           // Assigned only after the switch succeeded, so a stored module type always has a known
           // collection name or is null.
           _moduleType = moduleType;

            // Starts empty; nothing in this class fills it from the store, as LoadFilterNameList
            // returns a separate list rather than adding to this one.
            ListFilterNames = new AddRangeObservableCollection<ListFilterNameBinding>();
        }

        public AddRangeObservableCollection<ListFilterNameBinding> ListFilterNames { get; }

        /// <summary>
        /// Stored through SetProperty from the base class; UpdateSelectedFilterName and
        /// DeleteSelectedFilterName act on whatever this holds at call time.
        /// </summary>
        public ListFilterNameBinding SelectedListFilterName
        {
            get => _selectedListFilterName;
            set => SetProperty(ref _selectedListFilterName, value);
        }

		/// <summary>
		/// Name of the user option collection that holds this module's saved filters; null exactly
		/// when the module type was null.
		/// </summary>
		private string FilterCollectionName { get; }

        /// <summary>
        /// Maps each filter group type to its icon through ImageResourceHelper, using the resource
        /// member name as the key. Several types share an icon: LogbookEvent and Logbook both get
        /// the logbook image, and all discovered-account-source types get the discovery image. A
        /// type with no case throws, and since the null-module path asks for every enum value, any
        /// enum member missing here makes that path throw.
        /// </summary>
        private static ImageSource GetImageSourceByListFilterGroupType(ListFilterGroupType filterGroupType)
        {
            switch (filterGroupType)
            {
                case ListFilterGroupType.ListFilterGroupContent:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageContainerItemTypeText2));
                case ListFilterGroupType.ListFilterGroupDataObject:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageDefault));
                case ListFilterGroupType.ListFilterGroupRight:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageReleaseMulti));
                case ListFilterGroupType.ListFilterGroupDocumentExtension:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageDocument));
                case ListFilterGroupType.ListFilterGroupForm:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageFormularMulti));
                case ListFilterGroupType.ListFilterGroupLogbookEvent:
                case ListFilterGroupType.ListFilterGroupLogbook:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageLogbookMulti));
                case ListFilterGroupType.ListFilterGroupOrganisationUnit:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageStructureMulti));
                case ListFilterGroupType.ListFilterGroupOrganisationUnitType:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageOrganisationUnitGroupMulti));
                case ListFilterGroupType.ListFilterGroupRightTemplate:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageTemplateRelease));
                case ListFilterGroupType.ListFilterGroupHasLock:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageEyeMulti));
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTypes:
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetImportance:
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToContainer:
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset:
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetable:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageDiscoveryMulti));
                case ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTask:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageDiscoveryMulti));
                case ListFilterGroupType.ListFilterGroupCredentialCheckResult:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImagePasswordReset));
                case ListFilterGroupType.ListFilterGroupSealType:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageSealMulti));
                case ListFilterGroupType.ListFilterGroupTag:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageTag));
                case ListFilterGroupType.ListFilterGroupTrigger:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageNotificationMulti));
                case ListFilterGroupType.ListFilterGroupTriggerRead:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageNotificationEye));
                case ListFilterGroupType.ListFilterGroupTriggerType:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageTriggerMulti));
                case ListFilterGroupType.ListFilterGroupApplicationType:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageApplicationMulti));
                case ListFilterGroupType.ListFilterGroupFavourite:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageFavorit));
                case ListFilterGroupType.ListFilterGroupDeactivated:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageDelete));
                case ListFilterGroupType.ListFilterGroupHasTag:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageTagCheck));
                case ListFilterGroupType.ListFilterGroupValidState:
                    return ImageResourceHelper.GetImageSource(nameof(PsrResource.ImageHistorie));
                default:
                    throw new ArgumentOutOfRangeException(nameof(filterGroupType), filterGroupType, null);
            }
        }

        /// <summary>
        /// Builds one list entry: the display text is looked up by using the enum member name
        /// itself as the resource name in ListFilterManagementViewModelResource, so each member
        /// needs a resource string of the same name, and the icon comes from
        /// GetImageSourceByListFilterGroupType.
        /// </summary>
        private static ListFilterGroupTypeBinding GetGroupTypeBindingByEnumType(ListFilterGroupType filterGroupType)
        {
            return
                new ListFilterGroupTypeBinding
                {
                    FilterGroupType = filterGroupType,
                    DisplayText = LanguageHelper.GetStringResourceByName(filterGroupType.ToString(),
                        typeof(ListFilterManagementViewModelResource)),
                    ImageSource = GetImageSourceByListFilterGroupType(filterGroupType),
                };
        }

        /// <summary>
        /// Chooses which filter groups a module offers; the order of the Add calls does not matter
        /// because the result is sorted at the end. For ModuleType.Logbook the list has two
        /// entries, LogbookEvent and DataObject, placed by their localized text.
        /// </summary>
        private static ObservableCollection<ListFilterGroupTypeBinding> GetListFilterGroupTypes(ModuleType? moduleType)
        {
            var result = new List<ListFilterGroupTypeBinding>();

            switch (moduleType)
            {
                case ModuleType.Passwords:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupFavourite));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupForm));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnit));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRightTemplate));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasLock));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupSealType));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupCredentialCheckResult));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.Documents:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDocumentExtension));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupFavourite));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnit));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRightTemplate));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.OrganisationUnits:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnit));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnitType));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.Roles:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupFavourite));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.Formulars:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupFavourite));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.Notifications:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTriggerRead));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDataObject));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTrigger));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTriggerType));
                    break;
                case ModuleType.Logbook:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbookEvent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDataObject));
                    break;
                case ModuleType.Applications:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupApplicationType));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupFavourite));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnit));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.PasswordReset:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupOrganisationUnit));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupRight));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupHasTag));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupLogbook));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupValidState));
                    break;
                case ModuleType.DiscoveryService:
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupContent));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTypes));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetImportance));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToContainer));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceResetable));
                    result.Add(GetGroupTypeBindingByEnumType(ListFilterGroupType.ListFilterGroupDiscoveredAccountSourceTask));

                    break;
                case null:
                    // With no module, every value that Enum.GetValues returns for
                    // ListFilterGroupType is offered, so each of them must have an image case and
                    // a resource string.
                    foreach (ListFilterGroupType filterGroupType in Enum.GetValues(typeof(ListFilterGroupType)))
                    {
                        result.Add(GetGroupTypeBindingByEnumType(filterGroupType));
                    }
                    break;
                default:
                    // Reached only for a non-null ModuleType that has no case above.
                    throw new ArgumentOutOfRangeException(nameof(moduleType));
            }

            // Sorts by the localized DisplayText, so the order follows the UI language in effect
            // when the list is first built.
            return result.OrderBy(l => l.DisplayText).ToObservableCollection();
        }

        /// <summary>
        /// Built on first read and cached in _listFilterGroups; later reads return the same
        /// collection, so language changes after that first read do not re-sort or re-translate it.
        /// </summary>
        public ObservableCollection<ListFilterGroupTypeBinding> ListFilterGroupTypes => _listFilterGroups ?? (_listFilterGroups = GetListFilterGroupTypes(_moduleType));

        private ObservableCollection<ListFilterGroupTypeBinding> _listFilterGroups;

        /// <summary>
        /// Writes listFilter under filterName in this module's collection for the current user id.
        /// It returns quietly when there is no collection name, and the null-conditional call makes
        /// it do nothing when Session is null. Both AddNewFilter and UpdateSelectedFilterName
        /// funnel through here.
        /// </summary>
        private void UpdateFilterByName(string filterName,ListFilter listFilter)
        {
            if (FilterCollectionName == null)
            {
                return;
            }

            Session?.OptionHandler.UpdateCollectionOption(filterName, FilterCollectionName, listFilter, CurrentSession.User.Id);
        }

        /// <summary>
        /// Reads one stored filter by name from this module's collection; it returns null when the
        /// module type was null or when Session is null.
        /// </summary>
        public ListFilter GetSavedFilter(string name)
        {
            if (FilterCollectionName == null)
            {
                return null;
            }

            return Session?.OptionHandler.GetCollectionOption<ListFilter>(name, FilterCollectionName);
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no collection name or no Session, so
        /// callers must tell "no store" apart from "no saved filters". When the store returns a
        /// null list, the result is an empty list instead.
        /// </summary>
        public IList<ListFilterNameBinding> LoadFilterNameList()
        {
            if (FilterCollectionName == null || Session == null)
            {
                return null;
            }

            var result = new List<ListFilterNameBinding>();

            // Session was checked above, so the null-conditional here only repeats that guard.
            var filterList = Session?.OptionHandler.GetCollectionOptionList(FilterCollectionName);
            if (filterList != null)
                result.AddRange(filterList.Select(filterItem => new ListFilterNameBinding { FilterName = filterItem }));            

            return result;
        }

        /// <summary>
        /// Asks the Session list filter handler for the server default filter of an entity type,
        /// passing true to each handler call. Group and user share the organisation unit filter,
        /// password, formular and document share GetContainerListFilter with a different container
        /// type, and both discovered container types share the discovery service filter. It returns
        /// null when Session is null.
        /// </summary>
        public ListFilter GetServerDefaultFilter(JalrotorEntityObjectType objectType)
        {
            switch (objectType)
            {
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    return Session?.ListFilterHandler.GetOrganisationUnitListFilter(true);
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerPassword, true);
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerFormular, true);
                case JalrotorEntityObjectType.EntityObjectTriggerAlert:
                    return Session?.ListFilterHandler.GetTriggerListFilter(true);
                case JalrotorEntityObjectType.EntityObjectLogbookEntry:
                    return Session?.ListFilterHandler.GetLogbookListFilter(true);
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    return Session?.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerDocument, true);
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    return Session?.ListFilterHandler.GetRoleListFilter(true);
                case JalrotorEntityObjectType.EntityObjectTypeApplication:
                    return Session?.ListFilterHandler.GetApplicationListFilter(true);
                case JalrotorEntityObjectType.EntityObjectPasswordReset:
                    return Session?.ListFilterHandler.GetPasswordResetListFilter(true);
                case JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainer:
                case JalrotorEntityObjectType.EntityObjectTypeDiscoveredContainerItem:
                    return Session?.ListFilterHandler.GetDiscoveryServiceListFilter(true);
            }

            // Any entity object type not listed in the switch ends here, so a new type needs its
            // own case above.
            throw new NotImplementedException("ListFilterManagementModel.GetServerDefaultFilter");
        }

        /// <summary>
        /// Saves the filter under the new name and then appends a binding for that name to
        /// ListFilterNames. The append happens even when the save was skipped because there is no
        /// collection name or no Session. There is no check for a name already in the list, so
        /// adding the same name twice gives two entries in ListFilterNames.
        /// </summary>
        public void AddNewFilter(string newFilterName, ListFilter listFilter)
        {
            UpdateFilterByName(newFilterName, listFilter);

            var newListFilterName = new ListFilterNameBinding
            {
                FilterName = newFilterName
            };

            // The new entry is not made the selection; SelectedListFilterName keeps its previous
            // value.
            ListFilterNames.Add(newListFilterName);
        }

        /// <summary>
        /// Overwrites the stored filter under the currently selected name; with no selection it
        /// returns before touching the store.
        /// </summary>
        public void UpdateSelectedFilterName(ListFilter listFilter)
        {
            if (SelectedListFilterName == null)
            {
                return;
            }

            UpdateFilterByName(SelectedListFilterName.FilterName, listFilter);
        }

        /// <summary>
        /// Deletes the selected filter from the store for the current user, removes its binding
        /// from ListFilterNames, and then selects the first remaining name. It does nothing when
        /// the module has no collection or nothing is selected.
        /// </summary>
        public void DeleteSelectedFilterName()
        {
            if (FilterCollectionName == null || SelectedListFilterName == null)
            {
                return;
            }

            // When Session is null the store delete is skipped, but the lines below still remove
            // the entry from the local list.
            Session?.OptionHandler.DeleteCollectionOption(SelectedListFilterName.FilterName, FilterCollectionName, CurrentSession.User.Id);

            ListFilterNames.Remove(SelectedListFilterName);
            // Moves the selection to the first remaining name; FirstOrDefault gives null once the
            // list is empty, which leaves nothing selected, so the next update or delete call does
            // nothing.
            SelectedListFilterName = ListFilterNames.FirstOrDefault();
        }
    }
}
