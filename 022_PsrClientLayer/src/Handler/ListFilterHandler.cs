/*
 * Supplies list filters for the session's lists, most of them fetched from the service and cached
 * briefly. Each per-type getter locks one shared MemoryCache and looks up an entry keyed by the
 * name of a ListFilterType value. On a miss it calls the matching operations object on Connection,
 * skips caching when the result is null, and stores the result with a five-second absolute expiry.
 * RemoveContainerFilterFromCache evicts a container entry early, while the content search and data
 * rights filters are built locally on each call and never cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using AlleRo;
using PsrClientLayer.Enums;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class ListFilterHandler : HandlerBase
    {
        /// <summary>
        /// Maps every ListFilterType value to its enum name. These names are the cache keys, so
        /// there is one entry per filter type, not one per defaultFilter value.
        /// </summary>
        readonly Dictionary<ListFilterType, string> _listFilterTypes;
        /// <summary>
        /// Shared by all getters and used as their lock object, so lookup, fetch and add run as one
        /// step and two threads cannot both fetch and add the same key. Entries are the service's
        /// filter objects themselves, so every caller within the expiry window gets the same
        /// instance and sees changes another caller makes to it.
        /// </summary>
        readonly MemoryCache _listFilterCache;
        /// <summary>
        /// Seconds, applied with AddSeconds. Example: a filter added at time t is served from the
        /// cache until t plus 5 s, and the next call after that fetches it again.
        /// </summary>
        const double CacheExpiration = 5.0;

        public ListFilterHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
            _listFilterTypes = new Dictionary<ListFilterType, string>();
            // Enum.GetValues yields each defined value, so every type has a key before any getter
            // runs.
            foreach (ListFilterType filterType in Enum.GetValues(typeof(ListFilterType)))
            {
                _listFilterTypes.Add(filterType, filterType.ToString());
            }

            _listFilterCache = new MemoryCache("ListFilterCache");
        }

        /// <summary>
        /// Builds a one-off filter with a single content group holding one active search for
        /// searchValue. SaveFilter is false and nothing is cached, so each call returns a new
        /// object.
        /// </summary>
        public ListFilter GetContentSearchFilter(string searchValue)
        {
            var filter = new ListFilter
            {
                SaveFilter = false,
                FilterGroups = new List<ListFilterGroup>
                {
                    new ListFilterGroupContent
                    {
                        SearchList = new List<ListFilterObjectContent>
                        {
                            new ListFilterObjectContent
                            {
                                Search = searchValue,
                                FilterActive = true
                            }
                        }
                    }
                }
            };

            return filter;
        }

        /// <summary>
        /// Only the password, form and document container types have keys; any other value throws
        /// ArgumentOutOfRangeException before the cache is touched. On a cache hit defaultFilter is
        /// ignored, and the stored entry is returned even if it was fetched with the other value.
        /// </summary>
        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter = false)
        {
            string filterName;
            switch (containerType)
            {
                case JalrotorContainerType.ContainerPassword:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerPassword];
                    break;
                case JalrotorContainerType.ContainerFormular:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerFormular];
                    break;
                case JalrotorContainerType.ContainerDocument:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerDocument];
                    break;
                default:
                    throw new ArgumentOutOfRangeException("containerType", containerType, null);
            }

            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ContainerListFilter;
                if (filter == null)
                {
                    filter = Connection.ContainerOperations.GetContainerListFilter(containerType, defaultFilter);
                    // A null result is returned but not cached, so the next call asks the service
                    // again.
                    if (filter == null)
                        return null;

                    // The expiry is absolute, counted from this add and not from the last read.
                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        /// <summary>
        /// Uses the same type-to-key mapping as GetContainerListFilter, so it evicts exactly that
        /// entry and the next get fetches from the service without waiting up to five seconds.
        /// Removing a key that is not cached does nothing.
        /// </summary>
        public void RemoveContainerFilterFromCache(JalrotorContainerType containerType)
        {
            string filterName;

            switch (containerType)
            {
                case JalrotorContainerType.ContainerPassword:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerPassword];
                    break;
                case JalrotorContainerType.ContainerFormular:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerFormular];
                    break;
                case JalrotorContainerType.ContainerDocument:
                    filterName = _listFilterTypes[ListFilterType.ListFilterTypeContainerDocument];
                    break;
                default:
                    throw new ArgumentOutOfRangeException("containerType", containerType, null);
            }

            lock (_listFilterCache)
            {
                _listFilterCache.Remove(filterName);
            }
        }

        #region Generic

        /// <summary>
        /// Not cached: the filter and entity type go to the service on every call.
        /// </summary>
        public ListFilter MatchListFilter(ListFilter filter, JalrotorEntityObjectType type)
        {
            return Connection.DataOperations.MatchListFilter(filter, type);
        }

        #endregion

        #region Organisation Unit

        /// <summary>
        /// Same cache pattern as the container getter, keyed by the organisation unit type name.
        /// </summary>
        public ListFilter GetOrganisationUnitListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeOrganiastionUnit];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.OrganisationOperations.GetOrganisationUnitListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    // When the license does not allow light client users, light-user entries are
                    // removed from the first organisation unit type group before the filter is
                    // cached. The null-conditional operators make a missing group or a null
                    // TypeFilters list a no-op. The license is checked only on a cache miss, so a
                    // cached filter keeps the result from the time it was fetched.
                    if (!Connection.OrganisationOperations.LicenseAllowsLightClientUsers())
                        (filter.FilterGroups.FirstOrDefault(g => g is ListFilterGroupOrganisationUnitType) as ListFilterGroupOrganisationUnitType)?.TypeFilters?.RemoveAll(t => t.OrganisationUnitType == FilterOrganisationUnitType.FilterOrganisationUnitTypeLightUser);

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Role

        /// <summary>
        /// The role, trigger, logbook, application, password reset, seal template, tag and
        /// discovery getters repeat this pattern, changing only the key and the service call.
        /// </summary>
        public ListFilter GetRoleListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeRole];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.RoleOperations.GetRoleListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Trigger

        /// <summary>
        /// Cached under the Notification value of ListFilterType.
        /// </summary>
        public ListFilter GetTriggerListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeNotification];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.TriggerOperations.GetTriggerListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Logbook

        public ListFilter GetLogbookListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeLogbook];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.LogbookOperations.GetLogbookListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Application

        public ListFilter GetApplicationListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeApplication];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.ApplicationOperations.GetApplicationListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Password Reset

        public ListFilter GetPasswordResetListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypePasswordReset];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.PasswordResetOperations.GetPasswordResetListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Seal

        public ListFilter GetSealTemplateListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeSealTemplate];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.SealOperations.GetSealTemplateListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Tag

        public ListFilter GetTagListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeTags];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.TagOperations.GetTagListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region Discovery Service

        /// <summary>
        /// Calls GetDiscoveryListFilter on DiscoveryOperations and caches the result under the
        /// discovery service key.
        /// </summary>
        public ListFilter GetDiscoveryServiceListFilter(bool defaultFilter = false)
        {
            string filterName = _listFilterTypes[ListFilterType.ListFilterTypeDiscoveryService];
            lock (_listFilterCache)
            {
                var filter = _listFilterCache.Get(filterName) as ListFilter;
                if (filter == null)
                {
                    filter = Connection.DiscoveryOperations.GetDiscoveryListFilter(defaultFilter);
                    if (filter == null)
                        return null;

                    _listFilterCache.Add(filterName, filter, new CacheItemPolicy() { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
                }

                return filter;
            }
        }

        #endregion

        #region DataRights

        /// <summary>
        /// Builds a new filter locally on every call, with no service call and no caching. It holds
        /// three expanded groups in this order: organisation unit (sub-units excluded), content
        /// (searching tags) and right (read right, checking the right key and searching members).
        /// Each entry starts with FilterActive set to false.
        /// </summary>
        public ListFilter GetDataRightsFilter()
        {
            var filter = new ListFilter
            {
                FilterGroups = new List<ListFilterGroup>()
            };
            var filterGroupOrgUnit = new ListFilterGroupOrganisationUnit
            {
                OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                {
                    IncludeSubOrganisationUnit = false,
                    FilterActive = false
                },
                Expanded = true
            };
            filter.FilterGroups.Add(filterGroupOrgUnit);
            var filterGroupContent = new ListFilterGroupContent
            {
                SearchList = new List<ListFilterObjectContent>(),
                Expanded = true
            };
            filterGroupContent.SearchList.Add(new ListFilterObjectContent
            {
                SearchTags = true,
                FilterActive = false
            });
            filter.FilterGroups.Add(filterGroupContent);
            var filterGroupRight = new ListFilterGroupRight
            {
                RightFilters = new List<ListFilterObjectRight>(),
                Expanded = true
            };
            filterGroupRight.RightFilters.Add(new ListFilterObjectRight
            {
                CheckRightKey = true,
                FilterActive = false,
                Right = Rights.RightRead,
                SearchMembers = true
            });
            filter.FilterGroups.Add(filterGroupRight);
            return filter;
        }

        #endregion
    }
}
