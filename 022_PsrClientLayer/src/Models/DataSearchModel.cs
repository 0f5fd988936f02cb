/*
 * Runs one search across several kinds of entity and collects the hits into the bound
 * SearchResults collection. Search takes the first search field it finds in the content groups of
 * SearchListFilter and writes the search text into it. It then queries a session handler for each
 * entity kind enabled at construction and adds the hits in a fixed order, each kind sorted by
 * DataName on its own. In-memory TemporaryDatas entries that match are added last. SearchResults
 * is the same instance on every call and is cleared each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class DataSearchModel : PsrModelBase
    {
        /// <summary>
        /// Used only for applications; application types in this list are dropped from the results,
        /// so fill it before calling Search.
        /// </summary>
        public List<JalrotorApplicationType> IgnoredApplicationTypes { get; } = new List<JalrotorApplicationType>();
        /// <summary>
        /// Decides which handler queries Search runs; duplicate kinds passed to the constructor
        /// collapse into one entry.
        /// </summary>
        readonly HashSet<JalrotorEntityObjectType> _entityObjectType;
        /// <summary>
        /// When false, users and roles that are Active Directory objects are left out; no other
        /// kind is filtered by this flag.
        /// </summary>
        bool _allowActiveDirectoryObjects;

        public DataSearchModel(List<JalrotorEntityObjectType> entityObjectTypes, bool isMultiSelectAllowed = true, bool allowActiveDirectoryObjects = true)
        {
            _entityObjectType = new HashSet<JalrotorEntityObjectType>(entityObjectTypes);
            _allowActiveDirectoryObjects = allowActiveDirectoryObjects;
            IsMultiSelectAllowed = isMultiSelectAllowed;
            SearchResults = new ObservableCollection<DataSearchBinding>();
            SelectedDatas = new ObservableCollection<DataSearchBinding>();
            TemporaryDatas = new List<JalrotorData>();            
        }

        /// <summary>
        /// Searches for entities which are defined 
        /// </summary>
        public IList<DataSearchBinding> Search(string searchValue = null)
        {
            // search in FilterField which is always SearchField.
            var searchField = SearchListFilter?.FilterGroups?.OfType<ListFilterGroupContent>()
                .Select(filterGroup => filterGroup.SearchList.FirstOrDefault())
                .FirstOrDefault(field => field != null);

            // A null or blank value leaves the field as it was, so the last search text and its
            // active flag stay in effect.
            if (!string.IsNullOrWhiteSpace(searchValue) && searchField != null)
            {
                searchField.Search = searchValue;
                searchField.FilterActive = true;
            }

            // Cleared before the null-filter check, so a missing filter yields the same, now
            // empty, collection rather than stale results.
            SearchResults.Clear();

            if (SearchListFilter == null)
                return SearchResults;
            
            SearchListFilter.SaveFilter = false;

            // Results are added in this order: passwords, forms, users, roles, applications,
            // documents, password resets, seal templates, then temporary data. Sorting happens
            // only within each kind. A null list from a handler adds nothing.
            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypePassword))
            {
                // The filter is cast to ContainerListFilter, so any other ListFilter type throws
                // InvalidCastException once a container kind is enabled.
                var containers = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, (ContainerListFilter)SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (containers != null)
                    foreach (var container in containers)
                    {
                        SearchResults.Add(new DataSearchBinding(container));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeFormular))
            {
                var containers = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, (ContainerListFilter)SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (containers != null)
                    foreach (var container in containers)
                    {
                        SearchResults.Add(new DataSearchBinding(container));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeUser))
            {
                var users = Session.OrganisationUnitHandler.GetOrganisationUnitUserList(SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (users != null)
                    foreach (var user in users)
                    {
                        // Keeps the user if it is not an Active Directory object, or if such
                        // objects are allowed.
                        if (!user.IsActiveDirectoryObject() || _allowActiveDirectoryObjects)
                            SearchResults.Add(new DataSearchBinding(user));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeRole))
            {
                var roles = Session.RoleHandler.GetRoleList(SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (roles != null)
                    foreach (var role in roles)
                    {
                        if (!role.IsActiveDirectoryObject() || _allowActiveDirectoryObjects)
                            SearchResults.Add(new DataSearchBinding(role));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeApplication))
            {
                var applications = Session.ApplicationHandler.GetApplicationList(SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (applications != null)
                    foreach (var application in applications)
                    {
                        // Example: if IgnoredApplicationTypes holds one type, every application of
                        // that type is skipped and all other applications are kept.
                        if (!IgnoredApplicationTypes.Contains(application.ApplicationType))
                            SearchResults.Add(new DataSearchBinding(application));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeDocument))
            {
                var containers = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerDocument, (ContainerListFilter)SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (containers != null)
                    foreach (var container in containers)
                    {
                        SearchResults.Add(new DataSearchBinding(container));
                    }
            }

            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectPasswordReset))
            {
                var passwordReset = Session.PasswordResetHandler.GetPasswortResetList(SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (passwordReset != null)
                    foreach (var reset in passwordReset)
                    {
                        SearchResults.Add(new DataSearchBinding(reset));
                    }
            }
            if (_entityObjectType.Contains(JalrotorEntityObjectType.EntityObjectTypeSealTemplate))
            {
                var listSealTemplates = Session.SealHandler.GetSealTemplateList(SearchListFilter)?.OrderBy(i => i.DataName()).ToList();

                if (listSealTemplates != null)
                    foreach (var listSealTemplate in listSealTemplates)
                    {
                        SearchResults.Add(new DataSearchBinding(listSealTemplate));
                    }
            }

            // Temporary entries are matched against the raw searchValue, not the filter field.
            // They are added even when every handler query returned nothing.
            if (TemporaryDatas != null && TemporaryDatas.Count > 0)
            {
                foreach (var data in SearchInTemporaryList(searchValue))
                {
                    SearchResults.Add(data);
                }
            }

            return SearchResults;
        }

        /// <summary>
        /// An empty or null search returns every temporary entry. Otherwise an entry is kept only
        /// if its DataName contains the text, using the ordinal, case-sensitive string.Contains.
        /// For example, "ab" matches "Lab" but not "LAB". Entries with a null name never match. A
        /// whitespace-only value, which is never written into the filter field, still filters here.
        /// </summary>
        private List<DataSearchBinding> SearchInTemporaryList(string search)
        {
            var result = new List<DataSearchBinding>();

            result.AddRange(String.IsNullOrEmpty(search)
                ? TemporaryDatas.Select(data => new DataSearchBinding(data))
                : TemporaryDatas.Where(d => d.DataName()?.Contains(search) == true).Select(data => new DataSearchBinding(data)));

            return result;
        }

        public bool IsMultiSelectAllowed { get; }

        /// <summary>
        /// Entries the caller adds to this list are shown alongside the server results on every
        /// search.
        /// </summary>
        public List<JalrotorData> TemporaryDatas { get; }

        /// <summary>
        /// Search results binding.
        /// </summary>
        public ObservableCollection<DataSearchBinding> SearchResults { get; }

        ListFilter _searchListFilter;
        /// <summary>
        /// Filter for search.
        /// </summary>
        public ListFilter SearchListFilter
        {
            get { return _searchListFilter; }
            set
            {
                // The value is stored through the base class's SetProperty; the new filter is used
                // on the next Search call.
                SetProperty(ref _searchListFilter, value, nameof(SearchListFilter));
            }
        }

        public ObservableCollection<DataSearchBinding> SelectedDatas { get; }

        protected override void DisposeModel()
        {
            // Once this field is null, Search returns an empty collection without calling any
            // handler.
            _searchListFilter = null;
        }
    }
}
