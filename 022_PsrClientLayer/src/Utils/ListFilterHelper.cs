/*
 * Builds and extends list filters. Container filter lookup and cache removal are passed straight
 * to the session's ListFilterHandler. The ModifyFilterWith methods change the given filter in
 * place: each one appends one new group holding a single entry and creates FilterGroups first if
 * it is null. GetFilterWithTaskIdForDiscoveredContainers adds its group to a copy instead.
 * CreateDefaultFilter picks the filter class from the entity type.
 */
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Utils
{
    public class ListFilterHelper
    {
        public static ContainerListFilter GetContainerListFilter(SessionId sessionId, JalrotorContainerType containerType, bool defaultFilter = false)
        {
            return HandlerManager.GetSession(sessionId).ListFilterHandler.GetContainerListFilter(containerType, defaultFilter);
        }

        public static void RemoveContainerFilterFromCache(SessionId sessionId, JalrotorContainerType containerType)
        {
            HandlerManager.GetSession(sessionId).ListFilterHandler.RemoveContainerFilterFromCache(containerType);
        }

        /// <summary>
        /// Each call appends another right group, even for a right already present, since nothing
        /// checks for duplicates. Without negate the entry gets FilterActive true; with negate it
        /// gets null rather than false.
        /// </summary>
        public static void ModifyFilterWithRight(ListFilter filter, Guid legitimateId, Rights right, bool negate = false)
        {
            if (filter == null)
            {
                // A null filter raises ArgumentException here and in the other ModifyFilterWith
                // methods, not ArgumentNullException.
                throw new ArgumentException("ModifyFilterWithRight - Filter is null");
            }

            bool? FilterActive = null;
            if (!negate)
            {
                FilterActive = true;
            }

            var filterRight = new ListFilterGroupRight()
            {
                RightFilters = new List<ListFilterObjectRight>()
                {
                    new ListFilterObjectRight()
                    {
                        Right = right,
                        LegitimateId = legitimateId,
                        FilterActive =  FilterActive,
                        OwnerRight = false
                    }
                }
            };

            // A filter can arrive without a group list, so the list is created before adding to
            // it.
            if (filter.FilterGroups == null)
            {
                filter.FilterGroups = new List<ListFilterGroup>();
            }

            filter.FilterGroups.Add(filterRight);
        }

        /// <summary>
        /// FilterActive is true unless negate is set, in which case it is null. legitimateId stays
        /// null when omitted.
        /// </summary>
        public static void ModifyFilterWithSeal(ListFilter filter, ListFilterObjectSealType sealType, bool negate = false, Guid? legitimateId = null)
        {
            if (filter == null)
            {
                throw new ArgumentException("ModifyFilterWithSeal - Filter is null");
            }

            bool? FilterActive = true;
            if (negate)
            {
                FilterActive = null;
            }

            var sealObject = new ListFilterObjectSeal()
            {
                FilterActive = FilterActive,
                FilterType = sealType,
                LegitimateId = legitimateId
            };

            var filterSeal = new ListFilterGroupSeal();
            filterSeal.SealFilters = new List<ListFilterObjectSeal>()
            {
                sealObject
            };

            if (filter.FilterGroups == null)
            {
                filter.FilterGroups = new List<ListFilterGroup>();
            }

            filter.FilterGroups.Add(filterSeal);
        }

        /// <summary>
        /// The entry's HasLock is always true, so the parameter only switches FilterActive between
        /// true and null.
        /// </summary>
        public static void ModifyFilterWithPasswordMasking(ListFilter filter, bool hasPasswordMasking = true)
        {
            if (filter == null)
            {
                throw new ArgumentException("ModifyFilterWithPasswordMasking - Filter is null");
            }

            bool? FilterActive = null;
            if (hasPasswordMasking)
            {
                FilterActive = true;
            }

            var hasPasswordMaskingFilter = new ListFilterObjectHasLock()
            {
                FilterActive = FilterActive,
                HasLock = true
            };

            var haspasswordmaskingfilters = new ListFilterGroupHasLock();
            haspasswordmaskingfilters.HasLockList = new List<ListFilterObjectHasLock>()
            {
                hasPasswordMaskingFilter
            };

            if (filter.FilterGroups == null)
            {
                filter.FilterGroups = new List<ListFilterGroup>();
            }

            filter.FilterGroups.Add(haspasswordmaskingfilters);
        }

        public static void ModifyFilterWithIds(ListFilter filter, List<Guid> ids)
        {
            if (filter == null)
            {
                throw new ArgumentException("ModifyFilterWithIds - Filter is null");
            }

            // ToList stores a new list in the filter, so later changes to the caller's list do not
            // reach it. A null ids argument makes ToList throw ArgumentNullException.
            var idFilter = new ListFilterGroupIds()
            {
                IdFilters = new List<ListFilterObjectIds>()
                {
                    new ListFilterObjectIds()
                    {
                        FilterActive = true,
                        Ids = ids.ToList()
                    }
                }
            };

            if (filter.FilterGroups == null)
            {
                filter.FilterGroups = new List<ListFilterGroup>();
            }

            filter.FilterGroups.Add(idFilter);
        }

        /// <summary>
        /// Both arguments must be non-null. The copy from CopyListFilter, not the argument, gets
        /// SaveFilter false and a new group for taskId, and that copy is returned.
        /// </summary>
        public static ListFilter GetFilterWithTaskIdForDiscoveredContainers(ListFilter filter, Guid? taskId)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            if (taskId == null)
            {
                throw new ArgumentNullException(nameof(taskId));
            }

            var newFilter = filter.CopyListFilter();
            newFilter.SaveFilter = false;
            if (newFilter.FilterGroups == null)
            {
                newFilter.FilterGroups = new List<ListFilterGroup>();
            }

            ListFilterGroupDiscoveredAccountSourceTask taskFilter = new ListFilterGroupDiscoveredAccountSourceTask()
            {
                TaskFilter = new List<ListFilterObjectDiscoveredAccountSourceTask>()
                {
                    new ListFilterObjectDiscoveredAccountSourceTask()
                    {
                        FilterActive = true,
                        TaskId = taskId
                    }
                }

            };
            newFilter.FilterGroups.Add(taskFilter);
            return newFilter;
        }

        /// <summary>
        /// Only the password, form and document entity types get a ContainerListFilter. The switch
        /// covers exactly those three types, so ContainerType is always set. Every other type gets
        /// an empty ListFilter.
        /// </summary>
        public static ListFilter CreateDefaultFilter(JalrotorEntityObjectType type)
        {
            var availableTypesForDefaultFilter = new List<JalrotorEntityObjectType>()
            {
                JalrotorEntityObjectType.EntityObjectTypePassword,
                JalrotorEntityObjectType.EntityObjectTypeFormular,
                JalrotorEntityObjectType.EntityObjectTypeDocument
            };

            if (availableTypesForDefaultFilter.Contains(type))
            {
                var containerFilter = new ContainerListFilter();

                switch (type)
                {
                    case JalrotorEntityObjectType.EntityObjectTypePassword:
                        containerFilter.ContainerType = JalrotorContainerType.ContainerPassword;
                        break;
                    case JalrotorEntityObjectType.EntityObjectTypeDocument:
                        containerFilter.ContainerType = JalrotorContainerType.ContainerDocument;
                        break;
                    case JalrotorEntityObjectType.EntityObjectTypeFormular:
                        containerFilter.ContainerType = JalrotorContainerType.ContainerFormular;
                        break;
                }

                return containerFilter;
            }
            else
            {
                return new ListFilter();
            }
        }
    }
}
